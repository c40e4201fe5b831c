/*
 * Shows the end-of-race panel and fills its text from the OnlineChamp that survives from the menu
 * scene. While tracks remain, it shows the running total, the next track and the race count. After
 * the last track it posts the total and reports either a new best or the stored best, or it asks
 * the player to sign in. This text is written straight after the post is sent, so the new-best
 * line uses the flag OnlineChamp sets at send time. PostScoreCallBack draws the same outcomes for
 * a post result and also resets the championship on success. The button handlers pass their calls
 * on to OnlineChamp when one exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EndOfRace : MonoBehaviour {
    public GameObject nextRaceUI;
    public GameObject leaderboardUI;
    public GameObject endRaceUI;
    public GameObject signInUI;
    public GameObject loading;
    public Text endInfo;
    public OnlineChamp onlineChamp;

    /// <summary>
    /// The formatted total, taken before posting. Once the stored level is back at 0,
    /// currentOverallTime reports the posted score instead of the stored total.
    /// </summary>
    string currentTotalTime;

    // The championship is kept from the menu scene; outside one there is none.
    void Awake() {
        onlineChamp = FindObjectOfType<OnlineChamp>();
    }

    public void ShowUI() {
        endRaceUI.SetActive(true);
        signInUI.SetActive(false);
        if(onlineChamp != null) {
            currentTotalTime = onlineChamp.currentOverallTime;
            // LoadNextLevel only compares the stored level index with levels.Length. True means
            // tracks remain, for example stored level 2 with 5 tracks.
            if(onlineChamp.LoadNextLevel()) {
                int current = onlineChamp.currentLevel;
                string nextRaceName = onlineChamp.levels[current];
                int noOfLevels = onlineChamp.levels.Length;
                nextRaceUI.SetActive(true);
                // Item {3} is current + 1 because the stored level is zero-based, so a stored
                // level of 2 out of 5 shows Race 3/5.
                endInfo.text = String.Format("Overall Time: <size=22><b>{1}</b></size>{0}Next Track: <size=22><b>{2}</b></size>{0}Race <size=22><b>{3}/{4}</b></size>"
                    , Environment.NewLine, currentTotalTime, nextRaceName, current + 1, noOfLevels);
            }
            else {
                endInfo.text = String.Format("{0}<i>Posting Score</i>", Environment.NewLine);
                loading.SetActive(true);
                // needUserAuth is true whenever the local user is not authenticated.
                if(!onlineChamp.needUserAuth) {
                    onlineChamp.PostScore();
                    // PostScore sets this flag when it sends, so it can be read right after the
                    // call while the server reply is still pending.
                    if(onlineChamp.SetNewScore) {
                        endInfo.text = String.Format("<size=30><b>{1}</b></size>{0}New Personal Best Time!", Environment.NewLine, onlineChamp.currentOverallTime);
                    }
                    else {
                        endInfo.text = String.Format("{0}<size=28>Overall Time: <b>{1}</b></size>{0}Personal Best: <b>{2}</b>", Environment.NewLine, currentTotalTime, onlineChamp.userScore);
                    }
                    leaderboardUI.SetActive(true);
                }
                else {
                    // Nothing is posted here. SignIn leads to OnlineChamp.Auth, whose success
                    // handler calls ShowUI again on the RaceManager-tagged object and reruns this
                    // branch with the user signed in.
                    signInUI.SetActive(true);
                    endInfo.text = String.Format("<size=28>Overall Time: <b>{1}</b></size>{0}<i>Sign in needed to post score{0}and view leaderboard</i>",
                        Environment.NewLine, currentTotalTime);
                }
            }
        }
    }

    private void PostScoreCallBack(bool success) {
        if(success) {
            if(onlineChamp.SetNewScore) {
                endInfo.text = String.Format("<size=30><b>{1}</b></size>{0}New Personal Best Time!", Environment.NewLine, onlineChamp.currentOverallTime);
                onlineChamp.RefreshPlayerData();
            }
            else {
                endInfo.text = String.Format("{0}<size=28>Overall Time: <b>{1}</b></size>{0}Personal Best: <b>{2}</b>", Environment.NewLine, currentTotalTime, onlineChamp.userScore);
            }
            leaderboardUI.SetActive(true);
            // Clears the stored level and total so the next championship starts from the first
            // track.
            onlineChamp.Reset();
        }
        else {
            // A failure while signed in still opens the leaderboard; only a missing sign-in brings
            // up the sign-in prompt.
            if(onlineChamp.needUserAuth) {
                signInUI.SetActive(true);
                endInfo.text = String.Format("<size=28>Overall Time: <b>{1}</b></size>{0}<i>Sign in needed to post score{0}and view leaderboard</i>",
                    Environment.NewLine, currentTotalTime);
            }
            else {
                leaderboardUI.SetActive(true);
            }
        }
    }

    public void NextRace() {
        if(onlineChamp != null) {
            onlineChamp.NextLevel();
        }
    }

    public void Leaderboard() {
        if(onlineChamp != null) {
            onlineChamp.LoadLeaderboard();
        }
    }

    public void SignIn() {
        if(onlineChamp != null) {
            onlineChamp.Auth();
        }
    }
}
