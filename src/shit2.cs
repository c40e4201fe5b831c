/*
 * Runs the race intro and finish sequence for one circuit, chosen by circuitid. Update polls the
 * public circuitid, distance and leader fields, none of which this class assigns. With distance at
 * or below 0 and showonce still true, it starts the matching racestart coroutine, which shows a
 * five-second message and, for circuits 2 to 10, stores the circuit number as the player's level.
 * When distance equals 102, it starts the winner or loser coroutine chosen by leader and then
 * disables itself. Each finish coroutine shows a message, hides the race objects and loads the
 * next scene. Winners of circuits 5 to 10 also add one to a title count under the same PlayerPrefs
 * keys that swapCamerasBD reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class shit2 : MonoBehaviour
{
    /// <summary>
    /// Progress level. Start overwrites it from the level key, so the 1 here lasts only until then.
    /// racestart2 to racestart10 set it to their own circuit number and store it.
    /// </summary>
    public int levelB = 1;

    public Text endofracetext;
    public GUIText adverttimeleft;

    /// <summary>
    /// PlayerPrefs keys. Each of the six title keys holds a win count for one championship, and
    /// levelKey holds levelB. The European key is also read by swapCamerasBD to unlock camera
    /// views.
    /// </summary>
    private string EuropeanKey = "European";
    private string BritishKey = "British";
    private string UkKey = "Uk";
    private string Fig8Key = "Fig8";
    private string WorldKey = "World";
    private string NationalKey = "National";
    private string levelKey = "level";
    
    /// <summary>
    /// Selects which coroutines Update starts. Values 1 to 10 are the progression circuits. 323 and
    /// 999 are two extra modes that finish by loading MainMenuBanger, or cov after a 999 loss.
    /// </summary>
    public int circuitid;
    public float adverttime;

    /// <summary>
    /// Gates the start messages. Every racestart coroutine clears it after its five-second message,
    /// and from then on no start check in Update can pass.
    /// </summary>
    public bool showonce = true;


    public GameObject CarCollection;
    public GameObject playercar;
    public GameObject positions;
    public GameObject canvas;
    public GameObject fireworks;
    public GameObject fakegui;
    public GameObject advert;
    /// <summary>
    /// Read only by Update. At 0 or below the race is in its start phase, and at exactly 102 the
    /// race is over. Values in between match no branch.
    /// </summary>
    public int distance;
    /// <summary>
    /// At distance 102 this picks the winner coroutine over the loser one. The circuit 1 to 10 and
    /// 999 start messages also require it to be false.
    /// </summary>
    public bool leader;
    /// <summary>
    /// Extra delay in seconds between hiding the race objects and loading the next scene.
    /// </summary>
    public float random;

    /// <summary>
    /// Each A field holds a title count, loaded in Start and raised by one when that title is won.
    /// The private B fields stay 0 in this class, so the stored sum B + A equals A.
    /// </summary>
    public int EuropeanA;
    private int EuropeanB = 0;
    public int BritishA;
    private int BritishB = 0;
    public int UkA;
    private int UkB = 0;
    public int Fig8A;
    private int Fig8B = 0;
    public int WorldA;
    private int WorldB = 0;
    public int NationalA;
    private int NationalB = 0;

    // Use this for initialization
    void Start()
    {
        
        
        // Keys that are missing read as 0, so a first run starts at level 0 with no titles.
        levelB = PlayerPrefs.GetInt(levelKey, 0);
        EuropeanA = PlayerPrefs.GetInt(EuropeanKey, 0);
        BritishA = PlayerPrefs.GetInt(BritishKey, 0);
        UkA = PlayerPrefs.GetInt(UkKey, 0);
        Fig8A = PlayerPrefs.GetInt(Fig8Key, 0);
        WorldA = PlayerPrefs.GetInt(WorldKey, 0);
        NationalA = PlayerPrefs.GetInt(NationalKey, 0);

        // The int overload of Random.Range returns the bound when both bounds are equal, so random
        // is 0 and the waits on it add no time.
        random = Random.Range(0, 0);
    }

    /// <summary>
    /// Start message for circuit 999. Unlike racestart2 to racestart10, it writes nothing to
    /// PlayerPrefs.
    /// </summary>
    IEnumerator racestartTWC()
    {
        endofracetext.text = "Win the race and be the first to post on Facebook";

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }

    /// <summary>
    /// Start message for circuit 323. Update starts it without checking leader.
    /// </summary>
    IEnumerator racestart323()
    {
        endofracetext.text = "10 Lap Race So Lets Get Racing!";

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }

    //Loading in scenes from cup to prerace
    IEnumerator racestart1()
    {
        // Circuit 1 stores no level, so the level key keeps its previous value, which is 0 on a
        // first run.
        endofracetext.text = "Your Starting Off White. Win The Race To Progress.";

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart2()
    {
        endofracetext.text = "Win The Race To Get To Blue.";

        // The stored level equals the circuit number. Save writes it to disk before the race is
        // run.
        levelB = 2;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart3()
    {
        endofracetext.text = "Keep Going! Red If You Win This.";

        levelB = 3;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart4()
    {
        endofracetext.text = "Superstar Is On The Cards.";

        levelB = 4;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart5()
    {
        endofracetext.text = "European Title 2015 Race.";

        levelB = 5;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart6()
    {
        endofracetext.text = "British Championship Race. CHASE VIEW now Available";

        levelB = 6;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart7()
    {
        endofracetext.text = "UK Open Race.";

        levelB = 7;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart8()
    {
        endofracetext.text = "Figure Of Eight World Championship.";

        levelB = 8;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart9()
    {
        endofracetext.text = "World Championship 2015";

        levelB = 9;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();

        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }
    IEnumerator racestart10()
    {
        endofracetext.text = "National Points Champions Race.";


        // Circuit 10 is the highest level stored here. winnertrack10 sets levelB back to 0 on a
        // win.
        levelB = 10;
        PlayerPrefs.SetInt(levelKey, levelB);
        PlayerPrefs.Save();


        yield return new WaitForSeconds(5f);

        endofracetext.text = "";
        showonce = false;
    }



    // These make scenes from post to cup
    IEnumerator winnertrack1()
    {
        // All finish coroutines follow the same order: message, wait, hide the race objects, wait
        // random seconds, then load a scene. Winning circuit n loads the pre-race scene that
        // losing circuit n + 1 reloads. For example, winnertrack1 and loosertrack2 both load
        // yellowtoprace.
        endofracetext.text = "Congratulations Your Up To Yellow.";

        yield return new WaitForSeconds(8f);

        // CarCollection, canvas and fakegui must be assigned in the Inspector. Otherwise SetActive
        // throws a NullReferenceException here and the next scene is never loaded.
        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        
        
        Application.LoadLevel("yellowtoprace");
    }

    IEnumerator loosertrack1()
    {
        // Losing circuit 1 reloads whitetoprace, the scene for the lowest tier.
        endofracetext.text = "Try Again.";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        Application.LoadLevel("whitetoprace");
    }
    IEnumerator winnertrack2()
    {
        endofracetext.text = "Congratulations You Are Now Blue.";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        
        Application.LoadLevel("bluetoprace");
    }
    IEnumerator loosertrack2()
    {
        endofracetext.text = "Unlucky Try Again.";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        
        Application.LoadLevel("yellowtoprace");
    }
    IEnumerator winnertrack3()
    {
        // Leads to redtoprace, which loosertrack4 also reloads.
        endofracetext.text = "Well Done, Your Flying, On To Red Now.";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);
        yield return new WaitForSeconds(random);

        
        Application.LoadLevel("redtoprace");
    }
    IEnumerator loosertrack3()
    {

        endofracetext.text = "Better luck this time!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        
        Application.LoadLevel("bluetoprace");
    }
    IEnumerator winnertrack4()
    {
        endofracetext.text = "You've Just Become A Superstar!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        
        Application.LoadLevel("superstartoprace");
    }
    IEnumerator loosertrack4()
    {
        endofracetext.text = "Youv'e had your practice now nail it!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        Application.LoadLevel("redtoprace");
    }
    IEnumerator winnertrack5()
    {
        endofracetext.text = "You Are The European Champion!";
        // Circuits 5 to 10 are title races. Their winner paths also turn on fireworks during the
        // eight-second message, so fireworks must be assigned for those circuits.
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        // The count is raised after the waits and just before the load. For example, a stored
        // European count of 2 read in Start becomes 3 here.
        EuropeanA++;
        // Save runs before LoadLevel, so the new count is already on disk when swapCamerasBD reads
        // the European key in its Start in a later scene.
        PlayerPrefs.SetInt(EuropeanKey, EuropeanB + EuropeanA);
        PlayerPrefs.Save();
        Application.LoadLevel("eurotoprace");
    }
    IEnumerator loosertrack5()
    {
        endofracetext.text = "Try Again!!!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        // This method sets no value itself. Save only flushes earlier PlayerPrefs changes that are
        // still pending, such as the level stored by the race start.
        PlayerPrefs.Save();
        Application.LoadLevel("superstartoprace");
    }
    IEnumerator winnertrack6()
    {
        endofracetext.text = "You Are Crowned British Champion!";
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);
        yield return new WaitForSeconds(random);

        // Same pattern as the European title: the count read in Start plus one is stored under the
        // British key.
        BritishA++;
        PlayerPrefs.SetInt(BritishKey, BritishB + BritishA);
        PlayerPrefs.Save();
        Application.LoadLevel("britishtoprace");
    }
    IEnumerator loosertrack6()
    {
        endofracetext.text = "Keep Trying!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        PlayerPrefs.Save();
        Application.LoadLevel("eurotoprace");
    }
    IEnumerator winnertrack7()
    {
        endofracetext.text = "You Are The UK Open Champion.";
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        // Stored under the Uk key. The win then leads to fig8world, the same scene loosertrack8
        // reloads.
        UkA++;
        PlayerPrefs.SetInt(UkKey, UkB + UkA);
        PlayerPrefs.Save();
        Application.LoadLevel("fig8world");
    }
    IEnumerator loosertrack7()
    {
        endofracetext.text = "If only you could try again in real life.";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        PlayerPrefs.Save();
        Application.LoadLevel("britishtoprace");
    }
    IEnumerator winnertrack8()
    {
        endofracetext.text = "Figure Of 8 World Champion!";
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        // The figure-of-eight title count goes under Fig8Key. The next scene is goldtoprace, which
        // loosertrack9 also reloads.
        Fig8A++;
        PlayerPrefs.SetInt(Fig8Key, Fig8B + Fig8A);
        PlayerPrefs.Save();
        Application.LoadLevel("goldtoprace");
    }
    IEnumerator loosertrack8()
    {
        endofracetext.text = "Think this time its yours!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        PlayerPrefs.Save();
        Application.LoadLevel("fig8world");
    }
    IEnumerator winnertrack9()
    {
        endofracetext.text = "World Champion 2015!!!!";
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        // The world title count goes under WorldKey before the move to nationaltoprace.
        WorldA++;
        PlayerPrefs.SetInt(WorldKey, WorldB + WorldA);
        PlayerPrefs.Save();
        Application.LoadLevel("nationaltoprace");
    }
    IEnumerator loosertrack9()
    {
        endofracetext.text = "I bet Morgan wish he had this option!";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        PlayerPrefs.Save();
        Application.LoadLevel("goldtoprace");
    }
    IEnumerator winnertrack10()
    {
        endofracetext.text = "National Points Champion";
        fireworks.SetActive(true);
        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        // This sets only the field. The level key in PlayerPrefs is not written in this method, so
        // it keeps the 10 stored by racestart10.
        levelB = 0;
        NationalA++;
        PlayerPrefs.SetInt(NationalKey, NationalB + NationalA);
        PlayerPrefs.Save();
        // After the national title, the sequence leaves the progression scenes and loads
        // welldonescene.
        Application.LoadLevel("welldonescene");
    }
    IEnumerator loosertrack10()
    {
        endofracetext.text = "Unlucky, change of tactics?";

        yield return new WaitForSeconds(8f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);
        PlayerPrefs.Save();
        Application.LoadLevel("nationaltoprace");
    }


    //Makes scenes from dev cars
    IEnumerator winnertrack323()
    {
        // Circuit 323 ends the same way for every player. At distance 102, Update starts only this
        // coroutine for 323, whatever leader is, and after 15 seconds it returns to
        // MainMenuBanger.
        endofracetext.text = "Race Over, Waiting For Others To Finish.";

        yield return new WaitForSeconds(15f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);


        Application.LoadLevel("MainMenuBanger");
    }
    IEnumerator loosertrack323()
    {
        // Uses the same message, 15-second wait and destination as winnertrack323.
        endofracetext.text = "Race Over, Waiting For Others To Finish.";

        yield return new WaitForSeconds(15f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);

        
        Application.LoadLevel("MainMenuBanger");
    }
    IEnumerator winnertrackTWC()
    {
        // For circuit 999 the winner waits 15 seconds before leaving, and the loser waits 5.
        endofracetext.text = "Post on Facebook competition thread I am Awesome!";

        yield return new WaitForSeconds(15f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);


        Application.LoadLevel("MainMenuBanger");
    }
    IEnumerator loosertrackTWC()
    {
        endofracetext.text = "Thanks for your support. Keep trying!";

        yield return new WaitForSeconds(5f);

        CarCollection.SetActive(false);
        canvas.SetActive(false);
        fakegui.SetActive(false);

        yield return new WaitForSeconds(random);


        // A 999 loss goes to cov instead of the main menu.
        Application.LoadLevel("cov");
    }

    // Update is called once per frame
    void Update()
    {

        //racestart
        if (circuitid == 1 && leader == false && showonce == true && distance <= 0)
        {
            // Every condition is checked every frame. The distance <= 0 start checks and the
            // distance == 102 finish checks can never both hold in one frame.
            StartCoroutine(racestart1());
        }

        if (circuitid == 2 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart2());
        }

        if (circuitid == 3 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart3());
        }
        if (circuitid == 4 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart4());
        }
        if (circuitid == 5 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart5());
        }
        if (circuitid == 6 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart6());
        }
        if (circuitid == 7 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart7());
        }
        if (circuitid == 8 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart8());
        }
        if (circuitid == 9 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart9());
        }
        if (circuitid == 10 && leader == false && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart10());
        }
         // Unlike the circuit 1 to 10 and 999 starts, this check does not require leader to be
         // false.
         if (circuitid == 323 && showonce == true && distance <= 0)
        {
            StartCoroutine(racestart323());
        }
         // There is no leader split for 323 at the finish, so winnertrack323 runs for all players.
         if (circuitid == 323 && distance == 102)
         {
             StartCoroutine(winnertrack323());
         }
         if (circuitid == 999 && leader == false && showonce == true && distance <= 0)
         {
             StartCoroutine(racestartTWC());
         }
         
        //winners
        if (circuitid == 999 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrackTWC());
        }
        if (circuitid == 999 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrackTWC());
        }








        //winners
        if (circuitid == 1 && leader == true && distance == 102)
        {
            // For each circuit exactly one of the pair runs at distance 102, chosen by leader.
            StartCoroutine(winnertrack1());
        }
        if(circuitid == 1 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack1());
        }

        if(circuitid == 2 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack2());
        }
        if(circuitid == 2 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack2());
        }

        if(circuitid == 3 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack3());
        }
        if(circuitid == 3 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack3());
        }
        if(circuitid == 4 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack4());
        }
        if(circuitid == 4 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack4());
        }
        if(circuitid == 5 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack5());
        }
        if(circuitid == 5 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack5());
        }
        if(circuitid == 6 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack6());
        }
        if(circuitid == 6 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack6());
        }
        if(circuitid == 7 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack7());
        }
        if(circuitid == 7 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack7());
        }
        if(circuitid == 8 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack8());
        }
        if(circuitid == 8 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack8());
        }
        if(circuitid == 9 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack9());
        }
        if(circuitid == 9 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack9());
        }
        if(circuitid == 10 && leader == true && distance == 102)
        {
            StartCoroutine(winnertrack10());
        }
        if(circuitid == 10 && leader == false && distance == 102)
        {
            StartCoroutine(loosertrack10());
        }
        // The result is started once: Update stops here, and the coroutine goes on to load the next
        // scene.
        if (distance == 102)
        {
            enabled = false;
        }

    }
}
