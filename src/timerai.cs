/*
 * Times laps for a car with no on-screen output. fullTime reads 0 until raceStarted, then counts
 * from the moment of start. A Sector2 trigger followed by the finishline completes a lap, which is
 * recorded in lastlap as the time since lastFLTime and copied into bestTime when lower.
 */
using UnityEngine;
using UnityEngine.UI;

public class timerai : MonoBehaviour {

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
        // 500 s is the ceiling that a first lap must beat to become the best.
        bestTime = 500f;
        lapCount = 1;
        bestTimeString = "00:00:000";
        lastLapTimeString = "00:00:000";

        if(gameObject.tag == "Car"){
        }
    }
    void Update () {
        if(!raceStarted){
            startTime = Time.time;
        }
        fullTime = Time.time - startTime;
        if(selected){
            // lapTime advances only while selected; lastlap is worked out from the clock either way.
            if (lapCount > 0) {
                lapTime = fullTime - lastFLTime;
            }
            if(lapcomplete){
            }
        }

        // Sector2 clears lapcomplete, so both flags are set together only when the finish line
        // follows Sector2.
        if(lapcomplete && checkpoint){
            lastlap = fullTime - lastFLTime;
            checkpoint = false;
            lapcomplete = false;
            // Example: a lastlap of 65.25 formats as 01:05:250.
            lastLapTimeString = string.Format("{0:00}:{1:00}:{2:000}", (int)(lastlap / 60), (int)(lastlap % 60), (int)((lastlap * 1000) % 1000));

            if (bestTime > lastlap) {
                bestTime = lastlap;
                bestTimeString = string.Format("{0:00}:{1:00}:{2:000}", (int)(bestTime / 60), (int)(bestTime % 60), (int)((bestTime * 1000) % 1000));
            }
            // Later laps are measured from this crossing.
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
        if(other.GetComponent<Collider>().tag == "Sector2"){
            checkpoint = true;
            lapcomplete = false;
        }
        if(other.GetComponent<Collider>().tag == "finishline"){
            lapcomplete = true;
            // A finish-line contact starts the race if SetRaceStart has not already done so.
            raceStarted = true;
        }
    }
}
