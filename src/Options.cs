using UnityEngine;

// <summary>
// Player options, kept in PlayerPrefs
// </summary>
public static class Options {
	public static bool MusicEnabled { get { return PlayerPrefs.GetInt("musicEnabled", 1) == 1; } set { PlayerPrefs.SetInt("musicEnabled", value ? 1 : 0); } }
	
	public static bool SnuggleEnabled { get { return PlayerPrefs.GetInt("snuggleEnabled", 1) == 1; } set { PlayerPrefs.SetInt("snuggleEnabled", value ? 1 : 0); } }
	
	public static bool GameCenterEnabled { get { return PlayerPrefs.GetInt("gameCenterEnabled", 1) == 1; } set { PlayerPrefs.SetInt("gameCenterEnabled", value ? 1 : 0); } }
	
	/// <summary>
	/// Game Center exists only on iOS.
	/// </summary>
	public static bool GameCenterAvailable { get { return Utilities.IsiOS; } }
}
