/*
 * Moves a stalled car back to its nearest safe point. Update reads the car's speed every frame.
 * When the car is slow and more than five seconds have passed since the last check, it starts a
 * coroutine that waits three seconds. If the speed is then still at most 1, the car is placed at
 * the closest safePoints transform, taking its position and rotation.
 */
using UnityEngine;
using System.Collections;

public class ResetVehicle : MonoBehaviour
{
    public Transform[] safePoints;

    private AiCarControllerBangerLessParameters AIcar;
    public float speed;
    public float sec;
    IEnumerator resetcar()
    {
        // Update keeps refreshing speed, so this tests the speed three seconds after the stall was
        // first seen.
        yield return new WaitForSeconds(3f);
        if (speed <= 1)
        {
            ResetCar();


        }

        else
        {
            StopCoroutine(resetcar());
        }


    }
    void Update()
    {
        sec += Time.deltaTime;
        speed = gameObject.GetComponent<AiCarControllerBangerLessParameters>().speed;

        // While the car is slow after five seconds Update starts one check, and sec starts over,
        // so the next check comes five seconds later.
        if (speed <= 1 & sec > 5)
        {
            sec = 0;
            StartCoroutine(resetcar());
        }

    }

    void ResetCar()
    {
        Transform closest = null;
        // Starts far above any expected distance so the first safe point is taken; on a tie the
        // earlier point is kept.
        float minDist = 1e10f;
        Vector3 currPos = transform.position;
        foreach (Transform t in safePoints)
        {
            float dist = Vector3.Distance(currPos, t.position);
            if (dist < minDist)
            {
                minDist = dist;
                closest = t;
            }
        }
        transform.position = closest.position;
        transform.rotation = closest.rotation;
    }
}
