/*
 * Drives the start countdown, lap counting, per-car lap timers, the checkpoint countdown and the
 * LapTimes component through SceneTest's simulated frames, then asserts on their text fields,
 * saved prefs and leaderboard scores. Timing builds a LapTimes with fixed pref keys and a board
 * per mode, and Race feeds it laps through StartTimer, one EndOFLap per lap, then StopTimer. Prefs
 * persist within a test, so an earlier race's saved best is what a later race in the same test has
 * to beat.
 */
using System;
using AntiCheat.GuardedTypes;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimingTests : SceneTest
{
    [Fact]
    public void GradedStartSendsEachGradeOffInTurnThenClears()
    {
        startprocedure start = Build<startprocedure>();
        Activate(start);
        // Each entry is an absolute clock time with the grade text and colour expected by then:
        // five green counts, then one release per grade.
        var seconds = new (float at, string text, Color color)[] {
            (0.25f, "5", Color.green), (1, "4", Color.green), (2, "3", Color.green), (3, "2", Color.green),
            (4, "1", Color.green), (5, "Whites Go!", Color.white), (6, "Yellows Go!", Color.yellow),
            (7, "Blues Go!", Color.blue), (8, "Reds Go!", Color.red), (9, "Superstars Go!", Color.red) };
        foreach (var s in seconds)
        {
            // Advances to the absolute time s.at rather than by a fixed gap, so the rounding
            // inside Run cannot build up across entries.
            Run(s.at - Time.time);
            Assert.Equal(s.text, start.timescreen.text);
            Assert.Equal(s.color, start.timescreen.color);
            Assert.True(start.bleep.activeSelf);
        }
        // Half a second after the last grade, the text is cleared and the beep object is hidden.
        Run(0.5f);
        Assert.Equal("", start.timescreen.text);
        Assert.False(start.bleep.activeSelf);
    }

    [Fact]
    public void AllGoStartsGoTogetherAndFireworksFollowTheBeep()
    {
        // The first pass uses plain allgo and the second allgofireworks; fireworks starts
        // inactive, so only the second pass can turn it on.
        foreach (bool fireworks in new[] { false, true })
        {
            startprocedure start = Build<startprocedure>();
            start.gradedstart = false;
            start.allgo = !fireworks;
            start.allgofireworks = fireworks;
            start.fireworks.SetActive(false);
            Activate(start);
            // At 4.75 s the count still reads "1"; the next quarter second brings the white "Go!".
            Run(4.75f);
            Assert.Equal("1", start.timescreen.text);
            Run(0.25f);
            Assert.Equal("Go!", start.timescreen.text);
            Assert.Equal(Color.white, start.timescreen.color);
            Assert.Equal(fireworks, start.fireworks.activeSelf);
            Run(0.5f);
            Assert.Equal("", start.timescreen.text);
            Assert.False(start.bleep.activeSelf || start.fireworks.activeSelf);
            // Resets between passes so the second start runs in a fresh scene, like the first.
            Host.Reset();
        }
    }

    [Fact]
    public void LapCountsOnlyAfterAllThreeSectorsThenTheFinish()
    {
        // Sector1 is never touched here, so both finish crossings leave the count at 0.
        LapCounter car = Build<LapCounter>("car");
        Activate(car);
        Touch(car, "OnTriggerStay", "finishline");
        Touch(car, "OnTriggerStay", "Sector2");
        Touch(car, "OnTriggerStay", "Sector3");
        Touch(car, "OnTriggerStay", "finishline");
        Run(0.25f);
        Assert.Equal("0 Lap", car.lapText.text);

        // All three sectors and then two finish crossings add only one lap, so a repeated finish
        // without new sectors does not count.
        foreach (string gate in new[] { "Sector1", "Sector2", "Sector3", "finishline", "finishline" })
        {
            Touch(car, "OnTriggerStay", gate);
        }
        Run(0.25f);
        Assert.Equal("1 Lap", car.lapText.text);
    }

    /// <summary>Both cars reach the gate.</summary>
    static void Touch(string gate, params Component[] cars)
    {
        foreach (Component car in cars)
        {
            Touch(car, "OnTriggerStay", gate);
        }
    }

    /// <summary>Sector2 now, and the finish line the given seconds later.</summary>
    static void Lap(float seconds, params Component[] cars)
    {
        Touch("Sector2", cars);
        // Touches the finish a quarter second early and then runs one more frame, so Lap(10)
        // advances the clock by exactly 10 s in all.
        Run(seconds - 0.25f);
        Touch("finishline", cars);
        Run(0.25f);
    }

    [Fact]
    public void LapTimersKeepTheLastAndTheBestLap()
    {
        timer player = Build<timer>("player");
        timer other = Build<timer>("other");
        timerai ai = Build<timerai>("ai");
        player.selected = true;
        Activate(player, other, ai);
        // The two finish crossings without Sector2 record no lap, so the timers keep 0 and the 500
        // starting best.
        Run(1f);
        Touch("finishline", player, other, ai);
        Run(10f);
        Touch("finishline", player, other, ai);
        Run(10f);
        Assert.Equal((0f, 500f), (player.lastlap, player.bestTime));
        Lap(10f, player, other, ai);
        // The first recorded lap beats the starting 500 and becomes the best; the 20 s lap then
        // improves it and the 40 s lap leaves it at 20.
        Assert.Equal((30f, 30f), (player.lastlap, player.bestTime));
        Lap(20f, player, other, ai);
        Assert.Equal((20f, 20f), (player.lastlap, player.bestTime));
        Assert.Equal((20f, 20f), (ai.lastlap, ai.bestTime));
        Lap(40f, player, other, ai);
        Assert.Equal((40f, 20f), (player.lastlap, player.bestTime));
        Assert.Equal((40f, 20f), (other.lastlap, other.bestTime));
        Assert.Equal((40f, 20f), (ai.lastlap, ai.bestTime));
        Run(0.25f);
        // Asserted as the component fills them: fastest carries the last lap and lastlaptime the
        // best.
        Assert.Equal("40.000 Last Lap", player.fastest.text);
        Assert.Equal("20.000 Fastest", player.lastlaptime.text);
    }

    /// <summary>
    /// Writes OnlineMode only when online is given, so null tests the no-pref case; the board gets
    /// the mode number appended, giving modes 1 and 2 separate leaderboards.
    /// </summary>
    LapTimes Timing(string online, GameObject on = null, int mode = 1)
    {
        if (online != null)
        {
            GuardedPref.SetString("OnlineMode", online, "modekey");
        }
        // Fill supplies the UI objects; the string keys are set after it, because Fill only fills
        // empty objects, transforms and components.
        LapTimes lapTimes = Fill((on ?? Make("timing")).AddComponent<LapTimes>());
        lapTimes.modeKey = "modekey";
        lapTimes.pBKey = "pB";
        lapTimes.pBCryptoKey = "pbkey";
        lapTimes.leaderboard = board + mode;
        return lapTimes;
    }

    [Fact]
    public void CheckpointRaceStartsLapTimesAndSetsEachGatesAllowance()
    {
        timerRaceDriven car = Build<timerRaceDriven>("car");
        LapTimes lapTimes = Timing("000", car.gameObject);
        car.countdowntime = 10f;
        Activate(car);
        // Before any finish crossing the allowance stays at 10 and the current lap shows the
        // placeholder.
        Run(1f);
        Assert.Equal(10f, car.countdowntime);
        Assert.Equal("--:--.--", lapTimes.currentLap.text);

        Touch(car, "OnTriggerEnter", "finishline");
        Run(2f);
        // The first finish starts both: after 2 s the allowance is 8 and the lap reads 00:02.00.
        Assert.Equal(8f, car.countdowntime);
        Assert.Equal("00:02.00", lapTimes.currentLap.text);
        // A second finish crossing does not restart the lap; one more second gives 00:03.00.
        Touch(car, "OnTriggerEnter", "finishline");
        Run(1f);
        Assert.Equal("00:03.00", lapTimes.currentLap.text);

        // One row per lap, giving the allowance read a frame after checkpoints 1 to 4; the last
        // row stops after checkpoint 1.
        float[][] allowances = { new[] { 70f, 76f, 71f, 75f }, new[] { 53f, 59f, 54f, 58f },
            new[] { 36f, 42f, 37f, 41f }, new[] { 29f, 35f, 30f, 34f }, new[] { 29f } };
        for (int lap = 0; lap < allowances.Length; lap++)
        {
            for (int gate = 0; gate < allowances[lap].Length; gate++)
            {
                Touch(car, "OnTriggerEnter", "checkpoint" + (gate + 1));
                Run(0.25f);
                Assert.Equal(allowances[lap][gate], car.countdowntime);
                Assert.Equal(lap + 1, car.lapCount);
                Run(5f);
                // Read after the 5 s wait; the lap text has two spaces before "Lap".
                Assert.Equal(lap + 1 + "  Lap", car.lapcounttext.text);
            }
            if (lap == 0)
            {
                // No lap has ended during the first lap, so last lap still shows the placeholder.
                Assert.Equal("--:--.--", lapTimes.lastLap.text);
            }
        }
        Assert.Equal("00:21.00", lapTimes.lastLap.text);
        // With no more gates for 40 s, the 29 s allowance runs down and stays at 0 rather than
        // going negative.
        Run(40f);
        Assert.Equal(0f, car.countdowntime);
        Assert.Equal("0.0 Time Left", car.countdown.text);
    }

    [Fact]
    public void LapTimesTimesTheRaceAndSavesAndPostsABetterBestLap()
    {
        // Signed in first, so PostScore reaches the service.
        SignIn();
        LapTimes lapTimes = Timing("0001");
        Activate(lapTimes);
        Assert.Equal((LapTimes.RaceMode)1, lapTimes.Mode);
        lapTimes.StartTimer();
        Run(61.25f);
        Assert.Equal("01:01.25", lapTimes.total.text);
        Assert.Equal("01:01.25", lapTimes.currentLap.text);
        lapTimes.EndOFLap();
        Run(30f);
        lapTimes.EndOFLap();
        Run(40f);
        lapTimes.EndOFLap();
        lapTimes.StopTimer();
        Run(5f);
        // Stopping freezes the total at 61.25 + 30 + 40 = 131.25 s, even after 5 more seconds.
        Assert.Equal("02:11.25", lapTimes.total.text);
        Assert.Equal("00:40.00", lapTimes.lastLap.text);
        Assert.Equal("00:30.00", lapTimes.bestLap.text);

        Assert.True(lapTimes.NewBestTimeSet());
        // The 30 s best lap is saved in milliseconds, as 30000.
        Assert.Equal("30000", GuardedPref.GetString("pB", "pbkey"));
        lapTimes.PostScore();
        Assert.Equal(30000, PlayerScore(board + 1));
        lapTimes.ShowLeaderboard();
        Assert.Equal(board + 1, PlayGamesPlatform.Instance.shownLeaderboard);
    }

    [Fact]
    public void ModeComesFromTheGuardedPrefAndIsNormalWithoutAValidOne()
    {
        Assert.Equal(LapTimes.RaceMode.Shootout, Activated(Timing("00002")).Mode);
        Assert.Equal(LapTimes.RaceMode.Normal, Activated(Timing("000")).Mode);
        PlayerPrefs.DeleteAll();
        Assert.Equal(LapTimes.RaceMode.Normal, Activated(Timing(null)).Mode);

        // Clobbering the first character of the stored value leaves no valid guarded mode, so
        // Normal is used.
        GuardedPref.SetString("OnlineMode", "00002", "modekey");
        string stored = GuardedPref.EncryptKey("OnlineMode", "modekey");
        PlayerPrefs.SetString(stored, "A" + PlayerPrefs.GetString(stored).Substring(1));
        Assert.Equal(LapTimes.RaceMode.Normal, Activated(Timing(null)).Mode);
    }

    static LapTimes Activated(LapTimes lapTimes)
    {
        Activate(lapTimes);
        return lapTimes;
    }

    /// <summary>A race of the given laps in seconds, with the timer stopped after the last.</summary>
    LapTimes Race(string online, int mode, params float[] laps)
    {
        // Each lap is simulated time followed by EndOFLap, so the lap lengths are exact multiples
        // of Run's step.
        LapTimes lapTimes = Activated(Timing(online, null, mode));
        lapTimes.StartTimer();
        foreach (float lap in laps)
        {
            Run(lap);
            lapTimes.EndOFLap();
        }
        lapTimes.StopTimer();
        return lapTimes;
    }

    [Fact]
    public void NewBestIsSavedOnlyWhenBetterAndShownAtTheNextStart()
    {
        // Mode 1 compares single laps: 40 s is saved, and 45 s, being slower, leaves it in place.
        Assert.True(Race("0001", 1, 40f).NewBestTimeSet());
        Assert.False(Race("0001", 1, 45f).NewBestTimeSet());
        Assert.Equal("40000", GuardedPref.GetString("pB", "pbkey"));
        Assert.Equal("00:40.00", Activated(Timing("0001")).bestLap.text);
        // Under mode 2 the same saved value is not shown as a best lap.
        Assert.Equal("--:--.--", Activated(Timing("00002")).bestLap.text);

        PlayerPrefs.DeleteAll();
        // Mode 2 compares race totals: 30 + 30 = 60 s is saved; 20 + 41 = 61 s loses despite its
        // faster lap; 25 + 25 = 50 s wins.
        Assert.True(Race("00002", 2, 30f, 30f).NewBestTimeSet());
        Assert.Equal("60000", GuardedPref.GetString("pB", "pbkey"));
        Assert.False(Race("00002", 2, 20f, 41f).NewBestTimeSet());
        Assert.True(Race("00002", 2, 25f, 25f).NewBestTimeSet());
        Assert.Equal("50000", GuardedPref.GetString("pB", "pbkey"));
        // A Normal race sets no new best, even with a 1 s lap.
        Assert.False(Race("000", 0, 1f).NewBestTimeSet());
    }

    [Fact]
    public void PostScoreReportsBestLapOrTotalOnlyWhenSignedIn()
    {
        // Both races post while signed out, so neither board has a score afterwards.
        Race("0001", 1, 40f).PostScore();
        Race("00002", 2, 40f).PostScore();
        Run(0.25f);
        SignIn();
        Assert.Equal(-1, PlayerScore(board + 1));
        Assert.Equal(-1, PlayerScore(board + 2));

        // Mode 1 posts the best lap, 35 s as 35000; mode 2 posts the total, 30 + 31 = 61 s as
        // 61000.
        Race("0001", 1, 40f, 35f, 50f).PostScore();
        Race("00002", 2, 30f, 31f).PostScore();
        Assert.Equal(35000, PlayerScore(board + 1));
        Assert.Equal(61000, PlayerScore(board + 2));
    }
}
