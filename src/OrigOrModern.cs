/*
 * Hides the Modern object when the stored extras value is 2 and shows it when the value is 1.
 * Other values leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrigOrModern : MonoBehaviour
{
    public float extrasnumber;
    public GameObject Modern;

    void Start ()
    {
        extrasnumber = PlayerPrefs.GetFloat ("extras", extrasnumber);

        if (extrasnumber == 2)
        {
            Modern.SetActive (false);

        }
        if (extrasnumber == 1)
        {
            Modern.SetActive (true);
        }

    }
}
