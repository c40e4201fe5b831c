/*
 * Defines two leaderboard id constants and a toggle that stores its state as a float under the
 * PlayerPrefs key extras, showing imageon for 1 and imageoff for 2.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public static class GPGIds{
    public const string leaderboard_shootout_leaderboard = "LEADERBOARD_ID_PLACEHOLDER_1";
    public const string leaderboard_race_driven_hall_of_fame = "LEADERBOARD_ID_PLACEHOLDER_2";
}

public class turnonoffextras : MonoBehaviour {

    public float extrasnumber;
    public GameObject imageon;
    public GameObject imageoff;

    void Start(){
        // The saved value wins, and the inspector value is used only if the key is absent. Any
        // value other than 1 or 2 leaves both images as they are.
        extrasnumber = PlayerPrefs.GetFloat("extras", extrasnumber);
        if (extrasnumber == 1) {
            imageon.SetActive(true);
            imageoff.SetActive(false);
        }
        if (extrasnumber == 2) {
            imageon.SetActive(false);
            imageoff.SetActive(true);
        }
    }

    public void addon() {
        extrasnumber++;
        PlayerPrefs.SetFloat("extras", extrasnumber);
        // Values wrap: 2 becomes 3, which resets to 1 and is saved again.
        if (extrasnumber >= 3) {
            extrasnumber = 1;
            PlayerPrefs.SetFloat("extras", extrasnumber);
        }
        if (extrasnumber == 1) {
            imageon.SetActive(true);
            imageoff.SetActive(false);
        }
        if (extrasnumber == 2) {
            imageon.SetActive(false);
            imageoff.SetActive(true);
        }
    }
}
