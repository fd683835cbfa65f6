using UnityEngine;

// <summary>
// Questions asked in the game's own GUI: resetting the game, and opening a link in the browser
// </summary>
public class GUIDialogs : MonoBehaviour {
	public static GUIDialogs Singleton;
	
	private bool showResetDialog;
	/// <summary>
	/// Menu input is off while a dialog is up.
	/// </summary>
	public bool ShowResetDialog { get { return showResetDialog; } set { showResetDialog = value; GUIController.sharedInstance.GenericInputEnabled = !value; } }
	
	private string urlToOpen;
	
	void Awake() {
		Singleton = this;
	}
	
	public void ShowURLDialog(string url) {
		urlToOpen = url;
		GUIController.sharedInstance.GenericInputEnabled = false;
	}
	
	void OnGUI() {
		if(showResetDialog) {
			int answer = DrawDialog("Reset all progress?", "Reset");
			if(answer == 1) {
				MainMenu.singleton.ResetGame();
			}
			if(answer != 0) {
				ShowResetDialog = false;
			}
		} else if(urlToOpen != null) {
			int answer = DrawDialog("Open " + urlToOpen + " in your browser?", "Open");
			if(answer == 1) {
				Application.OpenURL(urlToOpen);
			}
			if(answer != 0) {
				urlToOpen = null;
				GUIController.sharedInstance.GenericInputEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// Draws a message with a confirm and a Cancel button: 1 when confirmed, 2 when cancelled, else 0.
	/// </summary>
	public static int DrawDialog(string message, string confirm) {
		float x = Screen.width * 0.5f - 150f, y = Screen.height * 0.5f - 60f;
		GUI.Label(new Rect(x, y, 300f, 50f), message);
		if(GUI.Button(new Rect(x, y + 60f, 140f, 50f), confirm)) {return 1;}
		if(GUI.Button(new Rect(x + 160f, y + 60f, 140f, 50f), "Cancel")) {return 2;}
		return 0;
	}
}
