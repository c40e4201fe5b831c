/*
 * Times a race in milliseconds while the timer runs and shows the total, current, last and best
 * lap. It also saves and posts a personal best. Timing values are GuardedInt fields. The mode,
 * read in Awake from the guarded OnlineMode preference, decides which time counts: mode 1 ranks
 * the best lap and Shootout (2) ranks the total. Callers start and stop the timer and call
 * EndOFLap at each lap line. NewBestTimeSet and PostScore then compare or send the chosen time
 * against the value stored under pBKey.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using AntiCheat.GuardedTypes;

public class LapTimes : MonoBehaviour {

    public Text total;
    public Text currentLap;
    public Text lastLap;
    public Text bestLap;
    public string leaderboard;
    public string pBCryptoKey;
    public string pBKey;
    public string modeKey;
    
    //time in milli seconds
    GuardedInt totalTime;
    GuardedInt totalLapTime;
    GuardedInt currentLapTime;
    int lastLapTime;
    GuardedInt bestLapTime;
    bool timer = false;
    /// <summary>
    /// Set only when the stored OnlineMode value passes validation.
    /// </summary>
    GuardedInt mode;

    void Awake() {
        if(GuardedPref.ValidData("OnlineMode", modeKey)) {
            mode = Int32.Parse(GuardedPref.GetString("OnlineMode", modeKey, "0")); //0 if these don't work
        }
        // Each guarded field gets its key before any value is assigned below.
        bestLapTime.SetNewKey();
        totalLapTime.SetNewKey();
        currentLapTime.SetNewKey();
        totalTime.SetNewKey();

        // no valid key at start
        bestLapTime = Int32.MaxValue;
        // The {0:00} items are applied to a string, so the 00 format has no effect and each one
        // prints "--", giving --:--.--.
        currentLap.text = String.Format("{0:00}:{0:00}.{0:00}", "--");
        lastLap.text = String.Format("{0:00}:{0:00}.{0:00}", "--");

        //shows the personal best time from the start
        if(mode == 1 && GuardedPref.HasKey(pBKey, pBCryptoKey) && GuardedPref.ValidData(pBKey, pBCryptoKey)) {
            bestLap.text = ScoreToString(Int32.Parse(GuardedPref.GetString(pBKey, pBCryptoKey, Int32.MaxValue.ToString())));
        }
        else {
            bestLap.text = String.Format("{0:00}:{0:00}.{0:00}", "--");
        }

        if(total != null) {
            total.text = String.Format("{0:00}:{0:00}.{0:00}", "--");
        }
    }
    void Update() {
        //update lap timer
        if(timer) {
            // Time.deltaTime is in seconds and is floored to whole milliseconds each frame; for
            // example, 0.0167 s adds 16 ms.
            totalTime = totalTime + Mathf.FloorToInt(Time.deltaTime * 1000);
            if(total != null) {
                int mn = (totalTime / 1000 / 60) % 60;
                int sc = (totalTime / 1000) % 60;
                int ms = (totalTime / 10) % 100;
                total.text = String.Format("{0:00}:{1:00}.{2:00}", mn, sc, ms);
            }

            // The current lap is derived from the total rather than summed on its own, so it
            // always matches totalTime.
            currentLapTime = totalTime - totalLapTime; //This is important

            currentLap.text = ScoreToString(currentLapTime);
        }
    }

    public void EndOFLap() {
        if(timer) {
            // Reset Timers
            totalLapTime = totalLapTime + currentLapTime;
            lastLapTime = currentLapTime;

            //change last lap text
            lastLap.text = ScoreToString(lastLapTime);

            // checks to see if time is faster than best time and sets textbox if so
            if(currentLapTime < bestLapTime) {
                // need this check so that if it hacks all variables are set and can't change individualy
                if(currentLapTime.IsValid() && totalTime.IsValid() && totalLapTime.IsValid()) {
                    bestLapTime = currentLapTime;
                }
                bestLap.text = currentLap.text;
            }
            currentLapTime = 0;
        }
    }

    public void StartTimer() {
        timer = true;
    }

    public void StopTimer() {
        timer = false;
    }

    /// <summary>
    /// Returns true and overwrites the stored best only when the chosen time beats it. A missing
    /// stored value reads as Int32.MaxValue.
    /// </summary>
    public bool NewBestTimeSet() {
        if(mode == 1 && bestLapTime.IsValid()) {
            if(bestLapTime < Int32.Parse(GuardedPref.GetString(pBKey, pBCryptoKey, Int32.MaxValue.ToString()))) {
                GuardedPref.SetString(pBKey, bestLapTime.ToString(), pBCryptoKey);
                return true;
            }
        }
        // Mode is the same stored mode cast to RaceMode, so this branch covers mode 2.
        if(Mode == RaceMode.Shootout && totalTime.IsValid()) {
            if(totalTime < Int32.Parse(GuardedPref.GetString(pBKey, pBCryptoKey, Int32.MaxValue.ToString()))) {
                GuardedPref.SetString(pBKey, totalTime.ToString(), pBCryptoKey);
                return true;
            }
        }
        return false;
    }

    public void PostScore() {
        // Sends only when the user is signed in and the value passes its check; the report's
        // result is ignored.
        if(mode == 1) {
            if(PlayGamesPlatform.Instance.localUser.authenticated && bestLapTime.IsValid()) {
                PlayGamesPlatform.Instance.ReportScore(bestLapTime, leaderboard, (success) => {
                    return;
                });
            }
        }
        else if(Mode == RaceMode.Shootout) {
            if(PlayGamesPlatform.Instance.localUser.authenticated && totalTime.IsValid()) {
                PlayGamesPlatform.Instance.ReportScore(totalTime, leaderboard, (success) => {
                    return;
                });
            }
        }
    }

    string ScoreToString(int score) {
        int mn = (score / 1000 / 60) % 60;
        int sc = (score / 1000) % 60;
        int ms = (score / 10) % 100;
        return String.Format("{0:00}:{1:00}.{2:00}", mn, sc, ms);
    }
    /// <summary>
    /// The values match the stored mode numbers. Mode 1 has no named member but is handled as the
    /// best-lap mode.
    /// </summary>
    public enum RaceMode { Normal = 0, Shootout = 2 }
    public RaceMode Mode {
        get {
            return (RaceMode)(int)mode;
        }
    }
    public string ShootoutBest {
        get {
            return ScoreToString(Int32.Parse(GuardedPref.GetString(pBKey, pBCryptoKey, Int32.MaxValue.ToString())));
        }
    }
    public string ShootoutCurrent {
        get {
            return ScoreToString(totalTime);
        }
    }

    public void ShowLeaderboard() {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard);
    }
}
