/*
 * Runs a timed intro sequence driven by a timer that Update advances each frame. Audio is muted at
 * start, the first screen and car collection appear, then the second screen replaces the first and
 * sound returns at 5 seconds, and touch prompts appear at 10.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    public float timerm;
    public GameObject Screen1;
    public GameObject Screen2;
    public GameObject touchscreents;
    public GameObject touchscreentsimage;
    public GameObject carcollection;

    void Start()
    {
        AudioListener.volume = 0f;
    }

    void Update()
    {
        timerm += Time.deltaTime;

        // These checks run every frame, so objects stay forced active. At timerm 6, only the 1 and
        // 5 second blocks apply.
        if (timerm >= 0 && timerm < 5)
        {
            Screen1.SetActive(true);
        }

        if (timerm >= 1)
        {
            carcollection.SetActive(true);
        }

        if (timerm >= 5)
        {
            Screen1.SetActive(false);
            Screen2.SetActive(true);
            AudioListener.volume = 1f;
        }

        if (timerm >= 10)
        {
            Screen1.SetActive(false);
            touchscreents.SetActive(true);
            touchscreentsimage.SetActive(true);
        }
       
    }
    /// <summary>
    /// Loads the named scene.
    /// </summary>
    public void LoadMenu()
    {
        Application.LoadLevel("MainMenuBangerNEW");
    }
}
