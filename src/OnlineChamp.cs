using System;
using AntiCheat.GuardedTypes;
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Keeps championship state in guarded prefs: current track index, accumulated time, an offline
/// saved time and the cached personal best and rank.
/// </summary>
public class OnlineChamp : MonoBehaviour {

    public string[] levels;
    public string leaderboard; // the key that you get from google play leaderboard setting
    public string levelCryptoKey;
    public string timeCryptoKey;
    public string uDCryptoKey;
    public string savedCryptoKey;
    public OCSubMenu oCSubMenu;

    public delegate void callback();
    protected callback callbackfunc;

    int scorePosted;
    string scoreFormatted;
    bool _needUserAuth = true;
    bool validUserData;
    bool _setNewScore;

    void Awake() {
        Auth();
    }

    public string userScore {
        get {
            // -1 marks no personal best cached yet.
            long pBTime = Int64.Parse(GuardedPref.GetString("pBScore", uDCryptoKey, "-1"));
            if(pBTime == -1) {
                return "--:--.--";
            }
            return ScoreToString(pBTime);
        }
    }

    public string userRank {
        get {
            string pBRank = GuardedPref.GetString("pBRank", uDCryptoKey, "0");
            if(pBRank == "0") {
                return "--";
            }
            return pBRank;
        }
    }
    public bool userData {
        get {
            return validUserData;
        }
    }

    public bool needUserAuth {
        get {
            return !PlayGamesPlatform.Instance.localUser.authenticated;
        }
    }
    public int currentLevel {
        get {
            return Int32.Parse(GuardedPref.GetString("OnlineChampLevel", levelCryptoKey, "0"));
        }
    }

    string ScoreToString(int score) {
        int min = (score / 1000 / 60) % 60;
        int sec = (score / 1000) % 60;
        int mili = (score / 10) % 100;
        return String.Format("{0:00}:{1:00}.{2:00}", min, sec, mili);
    }

    string ScoreToString(long score) {
        long min = (score / 1000 / 60) % 60;
        long sec = (score / 1000) % 60;
        long mili = (score / 10) % 100;
        return String.Format("{0:00}:{1:00}.{2:00}", min, sec, mili);
    }

    /// <summary>
    /// Mid-championship shows the running stored total; once reset to level zero it shows the last
    /// total that was posted.
    /// </summary>
    public string currentOverallTime {
        get {
            if(currentLevel > 0) {
                int currentTotalTime = Int32.Parse(GuardedPref.GetString("TotalTime", timeCryptoKey, "0"));
                return ScoreToString(currentTotalTime);
            }
            return ScoreToString(scorePosted);
        }
    }

    public void Auth() {
        if(!PlayGamesPlatform.Instance.localUser.authenticated) {

            // authenicate and call call back when done
            PlayGamesPlatform.Instance.localUser.Authenticate(AuthCallBack);
        }
        else if(PlayGamesPlatform.Instance.localUser.authenticated) {
            AuthCallBack(true);
        }
    }

    /// <summary>
    /// On sign-in, first retries any offline saved time, then refreshes the cached personal best
    /// and redraws the end-of-race panel if one is in the scene.
    /// </summary>
    void AuthCallBack(bool success) {
        GameObject raceManager = GameObject.FindGameObjectWithTag("RaceManager");
        if(success) {
            //tries to send cached off score if it needs to; a stored one that fails its check reads as "0", so it is looked for too
            if(GuardedPref.GetString("SavedTime", savedCryptoKey, "0") != "0" || (GuardedPref.HasKey("SavedTime", savedCryptoKey) && !GuardedPref.ValidData("SavedTime", savedCryptoKey))) {
                //checks its valid, as it could be changed offline to get a free time
                if(GuardedPref.ValidData("SavedTime", savedCryptoKey)) {
                    // only the saved time is cleared once posted, a championship in progress is kept
                    PostScore((posted) => { if(posted) { ClearSavedScore(); } }, true);
                }
                // possible some from a previous time got messed up before the scoretosend variable clear, clear it so don't get into any loops
                else {
                    // A saved time that fails its check is cleared so it isn't retried on every
                    // sign-in.
                    ClearSavedScore();
                }
            }
            RawUserLeaderboardData(false);
            if(raceManager != null) {
                raceManager.GetComponent<EndOfRace>().ShowUI();
            }
        }
        if(oCSubMenu != null && oCSubMenu.onlineChampMode.activeSelf) {
            oCSubMenu.AuthCallBack(success);
        }
    }
    public void OnlineChampMode() {
        // Kept alive across track loads so the championship state and callbacks survive each scene
        // change.
        DontDestroyOnLoad(this.gameObject);
        NextLevel();
    }

    public void NextLevel() {
        int level = Int32.Parse(GuardedPref.GetString("OnlineChampLevel", levelCryptoKey, "0"));
        // Throws if the stored level is at or past levels.Length; callers check LoadNextLevel
        // first.
        Application.LoadLevel(levels[level]);
    }

    /// <summary>
    /// Called per finished track: advances the level and adds the time before saving, so quitting
    /// mid-run keeps progress.
    /// </summary>
    public void SetTime(int levelTime) {
        //update crypto data store with data, if the player wants to quit they can start again from 0
        int newLevel = Int32.Parse(GuardedPref.GetString("OnlineChampLevel", levelCryptoKey, "0"));
        newLevel++;
        GuardedPref.SetString("OnlineChampLevel", newLevel.ToString(), levelCryptoKey);

        // need to encrypt total time
        int totalTime = Int32.Parse(GuardedPref.GetString("TotalTime", timeCryptoKey, "0"));
        totalTime += levelTime;
        GuardedPref.SetString("TotalTime", totalTime.ToString(), timeCryptoKey);
        PlayerPrefs.Save();
    }

