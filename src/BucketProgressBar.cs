using UnityEngine;

// <summary>
// Shows the player's points against the points the next locked bucket needs
// </summary>
public class BucketProgressBar : MonoBehaviour {
	public static BucketProgressBar Singleton;
	
	public TextMesh pointsText;
	/// <summary>
	/// Its x scale is the share of the needed points reached.
	/// </summary>
	public Transform bar;
	
	void Awake() {
		Singleton = this;
	}
	
	void Start() {
		Initialize();
	}
	
	public void Initialize() {
		int points = PlayerPrefs.GetInt("playerPoints");
		int needed = points;
		foreach(Bucket bucket in LevelSelect.Singleton.gameBuckets) {
			if(bucket.locked) {
				needed = bucket.pointsToUnlock;
				break;
			}
		}
		pointsText.text = points + " / " + needed;
		Vector3 scale = bar.localScale;
		scale.x = needed == 0 ? 1f : Mathf.Min(1f, (float)points / needed);
		bar.localScale = scale;
	}
}
