// The host: loads the menu scene and reads a person's input from stdin, one command a line:
// tap ACTION, click X Y, drag X Y DY, type TEXT, wait SECONDS, show.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	static float Number(string[] words, int i) {
		return float.Parse(words[i], CultureInfo.InvariantCulture);
	}
	
	public static void Main() {
		MenuScene.Build();
		Engine.Frame();
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ');
			switch(words[0]) {
				case "tap": MenuScene.Tap(words[1]); break;
				case "click": MenuScene.Click(Number(words, 1), Number(words, 2)); break;
				case "drag": MenuScene.Drag(Number(words, 1), Number(words, 2), Number(words, 3)); break;
				case "type": MenuScene.Type(line.Trim().Substring(4).Trim()); break;
				case "wait": MenuScene.Wait(Number(words, 1)); break;
				case "show": Show(); break;
				case "": break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
	}
	
	/// <summary>
	/// The screen, what GUI drew in the last frame, and the text of each text object on an active screen.
	/// </summary>
	static void Show() {
		Console.WriteLine("screen: " + GUIController.sharedInstance.currentScreen.name);
		foreach((string text, Rect rect) in GUI.drawn) {
			Console.WriteLine("gui: " + text + " " + rect);
		}
		foreach(TextMesh mesh in MenuScene.texts) {
			bool shown = true;
			for(Transform t = mesh.transform; t != null; t = t.parent) {
				shown &= t.gameObject.active;
			}
			if(shown) {
				Console.WriteLine("text " + mesh.gameObject.name + ": " + mesh.text.Replace("\n", " | "));
			}
		}
	}
}
