using UnityEngine;

public class LevelObject {
	public string Name;
	/// <summary>
	/// Seconds to finish within for each medal, bronze first; empty for levels players made.
	/// </summary>
	public int[] medalRequirements;
	
	/// <summary>
	/// The best medal won on this level, 0 for bronze; -1 for none.
	/// </summary>
	public int LastAchievedMedalIdx { get { return PlayerPrefs.GetInt("medal_" + Name, -1); } }
	
	public LevelObject(string name, int[] medalRequirements) {
		Name = name;
		this.medalRequirements = medalRequirements;
	}
}
