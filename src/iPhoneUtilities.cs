using UnityEngine;

public enum AlertType { RESET_ALERT }

// <summary>
// The alerts shown on iOS
// </summary>
public class iPhoneUtilities : MonoBehaviour {
	public static iPhoneUtilities Singleton;
	
	private static readonly string[] alertMessages = { "Reset the game? All progress will be lost." };
	
	/// <summary>
	/// -1 while no alert is up.
	/// </summary>
	private int shownAlert = -1;
	
	void Awake() {
		Singleton = this;
	}
	
	public void ShowAlertOfType(int alertType) {
		shownAlert = alertType;
		GUIController.sharedInstance.GenericInputEnabled = false;
	}
	
	void OnGUI() {
		if(shownAlert == -1) {return;}
		
		int answer = GUIDialogs.DrawDialog(alertMessages[shownAlert], "Reset");
		if(answer == 1 && shownAlert == (int)AlertType.RESET_ALERT) {
			MainMenu.singleton.ResetGame();
		}
		if(answer != 0) {
			shownAlert = -1;
			GUIController.sharedInstance.GenericInputEnabled = true;
		}
	}
}
