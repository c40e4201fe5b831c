using AntiCheat.GuardedTypes;
using UnityEngine;
using Xunit;

public class CareerTests : SceneTest
{
    class Race
    {
        public CircuitIdProgression circuit;
        public CircuitIdProgressionBirminghamBangers birmingham;
        public LapCounter player;
        public LapCounter opponent;
        public positions1BD positions;
        public LapTimes lapTimes;
        /// <summary>
        /// Only one of the two circuit components is set in a race, and the banner is read from
        /// that one.
        /// </summary>
        public string banner { get { return (circuit != null ? circuit.endofracetext : birmingham.endofracetext).text; } }
    }

    static LapCounter Car(string name)
    {
        LapCounter car = Build<LapCounter>(name, "Car");
        car.gameObject.AddComponent<Rigidbody>();
        return car;
    }

    /// <summary>A career race of two laps against one car, at the saved grade, in the stored online mode.</summary>
    static Race Career(int grade, string mode = "000", bool secondCircuit = false)
    {
        Race race = new Race();
        PlayerPrefs.SetInt(secondCircuit ? "BirminghamBanger" : "ManchesterBanger", grade);
        // LapTimes gets the same modekey below, so it reads this mode back.
        GuardedPref.SetString("OnlineMode", mode, "modekey");
        race.player = Car("player");
        race.player.gameObject.AddComponent<releasecars>();
        race.opponent = Car("opponent");
        race.positions = Make("positions").AddComponent<positions1BD>();
        race.positions.totallaps = 2;
        race.positions.player = race.player;
        race.positions.cars = new[] { race.opponent };
        if (secondCircuit)
        {
            race.birmingham = Build<CircuitIdProgressionBirminghamBangers>("circuit");
            race.birmingham.circuitid = 2;
            race.birmingham.player = race.player.gameObject;
            race.birmingham.playercar = race.player.transform;
            race.birmingham.positionsobj = race.positions.gameObject;
            Activate(race.player, race.opponent, race.positions, race.birmingham);
        }
        else
        {
            race.circuit = Build<CircuitIdProgression>("circuit");
            race.circuit.circuitid = 1;
            race.circuit.player = race.player.gameObject;
            race.circuit.playercar = race.player.transform;
            race.circuit.positionsobj = race.positions.gameObject;
            race.circuit.EndButtons.SetActive(false);
            race.lapTimes = race.circuit.lapTimer = Fill(race.circuit.gameObject.AddComponent<LapTimes>());
            race.lapTimes.modeKey = "modekey";
            race.lapTimes.pBKey = "pB";
            race.lapTimes.pBCryptoKey = "pbkey";
            // Colour slots get x 1 to 5 and numbered slots z 1 to 15, so the player's x shows the
            // slot its grade picked and the championship grid can be checked by z.
            Transform[] slots = { race.circuit.whitepos, race.circuit.yellowpos, race.circuit.bluepos, race.circuit.redpos, race.circuit.superstarpos };
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i].position = new Vector3(i + 1, 0, 0);
            }
            for (int i = 1; i <= 15; i++)
            {
                Slot(race.circuit, "pos", i).position = new Vector3(0, 0, i);
            }
            Activate(race.player, race.opponent, race.positions, race.circuit);
        }
        Run(0.25f);
        return race;
    }

    static Transform Slot(CircuitIdProgression circuit, string field, int i)
    {
        // Reads a numbered public field by name, so "pos" with i 3 reads pos3.
        return (Transform)typeof(CircuitIdProgression).GetField(field + i).GetValue(circuit);
    }

    static void Laps(LapCounter car, int laps)
    {
        for (int i = 0; i < laps; i++)
        {
            // A lap is the three sectors and the finish line, in this order.
            foreach (string gate in new[] { "Sector1", "Sector2", "Sector3", "finishline" })
            {
                Touch(car, "OnTriggerStay", gate);
            }
        }
    }

    [Fact]
    public void CareerWinPromotesTheGradeSavesItAndReloads()
    {
        // The reload after the race is checked against this level name.
        Application.LoadLevel("BelleVueDemo");
        Race race = Career(0);
        Assert.Equal("You are Starting Off White. Win The Race To Progress.", race.banner);
        Laps(race.opponent, 1);
        Laps(race.player, 2);
        // The player has two laps and the opponent one, so the win raises grade 0 to 1 and saves
        // it.
        race.circuit.EndOfRace();
        Assert.Equal("Congratulations You Are Up To Yellow.", race.banner);
        Assert.Equal(1, PlayerPrefs.GetInt("ManchesterBanger"));
        Run(0.25f);
        Assert.False(race.circuit.pause.activeSelf);
        // The pause object is already off 0.25 s after the result. The circuit still exists 7.75 s
        // after it and is destroyed by 8 s, when BelleVueDemo has reloaded.
        Run(7.5f);
        Assert.True(race.circuit != null);
        Run(0.25f);
        Assert.True(race.circuit == null);
        Assert.Equal("BelleVueDemo", Application.loadedLevelName);

        Assert.Equal("You are Now Yellow. Win The Race To Move Up.", Career(1).banner);
    }

    [Fact]
    public void GradePicksTheGridSlotTheReleaseSecondAndTheBanner()
    {
        string[] banners = { "You are Starting Off White. Win The Race To Progress.", "You are Now Yellow. Win The Race To Move Up.",
            "You are Starting Off Blue. Your Doing Great!", "You are Starting Off Red. Good Luck.", "Good Luck From Superstar, you will need it!" };
        for (int grade = 0; grade < banners.Length; grade++)
        {
            Host.Reset();
            Race race = Career(grade);
            Assert.Equal(banners[grade], race.banner);
            // Grades 0 to 4 pick the colour slot at x 1 to 5.
            Assert.Equal(grade + 1, race.player.transform.position.x);
            Rigidbody body = race.player.GetComponent<Rigidbody>();
            // Career has already run 0.25 s, so this runs until grade + 4.75 s after level load:
            // the player is still frozen then and free by grade + 5.
            Run(grade + 4.75f - Time.timeSinceLevelLoad);
            Assert.Equal(RigidbodyConstraints.FreezePosition, body.constraints);
            Run(0.25f);
            Assert.Equal(RigidbodyConstraints.None, body.constraints);
        }
    }

    [Fact]
    public void ChampionshipGradeSetsTheGridAndItsWinCompletesTheCareer()
    {
        PlayerPrefs.SetInt("complete", 2);
        Race race = Career(5);
        Assert.Equal("Championship Time!", race.banner);
        Assert.True(race.circuit.britishrace);
        // Grade 5 puts the player at x 0, off the colour slots, and car1 to car15 on pos1 to
        // pos15; britishrace is on for the first 5 s.
        Assert.Equal(0f, race.player.transform.position.x);
        for (int i = 1; i <= 15; i++)
        {
            Assert.Equal(i, Slot(race.circuit, "car", i).position.z);
        }
        Run(5f);
        Assert.False(race.circuit.britishrace);

        Laps(race.player, 2);
        race.circuit.EndOfRace();
        // The championship win raises complete from 2 to 3, resets the Manchester grade to 0, and
        // loads IntroRaceDriven within 8 s.
        Assert.Equal("Champion, Demo Complete", race.banner);
        Assert.Equal(3, PlayerPrefs.GetInt("complete"));
        Assert.Equal(0, PlayerPrefs.GetInt("ManchesterBanger"));
        Run(8f);
        Assert.Equal("IntroRaceDriven", Application.loadedLevelName);
    }

    [Fact]
    public void EndBeforeTheLastLapDoesNothingAndALossAsksToTryAgain()
    {
        Application.LoadLevel("BelleVueDemo");
        Race race = Career(2);
        Laps(race.player, 1);
        // After one of two laps EndOfRace has no effect: 9 s later nothing has reloaded, and the
        // grade banner has cleared to empty.
        race.circuit.EndOfRace();
        Run(9f);
        Assert.True(race.circuit != null);
        Assert.Equal("", race.banner);

        Host.Reset();
        Application.LoadLevel("BelleVueDemo");
        race = Career(2);
        // The opponent finishes both laps a quarter second before the player. The loss keeps grade
        // 2 and reloads the same level within 8 s.
        Laps(race.opponent, 2);
        Run(0.25f);
        Laps(race.player, 2);
        race.circuit.EndOfRace();
        Assert.Equal("Try Again.", race.banner);
        Assert.False(race.positions.first);
        Run(8f);
        Assert.True(race.circuit == null);
        Assert.Equal("BelleVueDemo", Application.loadedLevelName);
        Assert.Equal(2, PlayerPrefs.GetInt("ManchesterBanger"));
    }

    [Fact]
    public void DamageOffReportsTheResultWithoutSavingAndGradeSixLeaves()
    {
        PlayerPrefs.SetFloat("damage", 2);
        Race race = Career(3);
        // Damage pref 2 disables progression: a win is reported, but grade 3 stays saved.
        Assert.Equal("Career Progression Disabled When Damage Off.", race.banner);
        Laps(race.player, 2);
        race.circuit.EndOfRace();
        Assert.Equal("Congratulations You Won.", race.banner);
        Assert.Equal(3, PlayerPrefs.GetInt("ManchesterBanger"));

        Host.Reset();
        // Grade 6 on the first circuit loads IntroRaceDriven during the quarter second Career
        // runs.
        Career(6);
        Assert.Equal("IntroRaceDriven", Application.loadedLevelName);
    }

    [Fact]
    public void ShootoutStartsFromSuperstarAndEndsWithTheBestOrThePersonalBest()
    {
        // Mode 00002 gives the shootout: the superstar slot at x 5 and release 9.
        Race race = Career(0, "00002");
        Assert.Equal("Set The Fastest Time You Can!", race.banner);
        Assert.Equal(5f, race.player.transform.position.x);
        Assert.Equal(9f, race.player.GetComponent<releasecars>().release);
        race.lapTimes.StartTimer();
        Run(60f);
        race.lapTimes.StopTimer();
        race.circuit.EndOfRace();
        // A 60 s time is a new best, and a second EndOfRace shows the same banner.
        string best = string.Format("<size=50>01:00.00{0}</size><size=30>New Best Time Set!</size>", System.Environment.NewLine);
        Assert.Equal(best, race.banner);
        Assert.True(race.circuit.EndButtons.activeSelf);
        race.circuit.EndOfRace();
        Assert.Equal(best, race.banner);

        // There is no Host.Reset here, so the saved best stays. A 70 s time reports the personal
        // best 01:00.00, kept as "60000" under pbkey, 60 s in milliseconds.
        race = Career(0, "00002");
        race.lapTimes.StartTimer();
        Run(70f);
        race.circuit.EndOfRace();
        Assert.Equal(string.Format("<size=50>01:10.00{0}</size><size=30>Personal Best: 01:00.00</size>", System.Environment.NewLine), race.banner);
        Assert.Equal("60000", GuardedPref.GetString("pB", "pbkey"));
    }

    [Fact]
    public void SecondCircuitJudgesTheLadderEveryFrame()
    {
        Application.LoadLevel("Birmingham");
        // No EndOfRace is called on this circuit; the result appears after the player's second lap
        // while time runs.
        Race race = Career(0, "000", true);
        Assert.Equal("You're Starting Off White. Win The Race To Progress.", race.banner);
        // Until every banner started in the first five seconds has cleared, a banner can overwrite the result.
        Run(10.5f);
        Laps(race.player, 1);
        Run(0.25f);
        Assert.True(race.positions.first);
        // Level on laps, the car that completed the lap first stays ahead.
        Laps(race.opponent, 1);
        Run(0.25f);
        Assert.True(race.positions.first);
        Laps(race.player, 1);
        Run(0.25f);
        // Winning from grade 0 saves 1, and within 8 s Birmingham reloads and the circuit
        // component is destroyed.
        Assert.Equal("Congratulations You Are Up To Yellow.", race.banner);
        Assert.Equal(1, PlayerPrefs.GetInt("BirminghamBanger"));
        Run(8f);
        Assert.Equal("Birmingham", Application.loadedLevelName);
        Assert.True(race.birmingham == null);

        // A grade 5 win is British Champion and saves 6; a grade 6 win is World Champion!! and
        // stays at 6.
        var titles = new (int grade, string text, int saved)[] { (5, "British Champion", 6), (6, "World Champion!!", 6) };
        foreach (var title in titles)
        {
            Host.Reset();
            race = Career(title.grade, "000", true);
            Run(10.5f);
            Laps(race.player, 2);
            Run(0.25f);
            Assert.Equal(title.text, race.banner);
            Assert.Equal(title.saved, PlayerPrefs.GetInt("BirminghamBanger"));
            // An opponent finishing during the wait for the reload leaves the win standing.
            Laps(race.opponent, 2);
            Run(1f);
            Assert.Equal(title.text, race.banner);
        }

        Host.Reset();
        // With damage off the win is shown, but grade 2 is kept.
        PlayerPrefs.SetFloat("damage", 2);
        race = Career(2, "000", true);
        Run(10.5f);
        Laps(race.player, 2);
        Run(0.25f);
        Assert.Equal("Congratulations You Won.", race.banner);
        Assert.Equal(2, PlayerPrefs.GetInt("BirminghamBanger"));
    }

    /// <summary>On the second circuit at grade 1, the player finishes the race just after the other car.</summary>
    static Race SecondOnTheLine()
    {
        Race race = Career(1, "000", true);
        Run(10.5f);
        // Both cars finish two laps; the opponent finishes a quarter second earlier.
        Laps(race.opponent, 2);
        Run(0.25f);
        Laps(race.player, 2);
        Run(0.25f);
        return race;
    }

    [Fact]
    public void SecondCircuitConfirmsALossOnlyIfThePlayerIsStillNotFirst()
    {
        Race race = SecondOnTheLine();
        // One more player lap within half a second turns the result into promotion to Blue.
        Laps(race.player, 1);
        Run(0.5f);
        Assert.Equal("Congratulations You Are Up To Blue.", race.banner);

        Host.Reset();
        race = SecondOnTheLine();
        // The loss is not shown at once. Half a second later it is: WonRace is false and grade 1
        // stays saved.
        Assert.NotEqual("Try Again.", race.banner);
        Run(0.5f);
        Assert.Equal("Try Again.", race.banner);
        Assert.False(race.positions.WonRace());
        Assert.Equal(1, PlayerPrefs.GetInt("BirminghamBanger"));
    }

    static shit2 Round(int circuitid, bool leader = false, int distance = 0)
    {
        shit2 round = Build<shit2>("round");
        round.circuitid = circuitid;
        round.leader = leader;
        round.distance = distance;
        // The fireworks start off, so a later activeSelf shows whether the round lit them.
        round.fireworks.SetActive(false);
        Activate(round);
        Run(0.25f);
        return round;
    }

    [Fact]
    public void ChampionshipRoundShowsItsStartThenAWinLoadsTheNextRound()
    {
        shit2 round = Round(2);
        Assert.Equal("Win The Race To Get To Blue.", round.endofracetext.text);
        // Round 2 saves level 2 at its start and shows its start banner, which clears 5 s later.
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Run(5f);
        Assert.Equal("", round.endofracetext.text);
        Run(5.5f);
        // leader with distance 102 brings the round's win banner within a quarter second.
        round.leader = true;
        round.distance = 102;
        Run(0.25f);
        Assert.Equal("Congratulations You Are Now Blue.", round.endofracetext.text);
        // Eight seconds after the win, CarCollection, canvas and fakegui are hidden; a quarter
        // second later bluetoprace loads. Round 2 lights no fireworks.
        Run(7.75f);
        Assert.True(round.CarCollection.activeSelf);
        Run(0.25f);
        Assert.False(round.CarCollection.activeSelf || round.canvas.activeSelf || round.fakegui.activeSelf);
        Run(0.25f);
        Assert.Equal("bluetoprace", Application.loadedLevelName);
        Assert.False(round.fireworks.activeSelf);
    }

    [Fact]
    public void EachRoundShowsItsStartMessageAndRoundsTwoToTenSaveTheLevel()
    {
        string[] starts = { "Your Starting Off White. Win The Race To Progress.", "Win The Race To Get To Blue.",
            "Keep Going! Red If You Win This.", "Superstar Is On The Cards.", "European Title 2015 Race.",
            "British Championship Race. CHASE VIEW now Available", "UK Open Race.", "Figure Of Eight World Championship.",
            "World Championship 2015", "National Points Champions Race." };
        for (int id = 1; id <= 10; id++)
        {
            Host.Reset();
            Assert.Equal(starts[id - 1], Round(id).endofracetext.text);
            // Only rounds 2 to 10 write the level key, each with its own id; round 999 writes
            // none.
            Assert.Equal(id > 1, PlayerPrefs.HasKey("level"));
            Assert.Equal(id > 1 ? id : 0, PlayerPrefs.GetInt("level"));
        }
        Host.Reset();
        Assert.Equal("10 Lap Race So Lets Get Racing!", Round(323, true).endofracetext.text);
        Host.Reset();
        Assert.Equal("Win the race and be the first to post on Facebook", Round(999).endofracetext.text);
        Assert.False(PlayerPrefs.HasKey("level"));
    }

    [Fact]
    public void RoundEndsShowTheirResultAndLoadTheirScenes()
    {
        // Each end gives the message, the seconds that pass with no level loaded, and the scene
        // loaded a quarter second after that.
        var ends = new (int id, bool leader, string text, float wait, string scene)[] {
            (1, false, "Try Again.", 8, "whitetoprace"), (323, false, "Race Over, Waiting For Others To Finish.", 15, "MainMenuBanger"),
            (999, true, "Post on Facebook competition thread I am Awesome!", 15, "MainMenuBanger"),
            (999, false, "Thanks for your support. Keep trying!", 5, "cov") };
        foreach (var end in ends)
        {
            Host.Reset();
            shit2 round = Round(end.id, end.leader, 102);
            Assert.Equal(end.text, round.endofracetext.text);
            Run(end.wait);
            Assert.Equal("", Application.loadedLevelName);
            Run(0.25f);
            Assert.Equal(end.scene, Application.loadedLevelName);
        }
    }

    [Fact]
    public void TitleRoundWinsLightTheFireworksAndAddATitle()
    {
        var titles = new (int id, string key, string scene)[] { (5, "European", "eurotoprace"), (6, "British", "britishtoprace"),
            (7, "Uk", "fig8world"), (8, "Fig8", "goldtoprace"), (9, "World", "nationaltoprace"), (10, "National", "welldonescene") };
        foreach (var title in titles)
        {
            Host.Reset();
            // Each title key starts at 2. A winning title round lights the fireworks at once and,
            // by 8.25 s, has raised the key to 3 and loaded its next scene.
            PlayerPrefs.SetInt(title.key, 2);
            shit2 round = Round(title.id, true, 102);
            Assert.True(round.fireworks.activeSelf);
            Run(8.25f);
            Assert.Equal(3, PlayerPrefs.GetInt(title.key));
            Assert.Equal(title.scene, Application.loadedLevelName);
        }
    }
}
