/*
 * Runs the career ladder for circuit 2, with race state polled in Update rather than passed in by
 * an end-of-race call. Start reads this circuit's saved grade and other saved values, places the
 * player car and sets the releasecars count for grades 0 to 4, and switches to the no-progression
 * circuit 999 when the damage setting is 2. Each frame, Update refreshes the player's lap and the
 * positions1BD first flag and shows the intro message for the grade while showonce is set. Once
 * the lap count reaches totallaps, it starts winner or looser. winner advances and saves the
 * grade, then reloads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CircuitIdProgressionBirminghamBangers : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key for this circuit's grade, 0 to 6, where 5 is British and 6 is World.
	/// </summary>
	private string BirminghamBangerKey = "BirminghamBanger";
	private string BritishKey = "British";
	private string WorldKey = "World";
	private string levelKey = "level";

	public Text endofracetext;
	public int circuitid;
	public int grade;
	public bool showonce = true;
	LapCounter LapCounter;
	releasecars releasecars;
	positions1BD positions1;
	public float playerlap;
	public GameObject player;
	public GameObject positionsobj;
	public GameObject pause;
	public Transform playercar;
	public Transform whitepos;
	public Transform yellowpos;
	public Transform bluepos;
	public Transform redpos;
	public Transform superstarpos;
	public float distance;
	public float totallaps;
	public float releasecar;
	public bool given;
	public bool leader;
	public int BirminghamBangerA;
	private int BirminghamBangerB;
	public int BritishA;
	private int BritishB;
	public int WorldA;
	private int WorldB;
	public int levelB;
	public float damagenumber;
	// Use this for initialization
	void Start () {
		// Clears any leftover text before a damage-off message may be written.
		endofracetext.text = "";
		damagenumber = PlayerPrefs.GetFloat ("damage",damagenumber);
		// Setting circuitid to 999 makes every intro check in Update fail, since those checks
		// require circuitid 2.
		if (damagenumber == 2){
			circuitid = 999;
			StartCoroutine (damageoff ());
		}
		releasecars = player.GetComponent<releasecars> ();
		totallaps = positionsobj.GetComponent<positions1BD> ().totallaps;
		// The release count is grade + 5, for example 3 for red gives 8. Grades 5 and 6 change
		// neither the release count nor the car position.
		grade = PlayerPrefs.GetInt (BirminghamBangerKey, 0);
		levelB = PlayerPrefs.GetInt (levelKey, 0);
		BritishA = PlayerPrefs.GetInt (BritishKey, 0);
		WorldA = PlayerPrefs.GetInt (WorldKey, 0);
		if (grade == 0) {
			releasecars.release = 5;
			playercar.transform.position = whitepos.transform.position;
		}
		if (grade == 1) {
			releasecars.release = 6;
			playercar.transform.position = yellowpos.transform.position;	
		}
		if (grade == 2) {
			releasecars.release = 7;
			playercar.transform.position = bluepos.transform.position;
		}
		if (grade == 3) {
			releasecars.release = 8;
			playercar.transform.position = redpos.transform.position;
		}

		if (grade == 4) {
			releasecars.release = 9;
			playercar.transform.position = superstarpos.transform.position;
		}
	}
	
	IEnumerator damageoff(){
		endofracetext.text = "Career Progression Disabled When Damage Off.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	/// <summary>
	/// Clears showonce only after the 5 second wait, and that is what stops Update from picking
	/// this grade's intro again.
	/// </summary>
	IEnumerator white(){
		endofracetext.text = "You're Starting Off White. Win The Race To Progress.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	IEnumerator yellow(){
		endofracetext.text = "You're Are Now Yellow. Win The Race To Move Up.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	IEnumerator blue(){
		endofracetext.text = "You're Starting Off Blue. Your Doing Great!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	IEnumerator red(){
		endofracetext.text = "Your Starting Off Red. Nearly A Superstar.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	IEnumerator superstar(){
		endofracetext.text = "Good Luck From Superstar";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	IEnumerator british(){
		endofracetext.text = "British Championship Time!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	IEnumerator gold(){
		endofracetext.text = "World Championship!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	/// <summary>
	/// As in the circuit 1 ladder, setting given before each wait keeps a freshly raised grade from
	/// matching the next branch in the same run.
	/// </summary>
	IEnumerator winner(){
		if (circuitid == 999 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Won.";
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 2 && grade == 0 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Yellow.";
			grade = 1;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 2 && grade == 1 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Blue.";
			grade = 2;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 2 && grade == 2 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Red.";
			grade = 3;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 2 && grade == 3 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Superstar.";
			grade = 4;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 2 && grade == 4 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Won!";
			grade = 5;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		// A win at grade 5 saves 6, so the next scene's Update shows the World Championship intro.
		if (circuitid == 2 && grade == 5 && given == false) {
			given = true;
			endofracetext.text = "British Champion";
			grade = 6;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		// Grade 6 is the top. A win saves 6 again, so every later win shows this same message.
		if (circuitid == 2 && grade == 6 && given == false) {
			given = true;
			endofracetext.text = "World Champion!!";
			grade = 6;
			PlayerPrefs.SetInt(BirminghamBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
	}
	
	IEnumerator looser(){
		// Waits 0.3 seconds and reads leader again, which Update refreshes each frame. If the
		// player has become first by then, no loss is shown and the scene is not reloaded.
		yield return new WaitForSeconds (0.3f);
		if (leader == false) {
			endofracetext.text = "Try Again.";
			yield return new WaitForSeconds (8f);
			endofracetext.text = "";
			Application.LoadLevel (Application.loadedLevel);
		}
	}

	// Update is called once per frame
	void Update () {
		// Lap and leader are read fresh each frame, here from the positions1BD first field, so the
		// finish checks below use current values.
		playerlap = player.GetComponent<LapCounter> ().lap;
		leader = positionsobj.GetComponent<positions1BD> ().first;
		if (given == true) {
			pause.SetActive(false);
		}
		// Intro messages need circuit 2, an unseen intro (showonce) and a distance of zero or
		// less. Each grade from 0 to 6 has its own message.
		if (circuitid == 2 && grade == 0 && showonce == true && distance <= 0) {
			StartCoroutine (white ());
		}
		if (circuitid == 2 && grade == 1 && showonce == true && distance <= 0) {
			StartCoroutine (yellow ());
		}
		if (circuitid == 2 && grade == 2 && showonce == true && distance <= 0) {
			StartCoroutine (blue ());
		}
		if (circuitid == 2 && grade == 3 && showonce == true && distance <= 0) {
			StartCoroutine (red ());
		}
		if (circuitid == 2 && grade == 4 && showonce == true && distance <= 0) {
			StartCoroutine (superstar ());
		}
		if (circuitid == 2 && grade == 5 && showonce == true && distance <= 0) {
			StartCoroutine (british ());
		}
		if (circuitid == 2 && grade == 6 && showonce == true && distance <= 0) {
			StartCoroutine (gold ());
		}
		// Both circuit 2 and the damage-off circuit 999 reach winner or looser once the lap count
		// reaches totallaps.
		if (circuitid == 2 && leader == true && playerlap >= totallaps) {
			StartCoroutine (winner ());
		}
		if (circuitid == 999 && leader == true && playerlap >= totallaps) {
			StartCoroutine (winner ());
		}
		if (circuitid == 2 && leader == false && playerlap >= totallaps) {
			StartCoroutine (looser ());
		}
		if (circuitid == 999 && leader == false && playerlap >= totallaps) {
			StartCoroutine (looser ());
		}
	}
}
