/*
 * Sets the stored career level to 1 and saves it as soon as the object starts; the value read
 * first is overwritten.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetCareerCompletion : MonoBehaviour
{
    public int levelB;

    private string levelKey = "level";

    void Start ()
    {
        levelB = PlayerPrefs.GetInt (levelKey, 0);

        levelB = 1;
        PlayerPrefs.SetInt (levelKey, levelB);
        PlayerPrefs.Save ();

    }
}
