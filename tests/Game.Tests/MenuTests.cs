/*
 * Tests for the menu scripts: the intro's timed screens, the main menu's panel switching, and the
 * options and preferences it saves. They also cover the scene loads, links and quit, the guarded
 * online mode, pause, the camera views, extras, career resets, the loading screen and the screen
 * size. Each test builds components with the base class's Build, Activate or Started and advances
 * simulated time with Run. It then checks which GameObjects are active, what PlayerPrefs hold and
 * which level is loaded. Host.Reset is called where a test needs a second, fresh start in the same
 * test.
 */
using System;
using System.Linq;
using System.Reflection;
using AntiCheat.GuardedTypes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void IntroShowsItsScreensOverTimeAndLoadsTheMenu()
    {
        // The five screens are switched off before activation, so every later assertion shows only
        // what Intro itself switches on.
        Intro intro = Build<Intro>();
        foreach (GameObject screen in new[] { intro.Screen1, intro.Screen2, intro.carcollection, intro.touchscreents, intro.touchscreentsimage })
        {
            screen.SetActive(false);
        }
        Activate(intro);

        // Timeline the assertions pin down: by 0.5 s Screen1 is on and sound is muted. By 1 s the
        // car collection is on. By 5 s Screen1 is off, Screen2 is on and volume is back to 1. By
        // 10 s both touch prompts are on.
        Run(0.5f);
        Assert.True(intro.Screen1.activeSelf);
        Assert.False(intro.carcollection.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Run(0.5f);
        Assert.True(intro.carcollection.activeSelf);
        Assert.False(intro.Screen2.activeSelf);
        Run(4f);
        Assert.False(intro.Screen1.activeSelf);
        Assert.True(intro.Screen2.activeSelf);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(intro.touchscreents.activeSelf);
        Run(5f);
        Assert.True(intro.touchscreents.activeSelf && intro.touchscreentsimage.activeSelf);

        intro.LoadMenu();
        Assert.Equal("MainMenuBangerNEW", Application.loadedLevelName);
    }

    /// <summary>
    /// Snapshots activeSelf of every public GameObject field of MainMenuNew in reflection order, so
    /// two snapshots compare the whole layout at once. Every such field must be assigned, or the
    /// cast-then-read throws NullReferenceException.
    /// </summary>
    static bool[] Shown(MainMenuNew menu)
    {
        return typeof(MainMenuNew).GetFields().Where(f => f.FieldType == typeof(GameObject))
            .Select(f => ((GameObject)f.GetValue(menu)).activeSelf).ToArray();
    }

    [Fact]
    public void MainMenuScreensShowTheirPanelsAndMainMenuPutsStartsLayoutBack()
    {
        MainMenuNew menu = Started<MainMenuNew>();
        // Taken right after start, this snapshot is the layout that MainMenu is expected to
        // restore.
        bool[] start = Shown(menu);
        Assert.True(menu.mainmenuscreen.activeSelf && menu.exitgame.activeSelf && menu.careermode.activeSelf);
        Assert.False(menu.careerscreen.activeSelf || menu.quickrace.activeSelf || menu.optionsscreen.activeSelf);

        menu.CareerScreen11();
        Assert.True(menu.careerscreen.activeSelf && menu.career2015.activeSelf && menu.mainmenubutton.activeSelf);
        Assert.False(menu.mainmenuscreen.activeSelf || menu.exitgame.activeSelf);
        // Returning from the career screen must restore exactly the starting layout, not just hide
        // the career panels.
        menu.MainMenu();
        Assert.Equal(start, Shown(menu));

        menu.Trophyscreen();
        Assert.True(menu.trophyscreen.activeSelf && menu.trophyroominfo.activeSelf);
        Assert.False(menu.careermode.activeSelf);
        // Trophy, quick race and bonus each return through MainMenu, and the final comparison
        // checks that the layout still matches after all of them.
        menu.MainMenu();

        menu.QuickRace();
        Assert.True(menu.quickrace.activeSelf && menu.ljraceway.activeSelf && menu.wimbledonfig8.activeSelf && menu.mainmenubuttonqr.activeSelf);
        Assert.False(menu.quickracebt.activeSelf);
        menu.MainMenu();

        menu.Bonus();
        Assert.True(menu.bonusscreen.activeSelf && menu.fonetar.activeSelf && menu.crazyrace.activeSelf && menu.mainmenubuttonbo.activeSelf);
        Assert.False(menu.ljraceway.activeSelf);
        menu.MainMenu();
        Assert.Equal(start, Shown(menu));
    }

    [Fact]
    public void OptionsOffersTheChaseCameraOnlyAfterAEuropeanTitle()
    {
        MainMenuNew menu = Started<MainMenuNew>();
        menu.Options();
        Assert.True(menu.optionsscreen.activeSelf && menu.controlsbt1.activeSelf && menu.changecamerafollow.activeSelf && menu.changecameratopdown.activeSelf);
        Assert.False(menu.changecamerachase.activeSelf);

        // Host.Reset clears the first menu, so the second one runs its start again and reads the
        // European flag set just before it.
        Host.Reset();
        PlayerPrefs.SetInt("European", 1);
        menu = Started<MainMenuNew>();
        menu.Options();
        Assert.True(menu.changecamerachase.activeSelf);
    }

    [Fact]
    public void ControlsAndCameraChoicesAreSavedAndReadBack()
    {
        MainMenuNew menu = Started<MainMenuNew>();
        Assert.Equal(0f, menu.controls);
        // Each press is paired with the key and value it must write: mobile saves controls 2,
        // tablet 1, follow cam camera 2, chase 3, top-down 1.
        var presses = new (Action press, string key, float saved)[] {
            (menu.mobile, "controls", 2f), (menu.tablet, "controls", 1f),
            (menu.FollowCam1, "camera", 2f), (menu.ChaseView1, "camera", 3f), (menu.TopDown1, "camera", 1f) };
        foreach (var p in presses)
        {
            p.press();
            Assert.Equal(p.saved, PlayerPrefs.GetFloat(p.key));
        }
        // These values are changed behind the menu's back, so after 0.25 s the fields show the
        // menu re-reads the prefs while running, not only at start.
        PlayerPrefs.SetFloat("controls", 2f);
        PlayerPrefs.SetFloat("camera", 3f);
        Run(0.25f);
        Assert.Equal(2f, menu.controls);
        Assert.Equal(3f, menu.cameranumber);
    }

    [Fact]
    public void MainMenuButtonsLoadTheirScenesOpenLinksAndQuit()
    {
        // A fresh menu is built for each button, because loading a scene destroys the menu;
        // Unity's overloaded == then reports it as null.
        var buttons = new (Action<MainMenuNew> press, string scene)[] {
            (m => m.ljraceway1(), "dirtoval2"), (m => m.fonetarmac1(), "VenrayFone"), (m => m.career2015a(), "whitetoprace") };
        foreach (var b in buttons)
        {
            MainMenuNew menu = Started<MainMenuNew>();
            b.press(menu);
            Assert.Equal(b.scene, Application.loadedLevelName);
            Assert.True(menu == null);
        }
        // Opening a link and quitting do not load a scene, so one menu serves both presses.
        MainMenuNew links = Started<MainMenuNew>();
        links.ukdirt1();
        Assert.Equal("http://www.ukdirt.co.uk/", Application.lastURL);
        links.exitgame1();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CarClassMenuLoadsRestartsAndExits()
    {
        // Each button press loads a level, and the load destroys the menu, so it is rebuilt and
        // activated before every press.
        MainMenu menu = Build<MainMenu>();
        Activate(menu);
        menu.stockcartarmac();
        Assert.Equal("Stockcartest2", Application.loadedLevelName);
        menu = Build<MainMenu>();
        Activate(menu);
        menu.BangerFig8();
        Assert.Equal("8test", Application.loadedLevelName);
        menu = Build<MainMenu>();
        Activate(menu);
        // Restart reloads the level that is current, here the one loaded by BangerFig8 just
        // before.
        menu.restart();
        Assert.Equal("8test", Application.loadedLevelName);
        Assert.True(menu == null);
        // Unity's == treats the destroyed object as null, but the C# reference remains, so exit
        // can still be invoked and its quit request checked.
        menu.exit();
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// modeKey is set before Activate so the menu's startup uses it. The 0.25 s run lets startup
    /// fill the completed-careers label.
    /// </summary>
    static MainMenuRD OnlineModeMenu()
    {
        MainMenuRD menu = Build<MainMenuRD>();
        menu.modeKey = "modekey";
        Activate(menu);
        Run(0.25f);
        return menu;
    }

    [Fact]
    public void OnlineModeMenuShowsCompletedCareersAndStoresEachGuardedMode()
    {
        // A stored completion count of 3 must appear as the text "3".
        PlayerPrefs.SetInt("complete", 3);
        Assert.Equal("3", OnlineModeMenu().comt.text);

        // Each button stores its mode as a guarded string under OnlineMode and loads its scene.
        // Reading back with another key must give the default, which shows the stored value is
        // bound to modekey.
        var modes = new (Action<MainMenuRD> press, string mode, string scene)[] {
            (m => m.racedrivenew(), "0001", "racedrivenew"), (m => m.bangerdemo(), "000", "BelleVueDemo"),
            (m => m.bangerhidden(), "000", "BelleVueDemoNC"), (m => m.bangertarmac(), "000", "TarmacDemo"),
            (m => m.bangersDemoShootout(), "00002", "BelleVueDemo") };
        foreach (var m in modes)
        {
            m.press(OnlineModeMenu());
            Assert.Equal(m.mode, GuardedPref.GetString("OnlineMode", "modekey", "none"));
            Assert.Equal("none", GuardedPref.GetString("OnlineMode", "otherkey", "none"));
            Assert.Equal(m.scene, Application.loadedLevelName);
        }
    }

    [Fact]
    public void LeaderboardsOpenOnlyWhenSignedInAndTheOtherButtonsWork()
    {
        MainMenuRD menu = OnlineModeMenu();
        // Without a sign-in, Leaderboards must not open any board.
        menu.Leaderboards();
        Assert.Null(PlayGamesPlatform.Instance.shownLeaderboard);

        SignIn();
        menu.Leaderboards();
        Assert.Equal("", PlayGamesPlatform.Instance.shownLeaderboard);

        menu.facebook();
        Assert.StartsWith("https://www.facebook.com/", Application.lastURL);
        menu.rateit();
        Assert.DoesNotContain("facebook", Application.lastURL);
        menu.exit();
        Assert.True(Application.quitRequested);
        // Loading OnlineMenu first gives restart a known current level; the index assertion shows
        // the same level was reloaded.
        Application.LoadLevel("OnlineMenu");
        OnlineModeMenu().restart();
        Assert.Equal("OnlineMenu", Application.loadedLevelName);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void PauseTogglesTimeSoundAndButtonsAndLeavingResumes()
    {
        // Pause toggles: the first call freezes time, mutes audio and shows three buttons, and the
        // second call undoes all three.
        PauseMenu pause = Build<PauseMenu>();
        Activate(pause);
        pause.Pause();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(pause.continuegui.activeSelf && pause.MainMenu.activeSelf && pause.restart.activeSelf);
        pause.Pause();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(pause.continuegui.activeSelf || pause.MainMenu.activeSelf || pause.restart.activeSelf);

        // Leaving while paused must still put time scale and volume back to 1; otherwise the next
        // scene would start frozen and silent.
        pause.Pause();
        pause.Restart();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(pause == null);

        pause = Build<PauseMenu>();
        Activate(pause);
        pause.Pause();
        pause.MainMenubt();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("IntroRaceDriven", Application.loadedLevelName);
    }

    /// <summary>
    /// Single throws unless exactly one of the four cameras is enabled, so every call also checks
    /// that the views are exclusive.
    /// </summary>
    static Camera Showing(swapCamerasBD c)
    {
        return new[] { c.Camera1, c.Camera2, c.Camera3, c.Camera4 }.Single(camera => camera.enabled);
    }

    [Fact]
    public void CameraViewsStepFromTheSavedOneAndSkipTheLockedViews()
    {
        // With camera 2 saved, start must show Camera2 with the driver model on and cap the frame
        // rate at 30.
        PlayerPrefs.SetFloat("camera", 2f);
        swapCamerasBD cameras = Started<swapCamerasBD>();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Same(cameras.Camera2, Showing(cameras));
        Assert.True(cameras.driver.activeSelf);

        // Without the European flag, one press plus 0.25 s still shows Camera2. Two more presses
        // plus 0.5 s land on Camera1, hide the driver and save 1.
        cameras.Camera();
        Run(0.25f);
        Assert.Same(cameras.Camera2, Showing(cameras));
        cameras.Camera();
        cameras.Camera();
        Run(0.5f);
        Assert.Same(cameras.Camera1, Showing(cameras));
        Assert.False(cameras.driver.activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("camera"));
    }

    [Fact]
    public void EuropeanTitleUnlocksViewsThreeAndFour()
    {
        // With the European flag set, stepping from saved view 2 reaches 3, saving it, and then 4.
        PlayerPrefs.SetInt("European", 1);
        PlayerPrefs.SetFloat("camera", 2f);
        swapCamerasBD cameras = Started<swapCamerasBD>();
        cameras.Camera();
        Run(0.25f);
        Assert.Same(cameras.Camera3, Showing(cameras));
        Assert.Equal(3f, PlayerPrefs.GetFloat("camera"));
        cameras.Camera();
        Run(0.25f);
        Assert.Same(cameras.Camera4, Showing(cameras));
    }

    [Fact]
    public void ExtrasToggleBetweenOneAndTwoAndPickTheModernParts()
    {
        // Each addon press flips extras between 1 and 2 and swaps which of the two images is on.
        turnonoffextras extras = Started<turnonoffextras>();
        foreach (float expected in new[] { 1f, 2f, 1f })
        {
            extras.addon();
            Assert.Equal(expected, PlayerPrefs.GetFloat("extras"));
            Assert.Equal(expected == 1f, extras.imageon.activeSelf);
            Assert.Equal(expected == 2f, extras.imageoff.activeSelf);
        }

        // OrigOrModern shows the modern parts only when the saved extras value is 1.
        foreach (float saved in new[] { 2f, 1f })
        {
            PlayerPrefs.SetFloat("extras", saved);
            Assert.Equal(saved == 1f, Started<OrigOrModern>().Modern.activeSelf);
        }
    }

    [Fact]
    public void CareerResetsPutTheLevelBackToOne()
    {
        // ResetCareer needs its Reset call, while ResetCareerCompletion resets the level during
        // startup alone.
        PlayerPrefs.SetInt("level", 7);
        Started<ResetCareer>().Reset();
        Assert.Equal(1, PlayerPrefs.GetInt("level"));

        PlayerPrefs.SetInt("level", 7);
        Started<ResetCareerCompletion>();
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void LoadingScreenLoadsTheRaceAfterTwentySeconds()
    {
        // The load must not happen by 20 s but must have happened by 20.25 s.
        Activate(Build<LoadLevel>());
        Run(20f);
        Assert.Equal("", Application.loadedLevelName);
        Run(0.25f);
        Assert.Equal("racedrivenew", Application.loadedLevelName);
    }

    [Fact]
    public void ScreenIsSetTo400By240FullScreen()
    {
        Started<ScreenResoultion>();
        Assert.Equal((400, 240, true), (Screen.width, Screen.height, Screen.fullScreen));
    }
}
