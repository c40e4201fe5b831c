/*
 * Times laps for a car and shows the results on three texts. Until raceStarted is set, startTime
 * follows Time.time, so fullTime reads 0; after that, fullTime counts up from the moment of start.
 * While the car touches a Sector2 trigger it sets checkpoint, and touching the finishline sets
 * lapcomplete and starts the race. Update records a lap when both flags are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

    public Text laptime;
    public Text fastest;
    public Text lastlaptime;
    public float startTime;
    public float fullTime;
    public float lapTime;
    public float bestTime;
    public float lastFLTime;
    public float lastlap;
    public float finishRaceTime;
    private string bestTimeString;
    private string lastLapTimeString;
    public int lapCount;
    public bool checkpoint;
    public bool selected;
    public bool lapcomplete;
    public bool sector2;
    public bool finishline;
    public bool raceStarted;

    void Start () {
        startTime = 0f;
        fullTime = 0f;
        lastFLTime = 0f;
        // A 500 s starting best lets the first lap under 500 s replace it.
        bestTime = 500f;
        lapCount = 1;
        bestTimeString = "00:00:000";
        lastLapTimeString = "00:00:000";

        if(gameObject.tag == "Car"){
        }
    }
    void Update () {
        laptime.text = lapTime.ToString("F3") + " Lap Time";
        fastest.text = lastlap.ToString("F3") + " Last Lap";
        lastlaptime.text = bestTime.ToString("F3") + " Fastest";
        
        if(!raceStarted){
            startTime = Time.time;
        }
        fullTime = Time.time - startTime;
        if(selected){
            // lapTime is updated only while selected. Otherwise it keeps its last value; lastlap
            // below is worked out from the clock either way.
            if (lapCount > 0) {
                lapTime = fullTime - lastFLTime;
            }
            if(lapcomplete){
            }
        }

        if(lapcomplete && checkpoint){
            lastlap = fullTime - lastFLTime;
            checkpoint = false;
            lapcomplete = false;
            // Example: a lastlap of 83.4567 gives 1 minute, 23 seconds and 456 milliseconds,
            // formatted as 01:23:456.
            lastLapTimeString = string.Format("{0:00}:{1:00}:{2:000}", (int)(lastlap / 60), (int)(lastlap % 60), (int)((lastlap * 1000) % 1000));

            // The comparison is strict, so a lap equal to the best leaves bestTime unchanged.
            if (bestTime > lastlap) {
                bestTime = lastlap;
                bestTimeString = string.Format("{0:00}:{1:00}:{2:000}", (int)(bestTime / 60), (int)(bestTime % 60), (int)((bestTime * 1000) % 1000));
            }
            // The next lap is measured from this finish crossing.
            lastFLTime = fullTime;
        }
    }
    public float GetFinishRaceTime() {
        return finishRaceTime;
    }
    public void SetRaceStart() {
        raceStarted = true;
    }
    void OnTriggerStay(Collider other){
        // Sector2 clears lapcomplete, so a lap counts only when the finish line is reached after
        // Sector2. OnTriggerStay repeats this every physics step while the colliders overlap.
        if(other.GetComponent<Collider>().tag == "Sector2"){
            checkpoint = true;
            lapcomplete = false;
        }
        if(other.GetComponent<Collider>().tag == "finishline"){
            lapcomplete = true;
            raceStarted = true;
        }
    }
}
