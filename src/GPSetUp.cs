/*
 * Fills a menu's scrolling top-three list and personal-best line from Google Play Games. Awake
 * caches three Text components, starts sign-in and shows the stored best time. After sign-in it
 * loads the top three public all-time scores, then the profiles of those users. Only after both
 * loads are the entries written and the scroller started. A failing step shows a message on the
 * scroller instead. Scores are milliseconds, shown as minutes:seconds.hundredths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPSetUp : MonoBehaviour {
    //used to set the naming of the leaderboard that you get from google, its a different key to the per user device crypto key
    public string leaderboard;
    /// <summary>
    /// Key for the guarded preference that holds the personal best time.
    /// </summary>
    public string pBCryptoKey;
    public ScrollingText scrollingText;
    public Text pBLap;

    /// <summary>
    /// Texts of the first three topScores entries, so scrollingText.topScores needs at least three
    /// items.
    /// </summary>
    Text pos1;
    Text pos2;
    Text pos3;

    /// <summary>
    /// Shared between the loading steps: LoadScoresData sets it, and LoadUsersData and
    /// formattedScore read it.
    /// </summary>
    LeaderboardScoreData leaderboardData;
    IUserProfile[]    profiles;

    void Awake() {
        pos1 = scrollingText.topScores[0].GetComponent<Text>();
        pos2 = scrollingText.topScores[1].GetComponent<Text>();
        pos3 = scrollingText.topScores[2].GetComponent<Text>();
        Auth();
        SetPBTime();
    }

    /// <summary>
    /// When the user is already signed in, the callback runs at once, so the scores start loading
    /// from Awake.
    /// </summary>
    void Auth() {
        if(!PlayGamesPlatform.Instance.localUser.authenticated) {

            // authenicate and call call back when done
            PlayGamesPlatform.Instance.localUser.Authenticate(AuthCallBack);
        }
        else if(PlayGamesPlatform.Instance.localUser.authenticated) {
            AuthCallBack(true);
        }
    }

    void AuthCallBack(bool success) {
        if(success) {
            LoadScoresData();
        }
        else {
            scrollingText.NotAuthed();
        }
    }

    string ScoreToString(long score) {
        // Example: 83456 ms gives min 1, sec 23 and hundredths 45, shown as 01:23.45. Minutes wrap
        // at 60.
        long min = (score / 1000 / 60) % 60;
        long sec = (score / 1000) % 60;
        long mili = (score / 10) % 100;
        return String.Format("{0:00}:{1:00}.{2:00}", min, sec, mili);
    }

    /// <summary>
    /// Same formatting for int values, such as the parsed personal best.
    /// </summary>
    string ScoreToString(int score) {
        int min = (score / 1000 / 60) % 60;
        int sec = (score / 1000) % 60;
        int mili = (score / 10) % 100;
        return String.Format("{0:00}:{1:00}.{2:00}", min, sec, mili);
    }

    private void LoadScoresData() {
        PlayGamesPlatform.Instance.LoadScores(
            leaderboard,
            LeaderboardStart.TopScores,
            3,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (data) => {
                if(data.Valid) {
                    leaderboardData = data;
                    LoadUsersData();
                }
                else {
                    scrollingText.FailedToLoad();
                } 
            });
    }

    private void LoadUsersData() {
        List<string> userIds = new List<string>();
        // User ids are requested in score order; formattedScore pairs profiles[i] with Scores[i]
        // by index.
        for(int i = 0; i < leaderboardData.Scores.Length; i++) {
            userIds.Add(leaderboardData.Scores[i].userID);
        }
        if(userIds.Count > 0) {
            PlayGamesPlatform.Instance.LoadUsers(userIds.ToArray(), (userData) => {
                profiles = userData;
                SetTopNames();
            });
        }
        else {
            scrollingText.NoTopScores();
        }
    }

    /// <summary>
    /// With fewer than three scores, the remaining entries keep their existing text.
    /// </summary>
    void SetTopNames() {
        if(leaderboardData.Scores.Length > 0) {
            pos1.text = formattedScore(0);
        }
        if(leaderboardData.Scores.Length > 1) {
            pos2.text = formattedScore(1);
        }
        if(leaderboardData.Scores.Length > 2) {
            pos3.text = formattedScore(2);
        }
        scrollingText.Activate();
    }

    string formattedScore(int index) {
        StringBuilder strings = new StringBuilder();
        strings.Append(leaderboardData.Scores[index].rank.ToString()); //pos
        strings.Append(". ");
        strings.Append(profiles[index].userName); //username
        strings.Append(Environment.NewLine);
        strings.Append(ScoreToString(leaderboardData.Scores[index].value));
        return strings.ToString();
    }

    void SetPBTime() {
        StringBuilder Pbtime = new StringBuilder();
        // The best time is shown only when the key exists and its data passes the guard's check;
        // otherwise a dashed placeholder is shown.
        if(AntiCheat.GuardedTypes.GuardedPref.HasKey("pBTime", pBCryptoKey) && AntiCheat.GuardedTypes.GuardedPref.ValidData("pBTime", pBCryptoKey)) {
            Pbtime.Append(ScoreToString(Int32.Parse(AntiCheat.GuardedTypes.GuardedPref.GetString("pBTime", pBCryptoKey, Int32.MaxValue.ToString()))));
        }
        else {
            Pbtime.Append("--:--.--");
        }
        Pbtime.Append(" Fastest");
        pBLap.text = Pbtime.ToString();
    }
}
