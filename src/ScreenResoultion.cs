using UnityEngine;
using UnityEngine.UI;

public class ScreenResoultion : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Forces a fixed 400x240 fullscreen resolution at start.
        Screen.SetResolution(400, 240, true);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
