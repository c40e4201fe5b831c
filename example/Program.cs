// Plays the engine's part for one career race: it builds each scene's objects as the scene would,
// sets their inspector fields, runs frames through the engine stand-in, and delivers the trigger
// messages and button presses that the physics and the player would. The game's classes do the rest.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const string ModeKey = "demo-mode-key";
    static readonly string[] Gates = { "Sector1", "Sector2", "Sector3", "finishline" };

    /// <summary>
    /// Holds the objects Main reads after each frame; each BuildRace call fills a new one, and Main
    /// replaces it after the reload.
    /// </summary>
    class Race
    {
        public CircuitIdProgression circuit;
        public Text banner;
        public Text countdown;
        public LapCounter player;
        public LapCounter opponent;
        public Collider[] gates;
    }

    /// <summary>
    /// The object starts inactive because RunFrame only calls Start and Update on active objects.
    /// Its behaviours stay idle until their fields are set and the object is activated.
    /// </summary>
    static GameObject Make(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static Text NewText(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    static LapCounter Car(string name)
    {
        // The Rigidbody is there because releasecars and Main both read its constraints.
        GameObject car = Make(name);
        car.AddComponent<Rigidbody>();
        LapCounter lapCounter = car.AddComponent<LapCounter>();
        lapCounter.lapText = NewText(name + " laps");
        return lapCounter;
    }

    /// <summary>The race scene's objects, as the scene holds them, activated once their fields are set.</summary>
    static Race BuildRace()
    {
        Race race = new Race();
        race.player = Car("Player");
        // Only the player's car gets releasecars, so only it is held on the grid.
        race.player.gameObject.AddComponent<releasecars>();
        race.opponent = Car("Opponent");

        GameObject positions = Make("Positions");
        positions1BD order = positions.AddComponent<positions1BD>();
        // Two laps, to match the two laps that Drive delivers and the lap check in Main.
        order.totallaps = 2;
        order.player = race.player;
        // The player is kept out of cars, because positions1BD compares the player against each
        // entry.
        order.cars = new[] { race.opponent };

        GameObject start = Make("StartProcedure");
        startprocedure countdown = start.AddComponent<startprocedure>();
        countdown.timescreen = race.countdown = NewText("Countdown");
        countdown.bleep = new GameObject("Bleep");

        GameObject circuitObject = Make("Circuit");
        LapTimes lapTimes = circuitObject.AddComponent<LapTimes>();
        lapTimes.modeKey = ModeKey;
        lapTimes.currentLap = NewText("Current lap");
        lapTimes.lastLap = NewText("Last lap");
        lapTimes.bestLap = NewText("Best lap");
        CircuitIdProgression circuit = race.circuit = circuitObject.AddComponent<CircuitIdProgression>();
        circuit.circuitid = 1;
        circuit.endofracetext = race.banner = NewText("Banner");
        circuit.player = race.player.gameObject;
        circuit.playercar = race.player.transform;
        circuit.positionsobj = positions;
        circuit.pause = new GameObject("Pause");
        circuit.whitepos = new GameObject("White").transform;
        circuit.yellowpos = new GameObject("Yellow").transform;
        circuit.bluepos = new GameObject("Blue").transform;
        circuit.redpos = new GameObject("Red").transform;
        circuit.superstarpos = new GameObject("Superstar").transform;
        circuit.lapTimer = lapTimes;
        circuit.EndButtons = new GameObject("End buttons");

        // Each gate is tagged with its own name, and the array keeps the order of Gates, so
        // Drive's index picks the matching tag.
        race.gates = Array.ConvertAll(Gates, tag => {
            GameObject gate = new GameObject(tag);
            gate.tag = tag;
            return gate.AddComponent<Collider>();
        });
        // Activation comes last, so no Start runs before every field above is assigned.
        foreach (GameObject go in new[] { race.player.gameObject, race.opponent.gameObject, positions, start, circuitObject })
        {
            go.SetActive(true);
        }
        return race;
    }

    /// <summary>From its first frame on, the car reaches the next gate every 4 s, for two laps.</summary>
    static void Drive(LapCounter car, int frame, int firstFrame, Race race)
    {
        // With 0.1 s frames, 40 frames are 4 s. For the player (first frame 100), frame 140 gives
        // since 40 and gate 1, Sector2. Frame 380 gives since 280, which is 280 / 40 = 7, the
        // eighth and last gate, finishline of lap 2. After that, since / 40 reaches 8 and nothing
        // more is sent.
        int since = frame - firstFrame;
        if (since >= 0 && since % 40 == 0 && since / 40 < 2 * Gates.Length)
        {
            // The message is sent before this iteration's RunFrame, so the lap it may count is
            // visible to the Update calls of that frame.
            car.gameObject.SendMessage("OnTriggerStay", race.gates[since / 40 % Gates.Length]);
        }
    }

    static void Main()
    {
        // The online-mode menu: the player presses the demo button.
        GameObject menuObject = Make("Menu");
        MainMenuRD menu = menuObject.AddComponent<MainMenuRD>();
        menu.modeKey = ModeKey;
        menu.comt = NewText("Complete");
        menuObject.SetActive(true);
        // One frame runs the menu's Start and Update before its text is read.
        Host.RunFrame(0.1f);
        Console.WriteLine("Online-mode menu, careers completed: " + menu.comt.text);
        menu.bangerdemo();
        Console.WriteLine("The menu asks for " + Application.loadedLevelName);

        Race race = BuildRace();
        // These hold the last printed values, so a line is printed only on a change; null makes
        // the first frame print even an empty text.
        string banner = null, countdown = null, laps = null;
        bool released = false, ended = false;
        int endFrame = 0;
        // The loop leaves only through the null check on race.circuit below.
        for (int frame = 1; ; frame++)
        {
            Drive(race.player, frame, 100, race);
            Drive(race.opponent, frame, 260, race);
            // ended makes EndOfRace run once; later iterations still see lap >= 2.
            if (race.player.lap >= 2 && !ended)
            {
                // The scene's finish calls EndOfRace at the player's last finish line.
                race.circuit.EndOfRace();
                ended = true;
                // endFrame stays 0 until the race ends, and frame starts at 1, so the grade is
                // printed only once, after the ending frame's RunFrame.
                endFrame = frame;
            }
            Host.RunFrame(0.1f);
            if (race.circuit == null)
            {
                // frame / 10 is used here rather than Time.timeSinceLevelLoad, because
                // Application.LoadLevel sets that back to 0.
                Console.WriteLine("{0:F1} s: the game loads {1}", frame / 10f, Application.loadedLevelName);
                break;
            }
            // RunFrame advances this by seconds times Time.timeScale, so it falls behind frame /
            // 10 whenever the time scale is below 1.
            string at = string.Format("{0:F1} s: ", Time.timeSinceLevelLoad);
            if (race.banner.text != banner)
            {
                Console.WriteLine(at + "banner \"" + (banner = race.banner.text) + "\"");
            }
            if (race.countdown.text != countdown)
            {
                Console.WriteLine(at + "countdown \"" + (countdown = race.countdown.text) + "\"");
            }
            // This is checked only after RunFrame. By then, releasecars's first Update has frozen
            // the car if its release time is still ahead; otherwise the Rigidbody's default of
            // None is reported straight away.
            if (!released && race.player.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.None)
            {
                Console.WriteLine(at + "the player's car is released");
                released = true;
            }
            if (race.player.lapText.text != laps)
            {
                Console.WriteLine(at + "player " + (laps = race.player.lapText.text));
            }
            if (frame == endFrame)
            {
                // GetInt gives 0 for a key that was never saved or was saved as another type.
                Console.WriteLine(at + "saved grade " + PlayerPrefs.GetInt("ManchesterBanger"));
            }
        }

        // The engine has no scenes here: the example builds the reloaded race again.
        race = BuildRace();
        // One frame lets the new objects run Start before the banner is read.
        Host.RunFrame(0.1f);
        Console.WriteLine("Reloaded race, banner \"" + race.banner.text + "\"");
    }
}
