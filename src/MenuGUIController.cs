/*
 * Sets itself as both its own singleton and GUIController's sharedInstance in Awake, then
 * subscribes to SnuggleEvent and calls Init in Start. GoToScreen adds to the base switch: the
 * level list's input, drawing and play-button glow are on only for "levelselect" and off for every
 * other screen.
 */
using UnityEngine;

// <summary>
// Class needed to register with static GUIController, else a bunch of extra code elsewhere
// </summary>
public class MenuGUIController : GUIController {
	public static MenuGUIController singleton;
	
	void Awake() {
		singleton = this;
		sharedInstance = this;
	}
	
	// Use this for initialization
	void Start () {
		PersistentGameController.Singleton.SnuggleEvent += SnuggleSwitchHandler;
		
		Init();
	}
	
	void OnDestroy() {
		if(PersistentGameController.singleton != null) {
			PersistentGameController.singleton.SnuggleEvent -= SnuggleSwitchHandler;
		}
	}
	
	void SnuggleSwitchHandler() {
		// Only turning snuggle on moves away from "legalimmigration" to "start"; turning it off
		// leaves the screen as it is.
		if(Options.SnuggleEnabled && currentScreen.name == "legalimmigration") {
			GoToScreen("start");
		}
	}
	
	public override void GoToScreen(string screenName) {
		base.GoToScreen(screenName);
		
		if(screenName == "levelselect") {
			LevelSelect.Singleton.playButtonGlowAnimation.Play();
			LevelSelect.Singleton.SnuggleSwitchHandler();
			LevelList.instance.InputEnabled = true;
			LevelList.instance.Draw = true;
		} else {
			LevelSelect.Singleton.playButtonGlowAnimation.Stop();
			LevelList.instance.InputEnabled = false;
			LevelList.instance.Draw = false;
		}
	}
}
