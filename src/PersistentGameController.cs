/*
 * Gives one controller that finds or creates itself on first use. It raises SnuggleEvent when the
 * snuggle option is swapped or refreshed, and listeners such as LevelSelect subscribe to it.
 */
using UnityEngine;

// <summary>
// The one controller that lasts across scenes; it tells listeners when the snuggle theme changes
// </summary>
public class PersistentGameController : MonoBehaviour {
	/// <summary>
	/// This may be null. Reading it directly, as LevelSelect.OnDestroy does, avoids the creation
	/// that Singleton performs.
	/// </summary>
	public static PersistentGameController singleton;
	
	/// <summary>
	/// First looks for an existing instance in the scene, and only then creates a new object.
	/// </summary>
	public static PersistentGameController Singleton {
		get {
			if(singleton == null) {
				singleton = FindObjectOfType(typeof(PersistentGameController)) as PersistentGameController;
			}
			if(singleton == null) {
				singleton = new GameObject("PersistentGameController").AddComponent<PersistentGameController>();
			}
			return singleton;
		}
	}
	
	public delegate void SnuggleEventHandler();
	public event SnuggleEventHandler SnuggleEvent;
	
	/// <summary>
	/// Clears the field only if it still points at this instance.
	/// </summary>
	void OnDestroy() {
		if(singleton == this) {
			singleton = null;
		}
	}
	
	public void SwapSnuggle() {
		Options.SnuggleEnabled = !Options.SnuggleEnabled;
		RefreshSnuggleMode();
	}
	
	public void RefreshSnuggleMode() {
		// The event is null while nobody is subscribed.
		if(SnuggleEvent != null) {
			SnuggleEvent();
		}
	}
}
