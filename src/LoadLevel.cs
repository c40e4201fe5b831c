/*
 * Moves to the race scene once 20 seconds have passed in this scene.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
    void Start()
    {



    }
    void Update()
    {
        if (Time.timeSinceLevelLoad > 20)
        {
            Application.LoadLevel("racedrivenew");
        }
    }
}
