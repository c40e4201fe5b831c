/*
 * Turns menu choices into scene loads: each public method opens one scene, picked by name.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    void Update()
    {
       
    }

    /// <summary>
    /// Stock car on tarmac.
    /// </summary>
    public void stockcartarmac()
    {
        Application.LoadLevel("Stockcartest2");
    }

    /// <summary>
    /// Stock car on shale.
    /// </summary>
    public void stockcarshale()
    {
        Application.LoadLevel("FoneShaleTHISONE");
    }

    /// <summary>
    /// Banger tarmac uses the scene named "mobile".
    /// </summary>
    public void BangerTarmac()
    {
        Application.LoadLevel("mobile");
    }
    public void BangerShale()
    {
        Application.LoadLevel("BangerShale");
    }
    /// <summary>
    /// Figure-eight banger track.
    /// </summary>
    public void BangerFig8()
    {
        Application.LoadLevel("8test");
    }
    public void RebelTarmac()
    {
        Application.LoadLevel("RebelTarmac");
    }
    public void UKLegend()
    {
        Application.LoadLevel("LegendTarmac");
    }
    public void RallyRWD()
    {
        Application.LoadLevel("RallyRwd");
    }
    /// <summary>
    /// Loads the "FisicaRC" scene.
    /// </summary>
    public void Gjnr()
    {
        Application.LoadLevel("FisicaRC");
    }
    public void mainmenu()
    {
        Application.LoadLevel("mainmenu");
    }
    public void restart()
    {
        // Reloads the current scene by its index, which restarts it from its initial state.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void exit()
    {
        // Closes the built player; the editor ignores this call.
        Application.Quit();
    }
}
