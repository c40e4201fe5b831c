using UnityEngine;

/// <summary>
/// The race order: the player is first once he has completed more laps than every other car, and
/// stays first while no car has completed more (at equal laps, the car that completed that lap first
/// stays ahead); the first car to complete totallaps wins the race.
/// </summary>
public class positions1BD : MonoBehaviour {

	public float totallaps;
	public LapCounter player;
	public LapCounter[] cars;
	public bool first;
	LapCounter winner;

	void Update () {
		bool ahead = true;
		foreach (LapCounter car in cars) {
			if (car.lap > player.lap) {
				first = false;
			}
			if (car.lap >= player.lap) {
				ahead = false;
			}
		}
		if (ahead) {
			first = true;
		}
		NoteWinner ();
	}

	// Laps can be counted by a trigger after this frame's Update, so the winner is noted again
	// when asked.
	void NoteWinner () {
		if (winner == null && player.lap >= totallaps) {
			winner = player;
		}
		foreach (LapCounter car in cars) {
			if (winner == null && car.lap >= totallaps) {
				winner = car;
			}
		}
	}

	public bool WonRace () {
		NoteWinner ();
		return winner == player;
	}
}
