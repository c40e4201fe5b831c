/*
 * A Unity menu controller that moves between the main menu and its career, trophy, quick race,
 * bonus and options screens only by switching assigned GameObjects on and off. Start and MainMenu
 * put the same objects into the main-menu state, and each screen method hides the main-menu
 * objects and shows its own. Track buttons load scenes by name, and link buttons open external
 * pages. Control and camera choices are saved to PlayerPrefs under "controls" and "camera" and
 * read back by Update every frame, while a stored "European" value above zero unlocks the
 * chase-camera button in Options.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuNew : MonoBehaviour
{

	/// <summary>
	/// Every GameObject field has to be assigned in the Inspector; SetActive on an unassigned one
	/// throws, and the rest of that method then does not run.
	/// </summary>
	public GameObject mainmenuscreen;

	public GameObject quickracebt;
	public GameObject careermode;
	public GameObject carcollection;
	public GameObject startprocedure;
	public GameObject rateit;
	public GameObject ukdirt;
	public GameObject elite;
	public GameObject facebook;
	public GameObject simstox;
	public GameObject combi;

	public GameObject trophyscreen;
	public GameObject trophyroominfo;
	public GameObject trophyscreenbutton;
	public GameObject mainmenubutton;

	public GameObject careerscreen;
	public GameObject career2015;
	public GameObject career2016;

	public GameObject quickrace;
	public GameObject mainmenubuttonqr;

	public GameObject ljraceway;
	public GameObject madcowsbowl;
	public GameObject dodsraceway;
	public GameObject coventry;
	public GameObject cowdenbeath;
	public GameObject ipswich;
	public GameObject ballymena;
	public GameObject bellevue;
	public GameObject combiarena;
	public GameObject polos;
	public GameObject venray;
	public GameObject wimbledon;
	public GameObject wimbledonfig8;

	public GameObject bonusscreen;
	public GameObject bonusbt;
	public GameObject mainmenubuttonbo;

	public GameObject fonetar;
	public GameObject foneshale;
	public GameObject venrayrc;
	public GameObject caravan;
	public GameObject crazyrace;

	public GameObject optionsbt;
	public GameObject optionsscreen;

	public GameObject changecamerachase;
	public GameObject changecamerafollow;
	public GameObject changecameratopdown;

	public GameObject controlsbt1;
	public GameObject controlsbt2;

	public GameObject exitgame;

	/// <summary>
	/// 1 means tablet and 2 means mobile, as written by tablet() and mobile(). Update overwrites
	/// this each frame with the saved value, and GetFloat with no default gives 0 while the key has
	/// never been saved, so the starting 1 does not survive the first frame.
	/// </summary>
	public float controls = 1f;
	/// <summary>
	/// 1 is top-down, 2 is follow and 3 is chase, matching TopDown1, FollowCam1 and ChaseView1.
	/// </summary>
	public float cameranumber = 1f;

	private string EuropeanKey = "European";
	/// <summary>
	/// Read from PlayerPrefs only once, in Start, with 0 when the key is missing; a value saved
	/// later is not seen until this component starts again.
	/// </summary>
	public int EuropeanA;

	/// <summary>
	/// Set to true in Update once EuropeanA is above zero and never set back to false, so it stays
	/// true for the life of this component.
	/// </summary>
	public bool completed;

	/// <summary>
	/// Reads the unlock value first, then hides every sub-screen and its buttons and shows the
	/// main-menu buttons and external links, the same end state that MainMenu produces.
	/// </summary>
	void Start()
	{
		EuropeanA = PlayerPrefs.GetInt(EuropeanKey, 0);
		controlsbt1.SetActive(false);
		controlsbt2.SetActive(false);
		changecamerachase.SetActive(false);
		changecamerafollow.SetActive(false);
		changecameratopdown.SetActive(false);
		quickrace.SetActive(false);
		bonusscreen.SetActive(false);
		careerscreen.SetActive(false);
		optionsscreen.SetActive(false);


		quickracebt.SetActive(true);

		exitgame.SetActive(true);

		bonusbt.SetActive(true);
		optionsbt.SetActive(true);


		mainmenuscreen.SetActive(true);
		careermode.SetActive(true);
		carcollection.SetActive(false);
		startprocedure.SetActive(false);
		trophyscreenbutton.SetActive(true);
		trophyscreen.SetActive(false);
		mainmenubutton.SetActive(false);
		mainmenubuttonqr.SetActive(false);
		mainmenubuttonbo.SetActive(false);
		trophyroominfo.SetActive(false);
		ljraceway.SetActive(false);
		madcowsbowl.SetActive(false);
		dodsraceway.SetActive(false);
		coventry.SetActive(false);
		cowdenbeath.SetActive(false);
		ipswich.SetActive(false);
		ballymena.SetActive(false);
		bellevue.SetActive(false);
		combiarena.SetActive(false);
		polos.SetActive(false);
		venray.SetActive(false);
		wimbledon.SetActive(false);
		wimbledonfig8.SetActive(false);
		fonetar.SetActive(false);
		foneshale.SetActive(false);
		venrayrc.SetActive(false);
		caravan.SetActive(false);
		crazyrace.SetActive(false);
		rateit.SetActive(true);
		ukdirt.SetActive(true);
		elite.SetActive(true);
		facebook.SetActive(true);
		simstox.SetActive(true);
		combi.SetActive(true);
		career2015.SetActive(false);
		career2016.SetActive(false);
	}

	/// <summary>
	/// Polls PlayerPrefs every frame, so changes written by the option buttons show up in these
	/// fields on the next frame.
	/// </summary>
	public void Update(){
		controls = PlayerPrefs.GetFloat ("controls");
		cameranumber = PlayerPrefs.GetFloat ("camera");

		if (EuropeanA > 0) {
			completed = true;
		}
	}

	/// <summary>
	/// Restores the main-menu state from any sub-screen by hiding the objects of all of them,
	/// including the track lists and option buttons, but does not read the unlock value again.
	/// </summary>
	public void MainMenu(){
		
        exitgame.SetActive(true);

		careerscreen.SetActive(false);
		controlsbt1.SetActive(false);
		controlsbt2.SetActive(false);
		changecamerachase.SetActive(false);
		changecamerafollow.SetActive(false);
		changecameratopdown.SetActive(false);
		quickrace.SetActive(false);
		bonusscreen.SetActive(false);
		optionsscreen.SetActive(false);

		quickracebt.SetActive(true);

		bonusbt.SetActive(true);
		optionsbt.SetActive(true);


		mainmenuscreen.SetActive(true);
		careermode.SetActive(true);
		carcollection.SetActive(false);
		startprocedure.SetActive(false);
		trophyscreenbutton.SetActive(true);
		trophyscreen.SetActive(false);
		mainmenubutton.SetActive(false);
		mainmenubuttonqr.SetActive(false);
		mainmenubuttonbo.SetActive(false);
		trophyroominfo.SetActive(false);
		ljraceway.SetActive(false);
		madcowsbowl.SetActive(false);
		dodsraceway.SetActive(false);
		coventry.SetActive(false);
		cowdenbeath.SetActive(false);
		ipswich.SetActive(false);
		ballymena.SetActive(false);
		bellevue.SetActive(false);
		combiarena.SetActive(false);
		polos.SetActive(false);
		venray.SetActive(false);
		wimbledon.SetActive(false);
		wimbledonfig8.SetActive(false);
		fonetar.SetActive(false);
		foneshale.SetActive(false);
		venrayrc.SetActive(false);
		caravan.SetActive(false);
		crazyrace.SetActive(false);
		rateit.SetActive(true);
		ukdirt.SetActive(true);
		elite.SetActive(true);
		facebook.SetActive(true);
		simstox.SetActive(true);
		combi.SetActive(true);
		career2015.SetActive(false);
		career2016.SetActive (false);
	}

	// Change to Career Screen
	public void CareerScreen11(){
        
        exitgame.SetActive(false);

        quickracebt.SetActive(false);

		bonusbt.SetActive(false);
		optionsbt.SetActive(false);

		mainmenuscreen.SetActive(false);
		careermode.SetActive(false);
		trophyscreenbutton.SetActive(false);
		ukdirt.SetActive(false);
		elite.SetActive(false);
		simstox.SetActive(false);
		combi.SetActive(false);
		rateit.SetActive(false);
		facebook.SetActive(false);
		combi.SetActive(false);
		mainmenubutton.SetActive(true);
		career2015.SetActive(true);
		career2016.SetActive (true);
		careerscreen.SetActive (true);
	}

	// Change to Trophy Screen
	public void Trophyscreen(){
        
        exitgame.SetActive(false);

        quickracebt.SetActive(false);

		bonusbt.SetActive(false);
		optionsbt.SetActive(false);
		mainmenubutton.SetActive(true);
		trophyroominfo.SetActive(true);
		trophyscreen.SetActive(true);
		mainmenuscreen.SetActive(false);
		careermode.SetActive(false);
		trophyscreenbutton.SetActive(false);
		ukdirt.SetActive(false);
		elite.SetActive(false);
		simstox.SetActive(false);
		combi.SetActive(false);
		rateit.SetActive(false);
		facebook.SetActive(false);
		combi.SetActive(false);
	}

	/// <summary>
	/// Shows the thirteen track buttons together with their own back button, mainmenubuttonqr, and
	/// hides the trophy objects as well as the main-menu ones.
	/// </summary>
	public void QuickRace(){

        exitgame.SetActive(false);
        quickrace.SetActive(true);
		quickracebt.SetActive(false);
	
		bonusbt.SetActive(false);
		optionsbt.SetActive(false);
		mainmenubuttonqr.SetActive(true);
		trophyroominfo.SetActive(false);
		trophyscreen.SetActive(false);
		mainmenuscreen.SetActive(false);
		careermode.SetActive(false);
		trophyscreenbutton.SetActive(false);
		ljraceway.SetActive(true);
		madcowsbowl.SetActive(true);
		dodsraceway.SetActive(true);
		coventry.SetActive(true);
		cowdenbeath.SetActive(true);
		ipswich.SetActive(true);
		ballymena.SetActive(true);
		bellevue.SetActive(true);
		combiarena.SetActive(true);
		polos.SetActive(true);
		venray.SetActive(true);
		wimbledon.SetActive(true);
		wimbledonfig8.SetActive(true);
		ukdirt.SetActive(false);
		elite.SetActive(false);
		simstox.SetActive(false);
		combi.SetActive(false);
		rateit.SetActive(false);
		facebook.SetActive(false);
		combi.SetActive(false);
	}

	/// <summary>
	/// Shows the five bonus track buttons with the back button mainmenubuttonbo and hides the quick
	/// race screen.
	/// </summary>
	public void Bonus(){

        exitgame.SetActive(false);
        bonusscreen.SetActive(true);
		quickrace.SetActive(false);
		quickracebt.SetActive(false);
		bonusbt.SetActive(false);
		optionsbt.SetActive(false);
		mainmenubuttonbo.SetActive(true);
		mainmenuscreen.SetActive(false);
		careermode.SetActive(false);
		trophyscreenbutton.SetActive(false);
		fonetar.SetActive(true);
		foneshale.SetActive(true);
		venrayrc.SetActive(true);
		caravan.SetActive(true);
		crazyrace.SetActive(true);
		ukdirt.SetActive(false);
		elite.SetActive(false);
		simstox.SetActive(false);
		rateit.SetActive(false);
		facebook.SetActive(false);
		combi.SetActive(false);
	}

	/// <summary>
	/// Uses mainmenubuttonbo as its back button, the same one as the bonus screen, and always shows
	/// the follow and top-down camera buttons.
	/// </summary>
	public void Options(){
		
        exitgame.SetActive(false);

        optionsscreen.SetActive(true);
		quickrace.SetActive(false);
		quickracebt.SetActive(false);
		bonusbt.SetActive(false);
		optionsbt.SetActive(false);
		mainmenubuttonbo.SetActive(true);
		mainmenuscreen.SetActive(false);
		careermode.SetActive(false);
		trophyscreenbutton.SetActive(false);
		controlsbt1.SetActive(true);
		controlsbt2.SetActive(true);
		changecamerafollow.SetActive(true);
		changecameratopdown.SetActive(true);
		ukdirt.SetActive(false);
		elite.SetActive(false);
		simstox.SetActive(false);
		combi.SetActive(false);
		rateit.SetActive(false);
		facebook.SetActive(false);

		// The chase-camera button appears only after the unlock value has been seen; otherwise it
		// stays hidden from Start or MainMenu.
		if (completed) {
			changecamerachase.SetActive(true);
		}
	}
		

	//Options Screen Buttons Controls & Camera 

	public void mobile(){
		// Stored as a float, since Update reads it back with GetFloat.
		controls = 2f;
		PlayerPrefs.SetFloat ("controls", controls);
	}

	public void tablet(){
		controls = 1f;
		PlayerPrefs.SetFloat ("controls", controls);
	}

	public void FollowCam1(){
		// Each camera button writes its number straight away, so the choice persists even if the
		// menu is never reopened.
		cameranumber = 2f;
		PlayerPrefs.SetFloat ("camera", cameranumber);
	}

	public void ChaseView1(){
		cameranumber = 3f;
		PlayerPrefs.SetFloat ("camera", cameranumber);
	}

	public void TopDown1(){
		cameranumber = 1f;
		PlayerPrefs.SetFloat ("camera", cameranumber);
	}

	//Quick Race select track buttons

	public void ljraceway1(){
		// Each track button loads a scene by its name, and the name must match a scene included in
		// the build.
		Application.LoadLevel("dirtoval2");
	}

	public void madcows1(){
		Application.LoadLevel("bangertest");
	}

	public void dods1(){
		Application.LoadLevel("BangerBigOval");
	}

	public void cov1(){
		Application.LoadLevel("cov2");
	}

	public void cow1(){
		Application.LoadLevel("Cowdie");
	}

	public void ips1(){
		Application.LoadLevel("Ipswich");
	}

	public void bally1(){
		Application.LoadLevel("Ballymena");
	}

	public void belle1(){
		Application.LoadLevel("Bellevue");
	}

	public void combi1(){
		Application.LoadLevel("dirtoval");
	}

	public void polos1(){
		Application.LoadLevel("bangerfig8");
	}

	public void venray1(){
		Application.LoadLevel("Venray");
	}

	public void wimbo1(){
		Application.LoadLevel("Wimbledon");
	}

	public void wimboeight1(){
		Application.LoadLevel("Wimbledon8");
	}


	//Bonus Rounds select track buttons

	public void fonetarmac1(){
		// Bonus track buttons work the same way as the quick race ones.
		Application.LoadLevel ("VenrayFone");
	}

	public void foneshale1(){
        Application.LoadLevel("stockcartest");
	}

	public void venrayRC1(){
		Application.LoadLevel ("VenrayRC");
	}

	public void caravanrace1(){
		Application.LoadLevel ("CaravanRace");
	}

	public void crazyrace1(){
		Application.LoadLevel ("crazyrace");
	}
	//Career Mode select button
	public void career2015a(){
		// The only career handler here; nothing in this class is wired to career2016.
		Application.LoadLevel ("whitetoprace");
	}

	//End Game Button
	public void exitgame1(){
		// Application.Quit has no effect when the game runs inside the Unity editor.
		Application.Quit ();
	}
		
	public void rateit1(){
		// The market: scheme opens the app's page in the Android store app, so other platforms may
		// not handle it.
		Application.OpenURL ("market://details?id=com.FennetecProductions.BangersPro");
	}

	public void elite1(){
		// The remaining link buttons each open a fixed web page in the system browser through
		// Application.OpenURL.
		Application.OpenURL("https://www.facebook.com/groups/EliteLeagueRacing/");
	}

	public void ukdirt1(){
		Application.OpenURL("http://www.ukdirt.co.uk/");
	}

	public void simstox1(){
		Application.OpenURL ("http://www.sim-stox.co.uk/Portal/news.php");
	}

	public void joingroup1(){
		Application.OpenURL ("https://www.facebook.com/groups/000000000000000/");
	}

	public void combibt(){
		Application.OpenURL ("https://www.facebook.com/Combination13?fref=ts");
	}
}
