using System.Collections.Generic;

// <summary>
// A group of levels in the level list; game buckets open once the player has enough points
// </summary>
public class Bucket {
	public string name;
	public bool drawInLevelList = true;
	/// <summary>
	/// Null for a bucket that is only a button, such as "More Levels".
	/// </summary>
	public List<LevelObject> levelObjects;
	public bool locked;
	public int pointsToUnlock;
	
	public Bucket(string name, List<LevelObject> levelObjects) {
		this.name = name;
		this.levelObjects = levelObjects;
	}
}
