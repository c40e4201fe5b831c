/*
 * Pauses and resumes the game with one counter toggle, and restarts or leaves the race.
 * Time.timeScale and AudioListener.volume are global and outlive scene loads, so each exit path
 * restores both before loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject continuegui;
    public GameObject restart;

    public bool Paused;
    public int menunumber;

    void Start()
    {
    }

    /// <summary>
    /// Calls alternate: the first sets menunumber to 1 and pauses, the second reaches 2, resumes
    /// and resets the count to 0.
    /// </summary>
    public void Pause()
    {
        menunumber = menunumber + 1;
        if(menunumber == 1){
            Paused = true;
            continuegui.SetActive(true);
            MainMenu.SetActive(true);
            restart.SetActive(true);
            // A time scale of 0 freezes physics and anything scaled by deltaTime.
            Time.timeScale = 0f;
            AudioListener.volume = 0f;
        }

        if(menunumber == 2){
            Paused = false;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            continuegui.SetActive(false);
            MainMenu.SetActive(false);
            restart.SetActive(false);
            menunumber = 0;
        }
    }

    public void Restart()
    {
        // Resets the pause state so the reloaded scene does not start paused or muted.
        menunumber = 0;
        Paused = false;
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        Application.LoadLevel (Application.loadedLevel);
    }

    public void MainMenubt()
    {
  		AudioListener.volume = 1f;
        Time.timeScale = 1f;
        Application.LoadLevel("IntroRaceDriven");
    }
    
}
