/*
 * Holds no state, and its Start and Update do nothing.
 */
using UnityEngine;

public class RaceManager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        
    }
}
