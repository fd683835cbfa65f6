using UnityEngine;

public enum Platform { Standalone, WebPlayer, iPhone, iPhoneRetina, iPad }

public static class Utilities {
	/// <summary>
	/// On iOS the screen's long side tells the device: 1024 or more an iPad, 960 a retina iPhone.
	/// </summary>
	public static Platform platform {
		get {
			if(IsiOS) {
				float longSide = Mathf.Max(Screen.width, Screen.height);
				if(longSide >= 1024) {return Platform.iPad;}
				return longSide == 960 ? Platform.iPhoneRetina : Platform.iPhone;
			}
			if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
				return Platform.WebPlayer;
			}
			return Platform.Standalone;
		}
	}
	
	public static bool IsiOS { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
	
	/// <summary>
	/// On Standalone the player is asked first, since the browser takes the player out of the game.
	/// </summary>
	public static void OpenURLWithModalDialogOnStandalone(string url) {
		if(platform == Platform.Standalone) {
			GUIDialogs.Singleton.ShowURLDialog(url);
		} else {
			Application.OpenURL(url);
		}
	}
}
