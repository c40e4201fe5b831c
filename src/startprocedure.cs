/*
 * Runs a start countdown on the timescreen text, choosing the sequence from three flags that are
 * read every frame. gradedstart counts 5 to 1 and then releases colour groups one second apart;
 * allgo counts 5 to 1 and then shows a single Go!; allgofireworks does the same while keeping the
 * fireworks object active. Each active flag adds Time.deltaTime to the shared timeLeft, so with
 * two flags set the clock advances twice per frame. Nothing here clears the flags, so once a
 * sequence ends its blank text and disabled objects are applied again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class startprocedure : MonoBehaviour {

    public Text timescreen;
    private AudioSource audio;
    /// <summary>
    /// Seconds into the countdown, shared by all three sequences. Each sequence's first step tests
    /// &gt;= 0, so a negative starting value delays the 5 by that many seconds.
    /// </summary>
    public float timeLeft = 0.0f;
    /// <summary>
    /// True by default, so the graded sequence starts on the first Update unless the inspector
    /// turns it off.
    /// </summary>
    public bool gradedstart = true;
    /// <summary>
    /// Switched on at every step and switched off only by the final blanking step of each sequence.
    /// </summary>
    public GameObject bleep;
    public bool allgo;
    public GameObject fireworks;
    public bool allgofireworks;

    void Start () {
        audio = GetComponent<AudioSource>();
    }
    void Update () {
        if(gradedstart){
            timeLeft += Time.deltaTime;
            // The checks are not exclusive: every threshold already passed runs in order, and the
            // last one wins. Example: at timeLeft 2.4 the 0, 1 and 2 checks all pass, so the text
            // ends as 3 and stays green from the first check.
            if(timeLeft >= 0.0f){
                timescreen.color = Color.green; 
                timescreen.text = "5";
                bleep.SetActive(true);
            }
            if(timeLeft >= 1.0f){
                timescreen.text = "4";
                bleep.SetActive(true);
            }
            if(timeLeft >= 2.0f){
                timescreen.text = "3";
                bleep.SetActive(true);
            }
            if(timeLeft >= 3.0f){
                timescreen.text = "2";
                bleep.SetActive(true);
            }
            if(timeLeft >= 4.0f){
                timescreen.text = "1";
                bleep.SetActive(true);
            }
            if(timeLeft >= 5.0f){
                timescreen.color = Color.white; 
                timescreen.text = "Whites Go!";
                bleep.SetActive(true);
            }
            if(timeLeft >= 6.0f){
                timescreen.color = Color.yellow; 
                timescreen.text = "Yellows Go!";
                bleep.SetActive(true);
            }
            if(timeLeft >= 7.0f){
                timescreen.color = Color.blue; 
                timescreen.text = "Blues Go!";
                bleep.SetActive(true);
            }
            if(timeLeft >= 8.0f){
                timescreen.color = Color.red; 
                timescreen.text = "Reds Go!";
                bleep.SetActive(true);
            }
            if(timeLeft >= 9.0f){
                // Superstars keeps the red set by the 8-second step.
                timescreen.color = Color.red; 
                timescreen.text = "Superstars Go!";
                bleep.SetActive(true);
            }
            // From 9.5 s the text is blanked. The earlier checks still switch bleep on each frame,
            // but this one switches it off last, so it ends inactive.
            if(timeLeft >= 9.5f){
                timescreen.text = "";
                bleep.SetActive(false);
            }
        }
        if(allgo){
            timeLeft += Time.deltaTime;
            if(timeLeft >= 0.0f){
                timescreen.color = Color.green; 
                timescreen.text = "5";
                bleep.SetActive(true);
            }
            if(timeLeft >= 1.0f){
                timescreen.text = "4";
                bleep.SetActive(true);
            }
            if(timeLeft >= 2.0f){
                timescreen.text = "3";
                bleep.SetActive(true);
            }
            if(timeLeft >= 3.0f){
                timescreen.text = "2";
                bleep.SetActive(true);
            }
            if(timeLeft >= 4.0f){
                timescreen.text = "1";
                bleep.SetActive(true);
            }
            if(timeLeft >= 5.0f){
                timescreen.color = Color.white; 
                timescreen.text = "Go!";
                bleep.SetActive(true);
            }
            // Half a second after Go! the text clears and bleep turns off.
            if(timeLeft >= 5.5f){
                timescreen.text = "";
                bleep.SetActive(false);
            }
        }
        if(allgofireworks){
            timeLeft += Time.deltaTime;
            if(timeLeft >= 0.0f){
                timescreen.color = Color.green; 
                timescreen.text = "5";
                bleep.SetActive(true);
                // Fireworks stay on through the whole count and turn off together with bleep at
                // 5.5 s.
                fireworks.SetActive(true);
            }
            if(timeLeft >= 1.0f){
                timescreen.text = "4";
                bleep.SetActive(true);
                fireworks.SetActive(true);
            }
            if(timeLeft >= 2.0f){
                timescreen.text = "3";
                bleep.SetActive(true);
                fireworks.SetActive(true);
            }
            if(timeLeft >= 3.0f){
                timescreen.text = "2";
                bleep.SetActive(true);
                fireworks.SetActive(true);
            }
            if(timeLeft >= 4.0f){
                timescreen.text = "1";
                bleep.SetActive(true);
                fireworks.SetActive(true);
            }
            if(timeLeft >= 5.0f){
                timescreen.color = Color.white; 
                timescreen.text = "Go!";
                bleep.SetActive(true);
                fireworks.SetActive(true);
            }
            if(timeLeft >= 5.5f){
                timescreen.text = "";
                bleep.SetActive(false);
                fireworks.SetActive(false);
            }
        }
    }
}
