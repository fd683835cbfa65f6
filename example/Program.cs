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
		MenuScene.Wait(.1f);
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
	/// The screen, what GUI drew in the last frame, and the texts and lit objects of the active screens.
	/// </summary>
	static void Show() {
		Console.WriteLine("screen: " + GUIController.sharedInstance.currentScreen.name);
		foreach((string text, Rect rect) in GUI.drawn) {
			Console.WriteLine("gui: " + text + " " + rect);
		}
		foreach(GameObject go in Engine.objects) {
			TextMesh mesh = go.GetComponent<TextMesh>();
			Renderer r = go.renderer;
			if(mesh != null && Shown(go.transform)) {
				Console.WriteLine("text " + go.name + ": " + mesh.text.Replace("\n", " | "));
			}
			if(r != null && r.enabled && Shown(go.transform)) {
				Texture texture = r.material.mainTexture;
				Console.WriteLine("lit " + go.name + ": " + r.material.name + (texture == null ? "" : " " + texture.name));
			}
		}
	}
	
	static bool Shown(Transform t) {
		for(; t != null; t = t.parent) {
			if(!t.gameObject.active) {return false;}
		}
		return true;
	}
}
