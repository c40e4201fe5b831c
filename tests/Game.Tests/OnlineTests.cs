/*
 * Tests for the online championship carried across scenes. OnlineChamp persists through level
 * loads, while OCSubMenu and EndOfRace are rebuilt for each scene, as the helpers Menu and Finish
 * do. Track times are summed, and the total is posted to the test PlayGamesPlatform board, which
 * caches the player's best and rank. When sign-in fails, the total is kept in the guarded
 * SavedTime pref and posted at the next sign-in; a tampered value is cleared instead. GPSetUp
 * loads the board's top three into ScrollingText's labels, which scroll and wrap.
 */
using System;
using AntiCheat.GuardedTypes;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : SceneTest
{
    /// <summary>
    /// The texts under test join their lines with Environment.NewLine, so the expected strings use
    /// the same separator.
    /// </summary>
    static readonly string NL = Environment.NewLine;

    /// <summary>The menu scene: the championship and its sub-menu, joined as the scene joins them.</summary>
    OCSubMenu Menu(OnlineChamp champ = null)
    {
        // Passing null builds a fresh championship. Passing an existing one simulates coming back
        // to the menu while the championship survives.
        if (champ == null)
        {
            champ = Build<OnlineChamp>("champ");
            champ.levels = new[] { "Track1", "Track2", "Track3" };
            champ.leaderboard = board;
            champ.levelCryptoKey = "lk";
            champ.timeCryptoKey = "tk";
            champ.uDCryptoKey = "uk";
            champ.savedCryptoKey = "sk";
        }
        OCSubMenu menu = Build<OCSubMenu>("menu");
        // The mode panel starts hidden, so later calls show what OnlineChampMode(true) itself
        // turns on.
        menu.onlineChampMode.SetActive(false);
        menu.onlineChamp = champ;
        champ.oCSubMenu = menu;
        Activate(champ, menu);
        // The half-second run lets sign-in on awake and the board lookup finish before tests read
        // the cached rank.
        Run(0.5f);
        return menu;
    }

    /// <summary>A track's end: the scene's finish hands on the time and shows the end panel.</summary>
    static EndOfRace Finish(OnlineChamp champ, int milliseconds)
    {
        EndOfRace end = Build<EndOfRace>("race manager", "RaceManager");
        // The panels start hidden so the assertions show which one ShowUI chooses.
        foreach (GameObject ui in new[] { end.nextRaceUI, end.leaderboardUI, end.endRaceUI, end.signInUI, end.loading })
        {
            ui.SetActive(false);
        }
        Activate(end);
        Run(0.25f);
        // The time must be recorded before ShowUI, which picks the next-race, leaderboard or
        // sign-in panel from it.
        champ.SetTime(milliseconds);
        end.ShowUI();
        return end;
    }

    /// <summary>Every track of a championship from the menu's start button, the last one's end panel answered.</summary>
    static EndOfRace Championship(OnlineChamp champ, params int[] times)
    {
        champ.OnlineChampMode();
        EndOfRace end = null;
        foreach (int time in times)
        {
            end = Finish(champ, time);
            // Next is pressed only while the next-race panel is up, so the last track's end panel
            // stays answered and is returned.
            if (end.nextRaceUI.activeSelf)
            {
                end.NextRace();
            }
        }
        Run(0.5f);
        return end;
    }

    [Fact]
    public void ChampionshipRunsFromTheMenuThroughItsTracksToAPostedTotal()
    {
        // A seeded 150000 ms entry beats the player's later 186000 ms total, which yields rank 2.
        PlayGamesPlatform.Instance.AddScore(board, "a", "Ann", 150000);
        OCSubMenu menu = Menu();
        OnlineChamp champ = menu.onlineChamp;
        Assert.False(champ.needUserAuth);
        menu.OnlineChampMode(true);
        Assert.Equal("Personal Best Time: <b>--:--.--</b>" + NL + "First Track: <b>Track1</b>" + NL + "No of Tracks: <b>3</b>", menu.oCText.text);
        Assert.True(menu.oCStart.activeSelf);

        champ.OnlineChampMode();
        Assert.Equal("Track1", Application.loadedLevelName);
        // Loading Track1 destroys the menu, but the championship object survives the load.
        Assert.True(champ != null && menu == null);
        EndOfRace end = Finish(champ, 61000);
        Assert.True(end.nextRaceUI.activeSelf);
        // 61000 ms shows as 01:01.00, and the next of three tracks is race 2/3.
        Assert.Equal("Overall Time: <size=22><b>01:01.00</b></size>" + NL + "Next Track: <size=22><b>Track2</b></size>" + NL + "Race <size=22><b>2/3</b></size>", end.endInfo.text);
        end.NextRace();
        Assert.Equal("Track2", Application.loadedLevelName);
        Finish(champ, 62000).NextRace();

        end = Finish(champ, 63000);
        // The total is 61000 + 62000 + 63000 = 186000 ms, shown as 03:06.00 and flagged as a
        // personal best since none existed.
        Assert.Equal("<size=30><b>03:06.00</b></size>" + NL + "New Personal Best Time!", end.endInfo.text);
        Assert.True(end.leaderboardUI.activeSelf);
        // The level stays at 3 until the post completes during the next run, after which it is
        // reset to 0.
        Assert.Equal(3, champ.currentLevel);
        Run(0.25f);
        Assert.Equal(0, champ.currentLevel);
        Assert.Equal(186000, PlayerScore(board));
        Assert.Equal("03:06.00", champ.userScore);
        Assert.Equal("2", champ.userRank);
    }

    [Fact]
    public void ASlowerChampionshipLaterInTheSessionShowsThePersonalBest()
    {
        OnlineChamp champ = Menu().onlineChamp;
        Championship(champ, 61000, 62000, 63000);
        EndOfRace end = Championship(champ, 70000, 70000, 70000);
        // Three 70000 ms tracks make 210000 ms (03:30.00), which is slower, so the end text shows
        // the 03:06.00 best and the board keeps 186000.
        Assert.Equal(NL + "<size=28>Overall Time: <b>03:30.00</b></size>" + NL + "Personal Best: <b>03:06.00</b>", end.endInfo.text);
        Assert.Equal(186000, PlayerScore(board));
        Assert.Equal(0, champ.currentLevel);
    }

    [Fact]
    public void SignInOnAwakeCachesTheBoardsPersonalBestAndRank()
    {
        PlayGamesPlatform.Instance.AddScore(board, "a", "Ann", 150000);
        // The player's board entry of 200000 ms is cached as 03:20.00, ranked 2nd behind the
        // 150000 ms entry.
        PlayGamesPlatform.Instance.AddScore(board, "player", "Player", 200000);
        OnlineChamp champ = Menu().onlineChamp;
        Assert.Equal("03:20.00", champ.userScore);
        Assert.Equal("2", champ.userRank);
        Assert.True(champ.userData);
    }

    [Fact]
    public void SubMenuShowsARunInProgress()
    {
        OnlineChamp champ = Menu().onlineChamp;
        champ.OnlineChampMode();
        Finish(champ, 61000);
        Application.LoadLevel("menu");
        // The same championship is handed to a new menu after one finished track, so the menu must
        // show progress and offer Next and Reset instead of Start.
        OCSubMenu menu = Menu(champ);
        menu.OnlineChampMode(true);
        Assert.Equal("Next Track: Track2" + NL + "Current Time: 01:01.00" + NL + "Race 2/3", menu.oCText.text);
        Assert.True(menu.oCNext.activeSelf && menu.oCReset.activeSelf && !menu.oCStart.activeSelf);
        Assert.False(menu.rootMenu.activeSelf || menu.signIn.activeSelf);
    }

    [Fact]
    public void OfflineTotalIsKeptForLaterAndPostedAtTheNextSignIn()
    {
        // The platform is offline, so Auth fails and the final end panel asks for sign-in instead
        // of posting.
        PlayGamesPlatform.Instance.offline = true;
        OCSubMenu menu = Menu();
        OnlineChamp champ = menu.onlineChamp;
        menu.onlineChampMode.SetActive(true);
        menu.Auth();
        Run(0.25f);
        Assert.True(menu.signInFail.activeSelf);
        EndOfRace end = Championship(champ, 61000, 62000, 63000);
        Assert.True(end.signInUI.activeSelf);
        Assert.Equal("<size=28>Overall Time: <b>03:06.00</b></size>" + NL + "<i>Sign in needed to post score" + NL + "and view leaderboard</i>", end.endInfo.text);
        Assert.Equal(3, champ.currentLevel);

        // After PostScoreLater clears the level, a new 50000 ms run starts. Signing in then posts
        // the kept 186000 ms total, resets SavedTime to "0" and leaves the new run at level 1 with
        // 00:50.00.
        champ.PostScoreLater();
        Assert.Equal(0, champ.currentLevel);
        champ.SetTime(50000);
        PlayGamesPlatform.Instance.offline = false;
        end.SignIn();
        Run(0.25f);
        Assert.Equal("Race <size=22><b>2/3</b></size>", end.endInfo.text.Substring(end.endInfo.text.LastIndexOf("Race")));
        Run(0.25f);
        Assert.Equal(186000, PlayerScore(board));
        Assert.Equal("0", GuardedPref.GetString("SavedTime", "sk"));
        Assert.Equal((1, "00:50.00"), (champ.currentLevel, champ.currentOverallTime));
    }

    [Fact]
    public void TamperedSavedTimeIsClearedNotPosted()
    {
        GuardedPref.SetString("SavedTime", "1000", "sk");
        string stored = GuardedPref.EncryptKey("SavedTime", "sk");
        // The first character of the stored encrypted value is replaced, so the saved time no
        // longer validates.
        PlayerPrefs.SetString(stored, "A" + PlayerPrefs.GetString(stored).Substring(1));
        Menu();
        // The menu's startup must post nothing and rewrite SavedTime as a valid "0".
        Assert.Equal(-1, PlayerScore(board));
        Assert.True(GuardedPref.ValidData("SavedTime", "sk"));
        Assert.Equal("0", GuardedPref.GetString("SavedTime", "sk"));
    }

    [Fact]
    public void LeaderboardOpensWhenSignedInAndSignsInWhenNot()
    {
        // The menu starts offline, so the championship needs sign-in. The first Leaderboard press
        // signs in instead of opening, and only the second press opens the board.
        PlayGamesPlatform.Instance.offline = true;
        OnlineChamp champ = Menu().onlineChamp;
        PlayGamesPlatform.Instance.offline = false;
        EndOfRace end = Finish(champ, 61000);
        end.Leaderboard();
        Assert.Null(PlayGamesPlatform.Instance.shownLeaderboard);
        Run(0.25f);
        Assert.False(champ.needUserAuth);
        end.Leaderboard();
        Assert.Equal(board, PlayGamesPlatform.Instance.shownLeaderboard);
        end.NextRace();
        Assert.Equal("Track2", Application.loadedLevelName);
        // Destroy is the way to remove the championship, which otherwise outlives every level
        // load.
        champ.Destroy();
        Assert.True(champ == null);
    }

    /// <summary>The menu's top-three scroller with its three labels, and its loader.</summary>
    GPSetUp TopThree()
    {
        ScrollingText scroller = Build<ScrollingText>("scroller");
        scroller.topScores = new GameObject[3];
        // The three labels start at x = 0, 100 and 200; content scrolls left, wraps past
        // endPosition -150 and re-enters at resetPosition 250.
        for (int i = 0; i < 3; i++)
        {
            scroller.topScores[i] = new GameObject("pos" + (i + 1));
            scroller.topScores[i].AddComponent<RectTransform>().localPosition = new Vector3(100 * i, 0, 0);
            scroller.topScores[i].AddComponent<Text>();
        }
        scroller.loading.AddComponent<Text>().text = "Loading";
        scroller.endPosition = -150;
        scroller.resetPosition = 250;
        scroller.ScrollSpeed = 5;
        GPSetUp setUp = Build<GPSetUp>("setup");
        setUp.leaderboard = board;
        setUp.pBCryptoKey = "pk";
        setUp.scrollingText = scroller;
        Activate(scroller, setUp);
        return setUp;
    }

    [Fact]
    public void TopThreeLoadWithNamesAndTimesThenScrollAndWrap()
    {
        string[] names = { "Dee", "Ann", "Cy", "Bo" };
        for (int i = 0; i < names.Length; i++)
        {
            // Four times are seeded. The top three ascending are 60000, 75000 and 83456 ms, so the
            // slowest entry is dropped.
            PlayGamesPlatform.Instance.AddScore(board, names[i], names[i], new[] { 90000, 60000, 83456, 75000 }[i]);
        }
        GuardedPref.SetString("pBTime", "83456", "pk");
        GPSetUp setUp = TopThree();
        // 83456 ms shows as 01:23.45: the hundredths are cut off, not rounded.
        Assert.Equal("01:23.45 Fastest", setUp.pBLap.text);
        Run(0.75f);
        GameObject[] labels = setUp.scrollingText.topScores;
        Assert.Equal("1. Ann" + NL + "01:00.00", labels[0].GetComponent<Text>().text);
        Assert.Equal("2. Bo" + NL + "01:15.00", labels[1].GetComponent<Text>().text);
        Assert.Equal("3. Cy" + NL + "01:23.45", labels[2].GetComponent<Text>().text);
        Assert.False(setUp.scrollingText.loading.activeSelf || setUp.scrollingText.dots.activeSelf);

        // The positions imply 50 units per second. Label 0 goes 0 → -50 after 1 s, then would
        // reach -162.5 after 2.25 s more, past -150, so it sits at 250. Label 1 goes 100 → 50 →
        // -62.5.
        Run(1f);
        Assert.Equal(-50f, labels[0].GetComponent<RectTransform>().localPosition.x);
        Run(2.25f);
        Assert.Equal(250f, labels[0].GetComponent<RectTransform>().localPosition.x);
        Assert.Equal(-62.5f, labels[1].GetComponent<RectTransform>().localPosition.x);
    }

    [Fact]
    public void TopThreeShowWhyTheyAreMissingAndNoStoredLap()
    {
        PlayGamesPlatform.Instance.offline = true;
        GPSetUp setUp = TopThree();
        // With no stored pBTime the lap shows dashes, and being offline gives the not-connected
        // message.
        Assert.Equal("--:--.-- Fastest", setUp.pBLap.text);
        Run(0.5f);
        Assert.Equal("Not Connected To Google Play", setUp.scrollingText.loading.GetComponent<Text>().text);

        Host.Reset();
        PlayGamesPlatform.Instance.offline = false;
        setUp = TopThree();
        Run(0.5f);
        Assert.Equal("No Top Time Set!", setUp.scrollingText.loading.GetComponent<Text>().text);
        Assert.False(setUp.scrollingText.dots.activeSelf);

        Host.Reset();
        // Signing out before the load starts and again while it runs makes the load fail and shows
        // the failure text.
        PlayGamesPlatform.Instance.SignOut();
        setUp = TopThree();
        Run(0.25f);
        PlayGamesPlatform.Instance.SignOut();
        Run(0.25f);
        Assert.Equal("Failed To Load Times", setUp.scrollingText.loading.GetComponent<Text>().text);
    }
}
