using UnityEngine;

/// <summary>
/// Holds the car on the grid until release, the second of the scene at which its grade is sent
/// off. CircuitIdProgression sets release in its own Start, so it is read every frame.
/// </summary>
public class releasecars : MonoBehaviour {

	public float release;
	bool released;

	void Update () {
		if (!released && Time.timeSinceLevelLoad < release) {
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition;
		}
		else if (!released) {
			GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			released = true;
		}
	}
}
