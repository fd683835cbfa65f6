/*
 * Stops scaled game time by setting the time scale to zero.
 */
using UnityEngine;

public static class TimeScaler {
	public static void Pause() {
		Time.timeScale = 0f;
	}
}
