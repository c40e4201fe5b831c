/*
 * Chooses which of four cameras renders, from a view number kept in PlayerPrefs under camera.
 * Camera() adds one to the number. Update enables the matching camera, disables the other three,
 * shows driver for views 2 to 4, stores the number, and wraps 5 back to 1. Views 3 and 4 apply
 * only once the European title count is above 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class swapCamerasBD : MonoBehaviour
{
    public float Cameranumber = 1.0f;

    public float mobtab;
    public Camera Camera1;
    public Camera Camera2;
    public Camera Camera3;
    public Camera Camera4;

    public GameObject driver;
    


    /// <summary>
    /// Loaded from PlayerPrefs in Start; views 3 and 4 unlock once it is above 0.
    /// </summary>
    public int EuropeanA;
    private string EuropeanKey = "European";
    public bool completed;
	
	// Use this for initialization
	void Start () {
        // Caps the frame rate at 30 for the whole application.
        Application.targetFrameRate = 30;
        EuropeanA = PlayerPrefs.GetInt(EuropeanKey, 0);
        Cameranumber = PlayerPrefs.GetFloat("camera", Cameranumber);
	}
	
	// Update is called once per frame
	void Update () {

        if (EuropeanA > 0)
        {
            completed = true;
        }

        if (Cameranumber == 1)
        {
            // The current view is written every frame while it is active, so Start restores the
            // last view shown.
            PlayerPrefs.SetFloat("camera",Cameranumber);
            driver.SetActive(false);
            Camera1.enabled = true;
            Camera2.enabled = false;
            Camera3.enabled = false;
            Camera4.enabled = false;
        }
        if (Cameranumber == 2)
        {
            PlayerPrefs.SetFloat("camera", Cameranumber);
            driver.SetActive(true);
            Camera2.enabled = true;
            Camera1.enabled = false;
            Camera3.enabled = false;
            Camera4.enabled = false;
        }
        if (Cameranumber == 3 && completed == true)
        {
            PlayerPrefs.SetFloat("camera", Cameranumber);
            driver.SetActive(true);
            Camera3.enabled = true;
            Camera2.enabled = false;
            Camera1.enabled = false;
            Camera4.enabled = false;
        }
        if (Cameranumber == 4 && completed == true)
        {
            PlayerPrefs.SetFloat("camera", Cameranumber);
            driver.SetActive(true);
            Camera4.enabled = true;
            Camera3.enabled = false;
            Camera2.enabled = false;
            Camera1.enabled = false;
        }
        if (Cameranumber == 5)
        {
            Cameranumber = 1;
        }
	}
    /// <summary>
    /// Starting from 2 with completed false, views 3 and 4 match no branch, so Camera2 stays on.
    /// The third call gives 5, which Update turns back into 1.
    /// </summary>
    public void Camera()
    {
        Cameranumber = Cameranumber + 1.0f;
    }
}
