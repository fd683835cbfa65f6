using UnityEngine;

// <summary>
// Shows one menu screen at a time and hands tapped menu buttons to the menu controller
// </summary>
public class GUIController : MonoBehaviour {
	public static GUIController sharedInstance;
	
	public MenuController menuController;
	public GameObject[] screens;
	
	[System.NonSerialized]
	public GameObject currentScreen;
	
	/// <summary>
	/// One flag for all menu input; InputEnabled reads the same flag.
	/// </summary>
	[System.NonSerialized]
	public bool GenericInputEnabled = true;
	public bool InputEnabled { get { return GenericInputEnabled; } }
	
	/// <summary>
	/// Shows the first screen alone, without the screen change handling of GoToScreen.
	/// </summary>
	public void Init() {
		for(int i=0; i<screens.Length; i++) {
			screens[i].active = i == 0;
		}
		currentScreen = screens[0];
	}
	
	public virtual void GoToScreen(string screenName) {
		foreach(GameObject screen in screens) {
			if(screen.name == screenName) {
				currentScreen.active = false;
				currentScreen = screen;
				currentScreen.active = true;
			}
		}
	}
	
	public void ButtonPressed(string action) {
		if(GenericInputEnabled) {
			menuController.DoButtonAction(action);
		}
	}
}
