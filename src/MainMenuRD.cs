/*
 * Handles the main menu buttons. On start it shows the saved "complete" count. Each mode button
 * stores an "OnlineMode" code through GuardedPref with modeKey and then loads a scene. Other
 * buttons show the leaderboard, reload the level, quit, or open web pages.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MainMenuRD : MonoBehaviour {

	public string modeKey;

	public int com;
	public Text comt;

	void Start ()
	{
		// Gives 0 when the key was never saved.
		com = PlayerPrefs.GetInt ("complete", 0);

		// "F0" prints the integer with no decimals, for example 12 as "12".
		comt.text = com.ToString ("F0");
	}

	void Update ()
	{
	}

	public void Leaderboards() 
	{
		// The leaderboard opens only for a signed-in user; otherwise the call does nothing.
		if (PlayGamesPlatform.Instance.localUser.authenticated) 
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
	}

	public void racedrivenew()
	{
		// The mode code is written before the scene load, so the next scene has it available.
		AntiCheat.GuardedTypes.GuardedPref.SetString("OnlineMode", "0001", modeKey);
		
		Application.LoadLevel ("racedrivenew");
	}

	public void restart()
	{
		// Reload the current level
		Application.LoadLevel (Application.loadedLevel );
	}

	// DEMO MODE
	public void bangerdemo() 
	{
		AntiCheat.GuardedTypes.GuardedPref.SetString("OnlineMode", "000", modeKey);

		// Start the Demo
		Application.LoadLevel ("BelleVueDemo");
	}

	// HIDDEN MODE
	public void bangerhidden()
	{
		AntiCheat.GuardedTypes.GuardedPref.SetString("OnlineMode", "000", modeKey);

		Application.LoadLevel ("BelleVueDemoNC");
	}

	public void bangertarmac()
	{
		AntiCheat.GuardedTypes.GuardedPref.SetString("OnlineMode", "000", modeKey);

		Application.LoadLevel ("TarmacDemo");
	}

	public void bangersDemoShootout()
	{
		// Loads the same scene as bangerdemo and differs from it only in the mode code written
		// here.
		AntiCheat.GuardedTypes.GuardedPref.SetString("OnlineMode", "00002", modeKey);
		
		Application.LoadLevel ("BelleVueDemo");
	}

	// Exit
	public void exit()
	{
		Application.Quit();
	}
	
	public void facebook()
	{
		Application.OpenURL("https://www.facebook.com/groups/000000000000000/");
	}
	
	public void rateit()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.FennetecProductions.RaceDriven");
	}

}
