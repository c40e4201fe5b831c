/*
 * Drives the championship submenu. It swaps the submenu with the root menu, shows the sign-in
 * button when needed, and picks between the start button and the next/reset buttons depending on
 * whether a championship is part-way through. Its text comes from OnlineChamp's stored level,
 * total and personal best. Sign-in goes through OnlineChamp.Auth with a loading marker, and
 * OnlineChamp calls AuthCallBack when the submenu is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;

public class OCSubMenu : MonoBehaviour { 
    public GameObject onlineChampMode;
    public GameObject rootMenu;
    public GameObject oCStart;
    public GameObject oCReset;
    public GameObject oCNext;
    public GameObject signIn;
    public GameObject signInFail;
    public GameObject loading;
    public Text oCText;
    public OnlineChamp onlineChamp;

    /// <summary>
    /// Redraws only while the submenu is open.
    /// </summary>
    public void ReloadOnlineModeUI() {
        if(onlineChampMode.activeSelf) {
            OnlineChampMode(true);
        }
    }

    public void Auth() {
        if(onlineChamp != null) {
            onlineChamp.Auth();
            loading.SetActive(true);
        }
    }
    public void AuthCallBack(bool success) {
        loading.SetActive(false);
        if(success) {
            OnlineChampMode(true);
        }
        else {
            signInFail.SetActive(true);
        }
    }

    public void OnlineChampMode(bool state) {
        if(onlineChamp != null) {
            rootMenu.SetActive(!state);
            onlineChampMode.SetActive(state);

            if(state) {
                signIn.SetActive(onlineChamp.needUserAuth);
                int current = onlineChamp.currentLevel;
                // A stored level at or past levels.Length means the last race is done, so the
                // first track is named instead of indexing out of range.
                string nextRaceName = onlineChamp.levels[current < onlineChamp.levels.Length ? current : 0];
                int noOfLevels = onlineChamp.levels.Length;
                // "In progress" means at least one race is finished and tracks remain; for
                // example, level 2 of 5 shows Race 3/5.
                if(current > 0 && current < onlineChamp.levels.Length) {
                    OnlineChampSubMenuInProgress(true);
                    string overallTime = onlineChamp.currentOverallTime;
                    oCText.text = String.Format("Next Track: {1}{0}Current Time: {2}{0}Race {3}/{4}", Environment.NewLine, nextRaceName, overallTime, current + 1, noOfLevels);
                }
                else {
                    OnlineChampSubMenuInProgress(false);
                    oCText.text = String.Format("Personal Best Time: <b>{1}</b>{0}First Track: <b>{2}</b>{0}No of Tracks: <b>{3}</b>", Environment.NewLine, onlineChamp.userScore, nextRaceName, noOfLevels);
                }
            }
        }
        else {
            Debug.Log("No online champ mode script");
        }
    }

    /// <summary>
    /// The start button shows when nothing is in progress; otherwise the next and reset buttons
    /// replace it.
    /// </summary>
    void OnlineChampSubMenuInProgress(bool state) {
        oCStart.SetActive(!state);
        oCNext.SetActive(state);
        oCReset.SetActive(state);
    }
}