    public bool LoadNextLevel() {
        int level = Int32.Parse(GuardedPref.GetString("OnlineChampLevel", levelCryptoKey, "0"));
        if(level < levels.Length) {
            return true;
        }
        return false;
    }

    public void PostScore() {
        PostScore(PostScoreCallBack, false);
    }

    public void PostScore(Action<bool> PostCallBack) {
        PostScore(PostCallBack, false);
    }

    public void PostScore(Action<bool> PostCallBack, bool savedScore) {
        if(PlayGamesPlatform.Instance.localUser.authenticated) {
            if(!savedScore) {
                // checks its valid, as it could be changed offline to get a free time
                int score = Int32.Parse(GuardedPref.GetString("TotalTime", timeCryptoKey, "0"));
                // A non-positive or failed-check total is posted as Int32.MaxValue, the slowest
                // possible time.
                if(score <= 0 || !GuardedPref.ValidData("TotalTime", timeCryptoKey)) {
                    score = Int32.MaxValue;
                }

                int pbScore = Int32.Parse(GuardedPref.GetString("pBScore", uDCryptoKey, "0"));
                if(pbScore <= 0 || !GuardedPref.ValidData("pBScore", uDCryptoKey)) {
                    pbScore = Int32.MaxValue;
                }
                scorePosted = score;
                PlayGamesPlatform.Instance.ReportScore(score, leaderboard, PostCallBack);
                // The new-best flag is set locally at send time, from this post's comparison with the
                // cached personal best.
                _setNewScore = score < pbScore;
            }
            else {
                // checks its valid, as it could be changed offline to get a free time
                int score = Int32.Parse(GuardedPref.GetString("SavedTime", savedCryptoKey, "0"));
                if(score <= 0 || !GuardedPref.ValidData("SavedTime", savedCryptoKey)) {
                    score = Int32.MaxValue;
                }
                PlayGamesPlatform.Instance.ReportScore(score, leaderboard, PostCallBack);
            }
        }
        else {
            PostCallBack(false);
        }
    }

    /// <summary>
    /// Success resets the run and clears any offline saved time so it isn't sent twice.
    /// </summary>
    void PostScoreCallBack(bool success) {
        if(success) {
            Reset();
            //if the user had a saved score clear it
            if(Int32.Parse(GuardedPref.GetString("SavedTime", savedCryptoKey, "0")) != 0) {
                ClearSavedScore();
            }
        }
        if(success && SetNewScore) {
            // refresh the stored personal best
            RawUserLeaderboardData(false);
        }
        else if(!success && PlayGamesPlatform.Instance.localUser.authenticated) {
            Debug.Log("Failed to post scores");
        }
        else if(!success && !PlayGamesPlatform.Instance.localUser.authenticated) {
            Debug.Log("Not logged in");
        }
    }

    //saves the new score for when verfifed
    public void PostScoreLater() {
        // GetString checks the total's hash, so a total edited offline is saved as "0" and never
        // posted.
        GuardedPref.SetString("SavedTime", GuardedPref.GetString("TotalTime", timeCryptoKey, "0"), savedCryptoKey);
        PlayerPrefs.Save();
        Reset();
    }

    //resets the off line saved time
    public void ClearSavedScore() {
        GuardedPref.SetString("SavedTime", "0", savedCryptoKey);
        PlayerPrefs.Save();
    }
    public void LoadLeaderboard() {
        if(PlayGamesPlatform.Instance.localUser.authenticated) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard);
        }
        else {
            Auth();
        }
    }

    public void RefreshPlayerData(callback endCallback) {
        callbackfunc = endCallback;
        if(PlayGamesPlatform.Instance.localUser.authenticated) {
            RawUserLeaderboardData(true);
        }
        else {
            // When signed out the callback runs at once so callers are never left waiting.
            callbackfunc();
        }
    }

    public void RefreshPlayerData() {
        if(PlayGamesPlatform.Instance.localUser.authenticated) {
            RawUserLeaderboardData(false);
        }
    }

    void RawUserLeaderboardData(bool doCallback) {
        PlayGamesPlatform.Instance.LoadScores(
            leaderboard,
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (data) => {
                // An invalid reply leaves the cache unchanged; a waiting caller is told either way.
                if(data.Valid) {
                    GuardedPref.SetString("pBScore", data.PlayerScore.value.ToString(), uDCryptoKey);
                    GuardedPref.SetString("pBRank", data.PlayerScore.rank.ToString(), uDCryptoKey);
                    validUserData = data.Valid;
                }
                if(doCallback) {
                    callbackfunc();
                }
            });
    }
    public bool SetNewScore {
        get {
            if(PlayGamesPlatform.Instance.localUser.authenticated) {
                return _setNewScore;
            }
            return false;
        }
    }
    //when post is send it reset and is ready to go the next time
    public void Reset() {
        GuardedPref.SetString("OnlineChampLevel", "0", levelCryptoKey);
        GuardedPref.SetString("TotalTime", "0", timeCryptoKey);
        PlayerPrefs.Save();
    }

    public void Destroy() {
        GameObject.Destroy(this.gameObject);
    }
}
