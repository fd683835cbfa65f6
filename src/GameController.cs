/*
 * Adds to the saved points; a missing key reads as 0.
 */
using UnityEngine;

public static class GameController {
	public static void AddToPlayerPoints(int points) {
		PlayerPrefs.SetInt("playerPoints", PlayerPrefs.GetInt("playerPoints") + points);
	}
}
