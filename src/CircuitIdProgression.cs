/*
 * Runs the career ladder for circuit 1 in a race scene. On Start it reads the saved grade and the
 * damage setting from PlayerPrefs, puts the player car on the grid slot for that grade, sets how
 * many cars releasecars lets go, and shows a timed intro message. When the race ends, EndOfRace
 * shows the shootout summary in shootout mode. Otherwise it calls End, which compares the player's
 * lap with totallaps and asks positions1BD who won before starting winner or looser. winner raises
 * the grade one step, saves it and reloads the scene, so the next Start reads the new grade; the
 * last step counts a completion and resets the grade to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CircuitIdProgression : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key for this circuit's grade: 0 white, 1 yellow, 2 blue, 3 red, 4 superstar, 5
	/// championship. Start sends a stored 6 to the intro scene.
	/// </summary>
	private string ManchesterBangerKey = "ManchesterBanger";
	private string BritishKey = "British";
	private string levelKey = "level";

	public Text endofracetext;
	/// <summary>
	/// 1 for this circuit. Start changes it to 999 when damage is off, which makes End and winner
	/// take the branches that reload without saving progress.
	/// </summary>
	public int circuitid;
	public int grade;
	/// <summary>
	/// Cleared by each intro coroutine after its message. StartSetUp shows an intro only while this
	/// is true.
	/// </summary>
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
	/// <summary>
	/// Set by the first winner branch that runs. It stops the later branches in that coroutine, and
	/// once set, Update hides the pause object.
	/// </summary>
	public bool given;
	public bool leader;
	public bool britishrace;
	public int ManchesterBangerA;
	private int ManchesterBangerB;
	public int BritishA;
	private int BritishB;
	public int levelB;
	public float damagenumber;
	public Transform car1;
	public Transform car2;
	public Transform car3;
	public Transform car4;
	public Transform car5;
	public Transform car6;
	public Transform car7;
	public Transform car8;
	public Transform car9;
	public Transform car10;
	public Transform car11;
	public Transform car12;
	public Transform car13;
	public Transform car14;
	public Transform car15;
	public Transform pos1;
	public Transform pos2;
	public Transform pos3;
	public Transform pos4;
	public Transform pos5;
	public Transform pos6;
	public Transform pos7;
	public Transform pos8;
	public Transform pos9;
	public Transform pos10;
	public Transform pos11;
	public Transform pos12;
	public Transform pos13;
	public Transform pos14;
	public Transform pos15;
	public LapTimes lapTimer;
	public GameObject EndButtons;
	/// <summary>
	/// Latch that lets only the first EndOfRace call show a result.
	/// </summary>
	private bool endOfRace;

	public bool complete;
	public int completeC;
	
	// Use this for initialization
	void Start () {
		completeC = PlayerPrefs.GetInt("complete", 0);
		damagenumber = PlayerPrefs.GetFloat ("damage", damagenumber);
		// A damage setting of 2 switches to circuit 999. StartSetUp checks for circuitid 1, so the
		// damageoff text is shown instead of a grade intro.
		if (damagenumber == 2){
			circuitid = 999;
			StartCoroutine (damageoff ());
		}
		releasecars = player.GetComponent<releasecars> ();
		totallaps = positionsobj.GetComponent<positions1BD> ().totallaps;
		// Shootout ignores the saved grade and forces 4, so the player always starts from the
		// superstar slot.
		if(lapTimer.Mode == LapTimes.RaceMode.Normal)
			grade = PlayerPrefs.GetInt (ManchesterBangerKey, 0);
		else if (lapTimer.Mode == LapTimes.RaceMode.Shootout) {
			grade = 4;
			StartCoroutine ("Shootout");
		}
		levelB = PlayerPrefs.GetInt (levelKey, 0);
		BritishA = PlayerPrefs.GetInt (BritishKey, 0);
		// The release count is grade + 5, so grade 0 gives 5 and grade 4 gives 9. Grades 5 and 6
		// change neither the release count nor the car position.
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
		if (grade == 6) {
			Application.LoadLevel("IntroRaceDriven");
		}
		// Runs last because it depends on the grade and circuitid chosen above.
		StartSetUp ();
	}
	
	IEnumerator damageoff(){
		endofracetext.text = "Career Progression Disabled When Damage Off.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	IEnumerator white(){
		endofracetext.text = "You are Starting Off White. Win The Race To Progress.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	IEnumerator yellow(){
		endofracetext.text = "You are Now Yellow. Win The Race To Move Up.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	IEnumerator blue(){
		endofracetext.text = "You are Starting Off Blue. Your Doing Great!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	
	IEnumerator red(){
		endofracetext.text = "You are Starting Off Red. Good Luck.";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}
	IEnumerator superstar(){
		endofracetext.text = "Good Luck From Superstar, you will need it!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
		showonce = false;
	}

	IEnumerator Shootout(){
		endofracetext.text = "Set The Fastest Time You Can!";
		yield return new WaitForSeconds (5);
		endofracetext.text = "";
	}

	/// <summary>
	/// Moves car1 to car15 onto pos1 to pos15, one to one, then shows the championship banner for 5
	/// seconds.
	/// </summary>
	IEnumerator british(){
		britishrace = true;
		if (britishrace == true) {
			car1.transform.position = pos1.transform.position;
			car2.transform.position = pos2.transform.position;
			car3.transform.position = pos3.transform.position;
			car4.transform.position = pos4.transform.position;
			car5.transform.position = pos5.transform.position;
			car6.transform.position = pos6.transform.position;
			car7.transform.position = pos7.transform.position;
			car8.transform.position = pos8.transform.position;
			car9.transform.position = pos9.transform.position;
			car10.transform.position = pos10.transform.position;
			car11.transform.position = pos11.transform.position;
			car12.transform.position = pos12.transform.position;
			car13.transform.position = pos13.transform.position;
			car14.transform.position = pos14.transform.position;
			car15.transform.position = pos15.transform.position;
		}
		endofracetext.text = "Championship Time!";
		yield return new WaitForSeconds (5);
		britishrace = false;
		endofracetext.text = "";
		showonce = false;
	}

	/// <summary>
	/// The endOfRace check makes repeated calls after the first do nothing, so one finish cannot
	/// start winner or looser twice.
	/// </summary>
	public void EndOfRace()
	{
		if(lapTimer.Mode == LapTimes.RaceMode.Shootout && !endOfRace)
			ShootoutEnd ();
		else if(!endOfRace)
			End ();

		endOfRace = true;
	}

	void ShootoutEnd()
	{
		// {0} is a line break, {1} is the large time and {2} is the smaller personal best. When
		// NewBestTimeSet is true, the large line shows ShootoutBest; otherwise it shows
		// ShootoutCurrent with ShootoutBest below it.
		if (lapTimer.NewBestTimeSet())
			endofracetext.text = string.Format ("<size=50>{1}{0}</size><size=30>New Best Time Set!</size>", System.Environment.NewLine, lapTimer.ShootoutBest);
		else
			endofracetext.text = string.Format ("<size=50>{1}{0}</size><size=30>Personal Best: {2}</size>", System.Environment.NewLine, lapTimer.ShootoutCurrent, lapTimer.ShootoutBest);

		EndButtons.SetActive (true);
	}

	void End(){
		// Lap and win state are read at the moment of the call, not cached.
		playerlap = player.GetComponent<LapCounter> ().lap;
		leader = positionsobj.GetComponent<positions1BD> ().WonRace ();
		// A result is chosen only once the lap count reaches totallaps. For example, with
		// totallaps 5 and lap 4 nothing starts and the scene is not reloaded. A circuitid other
		// than 1 or 999 never gets a result here.
		if (circuitid == 1 && leader == true && playerlap >= totallaps) {
			StartCoroutine (winner ());
		}
		if (circuitid == 999 && leader == true && playerlap >= totallaps) {
			StartCoroutine (winner ());
		}
		if (circuitid == 1 && leader == false && playerlap >= totallaps) {
			StartCoroutine (looser ());
		}
		if (circuitid == 999 && leader == false && playerlap >= totallaps) {
			StartCoroutine (looser ());
		}
	}

	void StartSetUp()
	{
		// Intro messages appear only in Normal mode, and only for circuit 1, so they never appear
		// in damage-off runs.
		if(lapTimer.Mode == LapTimes.RaceMode.Normal)
		{
			if (circuitid == 1 && grade == 0 && showonce == true && distance <= 0) {
				StartCoroutine (white ());
			}
			if (circuitid == 1 && grade == 1 && showonce == true && distance <= 0) {
				StartCoroutine (yellow ());
			}
			if (circuitid == 1 && grade == 2 && showonce == true && distance <= 0) {
				StartCoroutine (blue ());
			}
			if (circuitid == 1 && grade == 3 && showonce == true && distance <= 0) {
				StartCoroutine (red ());
			}
			if (circuitid == 1 && grade == 4 && showonce == true && distance <= 0) {
				StartCoroutine (superstar ());
			}
			if (circuitid == 1 && grade == 5 && showonce == true && distance <= 0) {
				StartCoroutine (british ());
			}
		}
	}
	
	IEnumerator winner(){
		// The damage-off branch congratulates the player and reloads without touching the saved
		// grade.
		if (circuitid == 999 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Won.";
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		// Each branch raises the grade before its wait. Without setting given first, a win at
		// grade 0 would set grade 1 and then also match the grade 1 branch after the reload
		// request, skipping a step.
		if (circuitid == 1 && grade == 0 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Yellow.";
			grade = 1;
			PlayerPrefs.SetInt(ManchesterBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 1 && grade == 1 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Blue.";
			grade = 2;
			PlayerPrefs.SetInt(ManchesterBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 1 && grade == 2 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Red.";
			grade = 3;
			PlayerPrefs.SetInt(ManchesterBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 1 && grade == 3 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Are Up To Superstar.";
			grade = 4;
			PlayerPrefs.SetInt(ManchesterBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		if (circuitid == 1 && grade == 4 && given == false) {
			given = true;
			endofracetext.text = "Congratulations You Won!";
			grade = 5;
			PlayerPrefs.SetInt(ManchesterBangerKey,grade);
			PlayerPrefs.Save();
			yield return new WaitForSeconds (8f);
			Application.LoadLevel (Application.loadedLevel);
		}
		// Winning at grade 5 adds one to the saved "complete" counter and saves grade 0, so the
		// next run starts at white. It then loads the intro scene instead of reloading this one.
		if (circuitid == 1 && grade == 5 && given == false) {
			given = true;
			britishrace = false;
			endofracetext.text = "Champion, Demo Complete";
			grade = 6;
			complete = true;
			
			if(complete){
				completeC++;
				PlayerPrefs.SetInt("complete",completeC);
				PlayerPrefs.Save();
				complete = false;
				grade = 0;
				PlayerPrefs.SetInt(ManchesterBangerKey,grade);
				PlayerPrefs.Save();
				yield return new WaitForSeconds (8f);
				Application.LoadLevel ("IntroRaceDriven");
			}
		}
	}
	
	/// <summary>
	/// Shows the message, waits 8 seconds and reloads the same scene with the saved grade
	/// unchanged.
	/// </summary>
	IEnumerator looser(){
		endofracetext.text = "Try Again.";
		yield return new WaitForSeconds (8f);
		Application.LoadLevel (Application.loadedLevel);
	}

	void Update(){
		// given is only set by winner, so after a loss the pause object stays active.
		if (given == true) {
			pause.SetActive(false);
		}
	}
}
