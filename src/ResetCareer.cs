/*
 * Reads the stored career level on start. When Reset is called, it writes level 1 back and saves
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ResetCareer : MonoBehaviour
{
    public int levelB;

    private string levelKey = "level";

    void Start ()
    {
        levelB = PlayerPrefs.GetInt (levelKey, 0);

    }
	
	public void Reset ()
	{
		levelB = 1;
		PlayerPrefs.SetInt (levelKey, levelB);
		PlayerPrefs.Save ();
    }
}
