/*
 * Shared base for the menu tests. The static constructor runs once: it points HOME at a temp
 * folder, starts GameServer on a free loopback port and sets http_proxy to that port. The instance
 * constructor runs before each test; it captures console output, clears PlayerPrefs and builds the
 * scene. The helpers read state from singletons and the GUI draw list, and they click or invoke
 * methods for the tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the menu scene anew as the host does, with empty PlayerPrefs in a folder of its
/// own and the server stand-in on a free loopback port behind http_proxy.
/// </summary>
public abstract class MenuTest {
	/// <summary>
	/// Console output is process-wide, which is why tests run one at a time; each test gets its own
	/// writer.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();
	
	static MenuTest() {
		string home = Path.Combine(Path.GetTempPath(), "menu-tests");
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		// Binding port 0 lets the system pick a free port, which is then released so GameServer
		// can listen on it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		new GameServer(port);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}
	
	protected MenuTest() {
		Console.SetOut(output);
		// PlayerPrefs are cleared only here, so a Restart inside a test keeps them.
		PlayerPrefs.DeleteAll();
		Restart();
	}
	
	protected static void Restart() {
		Engine.Reset();
		MenuScene.Build();
		// Advancing 0.1 seconds lets the new scene run its first frames before the test acts.
		MenuScene.Wait(.1f);
	}
	
	protected static string Info { get { return LevelSelect.Singleton.infoText.text; } }
	
	protected static string CurrentScreen { get { return GUIController.sharedInstance.currentScreen.name; } }
	
	protected static bool IsDrawn(string text) {
		return GUI.drawn.Exists(item => item.text == text);
	}
	
	protected static Rect Drawn(string text) {
		// Matches the exact text and takes the first match.
		return GUI.drawn.Find(item => item.text == text).rect;
	}
	
	protected static void ClickOn(string text) {
		Rect rect = Drawn(text);
		// Clicks 10 units inside the top left corner: a rect at (140, 200) is clicked at (150,
		// 210).
		MenuScene.Click(rect.x + 10f, rect.y + 10f);
	}
	
	protected static object CallPrivate(object target, string method, params object[] args) {
		// Looks up a non-public instance method by name so tests can call private logic directly.
		return target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);
	}
}
