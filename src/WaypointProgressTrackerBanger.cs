using UnityEngine;

/// <summary>
/// Keeps the AI car's target on the current waypoint of the circuit, and moves it on to the next,
/// wrapping after the last, once the car is within reachDistance of it.
/// </summary>
public class WaypointProgressTrackerBanger : MonoBehaviour
{
    public Transform[] waypoints;
    public Transform target;
    public float reachDistance = 10f;
    public int currentWaypoint;

    void Update()
    {
        if (Vector3.Distance(transform.position, waypoints[currentWaypoint].position) < reachDistance)
        {
            currentWaypoint = (currentWaypoint + 1) % waypoints.Length;
        }
        target.position = waypoints[currentWaypoint].position;
    }
}
