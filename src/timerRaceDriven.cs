/*
 * Runs the countdown clock of a checkpoint race. Trigger entries latch checkpoint1 to checkpoint4.
 * When two consecutive checkpoints are both latched, Update plays checkpointsound and clears the
 * earlier flag; checkpoint4 followed by checkpoint1 ends the lap through LapTimes.EndOFLap and
 * raises lapCount. The first time each checkpoint is reached, countdowntime is set to a fixed
 * value that shrinks as lapCount grows. Once raceStarted, countdowntime falls by Time.deltaTime
 * and is held at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class timerRaceDriven : MonoBehaviour {

    public Text countdown;
    public Text lapcounttext;
    public float countdowntime;
    public int lapCount;
    public bool checkpoint;
    public bool selected;
    public bool lapcomplete;
    public bool sector2;
    public bool finishline;
    public bool raceStarted;
    public GameObject checkpointsound;
    public bool checkpoint1;
    public bool checkpoint2;
    public bool checkpoint3;
    public bool checkpoint4;
    public bool timeadded1;
    public bool timeadded2;
    public bool timeadded3;
    public bool timeadded4;

    /// <summary>
    /// Taken from the same GameObject in Awake, before any Update or trigger call uses it.
    /// </summary>
    private LapTimes lapTimer;
    void Awake(){
        lapTimer = GetComponent<LapTimes>();
    }

    void Start () {
        lapCount = 1;
    }
    void Update () {
        // Both texts are written before this frame's decrement and checkpoint updates, so they
        // show the previous frame's values. F1 turns 12.34 into 12.3.
        lapcounttext.text = lapCount.ToString("F0") + "  Lap";
        countdown.text = countdowntime.ToString("F1") + " Time Left";
        if (selected && lapcomplete){
            lapcomplete = false;
        }
        if(lapcomplete && checkpoint){
            checkpoint = false;
            lapcomplete = false;
        }
        if(raceStarted){
            countdowntime -= Time.deltaTime;
        }

        // The lap check runs before the time table below, so on reaching checkpoint1 after
        // checkpoint4, lapCount is already raised and the new lap's value applies in the same
        // frame.
        if(checkpoint1 && checkpoint4){
            lapTimer.EndOFLap();
            lapCount++;
            checkpointsound.SetActive(true);
            checkpoint4 = false;
        }
        // Each pair check clears the older flag, so normally only the latest checkpoint stays
        // latched; checkpoint4 stays set until checkpoint1 closes the lap.
        if(checkpoint1 && checkpoint2){
            checkpointsound.SetActive(true);
            checkpoint1 = false;
        }
        if(checkpoint2 && checkpoint3){
            checkpointsound.SetActive(true);
            checkpoint2 = false;
        }
        if(checkpoint3 && checkpoint4){
            checkpointsound.SetActive(true);
            checkpoint3 = false;
        }
        // Each entry sets the remaining time rather than adding to it. Its timeadded flag stops it
        // repeating while the checkpoint stays latched, and reaching the next checkpoint clears
        // the previous flag so it can fire again next lap. Example: after checkpoint4 and then
        // checkpoint1 on lap 1, lapCount becomes 2 and countdowntime is set to 53.
        if(checkpoint1 && lapCount == 1 && timeadded1 == false){
            countdowntime = 70f;
            timeadded1 = true;
            timeadded4 = false;
        }
        if(checkpoint2 && lapCount == 1 && timeadded2 == false){
            countdowntime = 76f;
            timeadded2 = true;
            timeadded1 = false;
        }
        if(checkpoint3 && lapCount == 1 && timeadded3 == false){
            countdowntime = 71f;
            timeadded3 = true;
            timeadded2 = false;
        }
        if(checkpoint4 && lapCount == 1 && timeadded4 == false){
            countdowntime = 75f;
            timeadded4 = true;
            timeadded3 = false;
        }
        // Lap 2 values are each 17 s below lap 1.
        if(checkpoint1 && lapCount == 2 && timeadded1 == false){
            countdowntime = 53f;
            timeadded1 = true;
            timeadded4 = false;
        }
        if(checkpoint2 && lapCount == 2 && timeadded2 == false){
            countdowntime = 59f;
            timeadded2 = true;
            timeadded1 = false;
        }
        if(checkpoint3 && lapCount == 2 && timeadded3 == false){
            countdowntime = 54f;
            timeadded3 = true;
            timeadded2 = false;
        }
        if(checkpoint4 && lapCount == 2 && timeadded4 == false){
            countdowntime = 58f;
            timeadded4 = true;
            timeadded3 = false;
        }
        // Lap 3 drops another 17 s per checkpoint.
        if(checkpoint1 && lapCount == 3 && timeadded1 == false){
            countdowntime = 36f;
            timeadded1 = true;
            timeadded4 = false;
        }
        if(checkpoint2 && lapCount == 3 && timeadded2 == false){
            countdowntime = 42f;
            timeadded2 = true;
            timeadded1 = false;
        }
        if(checkpoint3 && lapCount == 3 && timeadded3 == false){
            countdowntime = 37f;
            timeadded3 = true;
            timeadded2 = false;
        }
        if(checkpoint4 && lapCount == 3 && timeadded4 == false){
            countdowntime = 41f;
            timeadded4 = true;
            timeadded3 = false;
        }
        // From lap 4 on, the values stay 7 s below lap 3.
        if(checkpoint1 && lapCount >= 4 && timeadded1 == false){
            countdowntime = 29f;
            timeadded1 = true;
            timeadded4 = false;
        }
        if(checkpoint2 && lapCount >= 4 && timeadded2 == false){
            countdowntime = 35f;
            timeadded2 = true;
            timeadded1 = false;
        }
        if(checkpoint3 && lapCount >= 4 && timeadded3 == false){
            countdowntime = 30f;
            timeadded3 = true;
            timeadded2 = false;
        }
        if(checkpoint4 && lapCount >= 4 && timeadded4 == false){
            countdowntime = 34f;
            timeadded4 = true;
            timeadded3 = false;
        }
        if(countdowntime < 0f){
            countdowntime = 0;
        }
    }
    public void SetRaceStart() {
        raceStarted = true;
    }
    /// <summary>
    /// Fires once per entry into a trigger, so each checkpoint latches once per pass.
    /// </summary>
    void OnTriggerEnter(Collider other){
        if(other.GetComponent<Collider>().tag == "Sector2"){
            checkpoint = true;
            lapcomplete = false;
        }
        if(other.GetComponent<Collider>().tag == "finishline"){
            // Only the first finish-line entry starts the LapTimes timer; if SetRaceStart ran
            // first, StartTimer is not called here.
            if(!raceStarted){
                lapTimer.StartTimer();
            }
            lapcomplete = true;
            raceStarted = true;
        }
        if(other.GetComponent<Collider>().tag == "checkpoint1"){
            checkpoint1 = true;
        }
        if(other.GetComponent<Collider>().tag == "checkpoint2"){
            checkpoint2 = true;
        }
        if(other.GetComponent<Collider>().tag == "checkpoint3"){
            checkpoint3 = true;
        }
        if(other.GetComponent<Collider>().tag == "checkpoint4"){
            checkpoint4 = true;
        }
    }
}
