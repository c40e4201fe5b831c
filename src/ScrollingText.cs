/*
 * Scrolls the first three top-score entries to the left once Activate is called. Each entry wraps
 * to resetPosition when it passes endPosition. Until then the loading text stays, and the message
 * methods replace it with a reason and hide the dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingText : MonoBehaviour {

    public int endPosition;
    public int resetPosition;
    public int ScrollSpeed;
    public GameObject[] topScores;
    public GameObject loading;
    public GameObject dots;

    /// <summary>
    /// Fixed at three; topScores needs at least that many, and only the first three scroll.
    /// </summary>
    RectTransform[] topScoresRect = new RectTransform[3];
    /// <summary>
    /// Set only by Activate, after which Update moves the entries every frame.
    /// </summary>
    bool move;

    void Start() {
        for(int i = 0; i < topScoresRect.Length; i++) {
            topScoresRect[i] = topScores[i].GetComponent<RectTransform>();
        }
    }

    [ContextMenu("Activate")]
    public void Activate() {
        dots.SetActive(false);
        loading.SetActive(false);
        move = true;
    }

    public void NoTopScores() {
        dots.SetActive(false);
        loading.GetComponent<Text>().text = "No Top Time Set!";
    }

    public void FailedToLoad() {
        dots.SetActive(false);
        loading.GetComponent<Text>().text = "Failed To Load Times";
    }

    public void NotAuthed() {
        dots.SetActive(false);
        loading.GetComponent<Text>().text = "Not Connected To Google Play";
    }

    void Update() {
        if(move) {
            // Distance moved per frame in local units; for example, ScrollSpeed 5 at 0.02 s moves
            // 1 unit.
            float length = 10f * ScrollSpeed * Time.deltaTime;
            for(int i = 0; i < topScoresRect.Length; i++) {
                Vector3 temp = topScoresRect[i].localPosition;
                temp.x -= length;
                // An entry that passes endPosition jumps to resetPosition, so the loop never ends;
                // with end at -300 and reset at 300, each line crosses 600 units per loop.
                if(temp.x < endPosition) {
                    temp.x = resetPosition;
                }
                topScoresRect[i].localPosition = temp;
            }
        }
    }
}
