/*
 * Erases every saved PlayerPrefs key, which takes points, options, medals and level lists with it.
 */
using UnityEngine;

public static class ClearAllPrefs {
	public static void ClearPrefs() {
		PlayerPrefs.DeleteAll();
	}
}
