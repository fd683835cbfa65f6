// The host's menu scene: creates the objects and fills their inspector fields the way the engine
// does when it loads the menu on an iPad, and gives the frames a person's input.
using UnityEngine;

public static class MenuScene {
	/// <summary>
	/// Creates an object at the scene root, or as a child of parent when one is given.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		return go;
	}
	
	/// <summary>
	/// Adds a renderer with a new material of the given name; with enabled false the object stays
	/// hidden, and Program's show command lists only enabled renderers.
	/// </summary>
	static Renderer Show(GameObject go, string material, bool enabled = true) {
		Renderer r = go.AddComponent<Renderer>();
		r.material = new Material { name = material };
		r.enabled = enabled;
		return r;
	}
	
	static TextMesh Text(string name, GameObject parent) {
		return Make(name, parent).AddComponent<TextMesh>();
	}
	
	/// <summary>
	/// Returns one clip per name, in the same order, so a single-name call is read at index 0.
	/// </summary>
	static AudioClip[] Clips(params string[] names) {
		AudioClip[] clips = new AudioClip[names.Length];
		for(int i = 0; i < names.Length; i++) {
			clips[i] = new AudioClip { name = names[i] };
		}
		return clips;
	}
	
	static Texture2D Tex(string name) {
		return new Texture2D { name = name };
	}
	
	public static void Build() {
		// Utilities.platform reads these values: an iPhone player with a long side of 1024 gives
		// Platform.iPad, which is the only platform the level list settings below cover.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Screen.width = 1024;
		Screen.height = 768;
		
		// The main camera looks along -x, so world z runs to the right.
		GameObject mainCamera = Make("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(60f, 10f, 0f);
		mainCamera.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		// The HUD camera sits on a child of a separate HUD object.
		Make("HUDCamera", Make("HUD")).AddComponent<Camera>();
		
		GameObject audioManager = Make("AudioManager");
		audioManager.AddComponent<AudioSource>();
		audioManager.AddComponent<AudioManager>();
		GameObject fadePlane = Make("FadePlane");
		// Starts fully transparent. AlphaLerpTime is left at 0, so Mathf.Lerp keeps the alpha at 0
		// until something sets it.
		Show(fadePlane, "fade").material.color = new Color(0f, 0f, 0f, 0f);
		fadePlane.AddComponent<FadePlane>();
		
		// The order counts: GUIController.Init shows only screens[0]. Objects below are hung under
		// index 0 (start), 1 (levelselect) and 2 (credits), so they show only while that screen is
		// active.
		GameObject[] screens = { Make("start"), Make("levelselect"), Make("credits"), Make("legalimmigration") };
		
		GameObject menu = Make("Menu");
		AudioSource music = menu.AddComponent<AudioSource>();
		music.clip = Clips("menuMusic")[0];
		music.volume = .8f;
		music.loop = true;
		// The GUI controller and the main menu get references to each other.
		MenuGUIController gui = menu.AddComponent<MenuGUIController>();
		MainMenu mainMenu = menu.AddComponent<MainMenu>();
		gui.screens = screens;
		gui.menuController = mainMenu;
		mainMenu.guiCtrl = gui;
		mainMenu.optionOn = new Material { name = "optionOn" };
		mainMenu.optionOff = new Material { name = "optionOff" };
		mainMenu.snugglePlushChar = new Material { name = "snugglePlushChar" };
		mainMenu.smuggleImmigrantChar = new Material { name = "smuggleImmigrantChar" };
		mainMenu.snuggleWord = new Material { name = "snuggleWord" };
		mainMenu.smuggleWord = new Material { name = "smuggleWord" };
		// Both toggles start with the optionOn material.
		mainMenu.musicToggleRenderer = Show(Make("musicToggle", screens[0]), "optionOn");
		mainMenu.gameCenterToggleRenderer = Show(Make("gameCenterToggle", screens[0]), "optionOn");
		mainMenu.gameCenterWord = Make("gameCenterWord", screens[0]);
		Show(mainMenu.gameCenterWord, "gameCenterWord");
		mainMenu.scrollingCredits = Make("scrollingCredits", screens[2]).transform;
		mainMenu.topHeightScrollingCredits = 18f;
		mainMenu.clickClip = Clips("click")[0];
		
		LevelListGUI levelList = Make("LevelList").AddComponent<LevelListGUI>();
		levelList.optionsSkin = new GUISkin();
		levelList.settings = new LevelListGUI.LevelListGUISettings[] { new LevelListGUI.LevelListGUISettings {
			platform = Platform.iPad,
			levelStyle = new GUIStyle(), selectedLevelStyle = new GUIStyle(), bucketStyle = new GUIStyle(),
			windowRect = new Rect(40f, 140f, 420f, 520f), smallerWindowRect = new Rect(40f, 260f, 420f, 400f),
			levelSize = new Vector2(420f, 50f), bucketSize = new Vector2(420f, 60f), bucketBackgroundOffset = new Vector2(0f, 0f),
			levelSeparatorOffset = new Vector2(20f, 48f), levelSeparatorSize = new Vector2(380f, 2f),
			lockIconOffset = new Vector2(370f, 10f), lockIconSize = new Vector2(30f, 30f),
			medalOffset = new Vector2(330f, 10f), medalSize = new Vector2(30f, 30f),
			scrollDemonstrationVelocity = 8f } };
		levelList.bucketBackgroundTexture = Tex("bucketBackground");
		levelList.levelSeparatorTexture = Tex("levelSeparator");
		levelList.lockTexture = Tex("lock");
		// Ordered bronze, silver, gold, matching LevelObject.LastAchievedMedalIdx, where 0 means
		// bronze.
		levelList.medalTextures = new Texture2D[] { Tex("bronzeMedal"), Tex("silverMedal"), Tex("goldMedal") };
		levelList.scrollSpeedModifier = 60f;
		AudioClip[] listClips = Clips("levelClick", "pop");
		levelList.clickSound = listClips[0];
		levelList.popSound = listClips[1];
		levelList.unlockFX = Make("unlockFX");
		levelList.unlockFX.AddComponent<ParticleEmitter>();
		
		LevelSelect levelSelect = Make("LevelSelect").AddComponent<LevelSelect>();
		levelSelect.playButtonGlowAnimation = Make("playButtonGlow", screens[1]).AddComponent<Animation>();
		levelSelect.infoText = Text("levelInfo", screens[1]);
		
		// BucketProgressBar.Initialize reads LevelSelect.Singleton.gameBuckets, so it relies on
		// the LevelSelect set up just above.
		GameObject progressBar = Make("BucketProgressBar", screens[1]);
		BucketProgressBar bucketProgressBar = progressBar.AddComponent<BucketProgressBar>();
		bucketProgressBar.pointsText = Text("points", progressBar);
		bucketProgressBar.bar = Make("bar", progressBar).transform;
		
		GameObject newsObject = Make("News", screens[0]);
		newsObject.transform.localPosition = new Vector3(0f, -6f, 0f);
		News news = newsObject.AddComponent<News>();
		news.bannerPlane = Make("bannerPlane", newsObject);
		// The banner and the new-item notification start hidden.
		Show(news.bannerPlane, "banner", false);
		news.headerText = Text("newsHeader", newsObject);
		news.bodyText = Text("newsBody", newsObject);
		news.upPosition = 2f;
		news.upPositioniPadStandalone = 3f;
		news.newItemNotification = Show(Make("newItemNotification", newsObject), "newItem", false);
		
		GameObject badge = Make("SupporterBadge", screens[0]);
		Show(badge, "badge");
		Show(Make("badgeRibbon", badge), "ribbon");
		SupporterBadge supporterBadge = badge.AddComponent<SupporterBadge>();
		supporterBadge.bronzeMat = new Material { name = "bronze" };
		supporterBadge.silverMat = new Material { name = "silver" };
		supporterBadge.goldMat = new Material { name = "gold" };
		
		MenuCarLauncher launcher = Make("MenuCarLauncher").AddComponent<MenuCarLauncher>();
		launcher.car = Make("car").AddComponent<Rigidbody>();
		launcher.carForce = 6000f;
		launcher.immigrants = new Rigidbody[] { Make("passenger1").AddComponent<Rigidbody>(), Make("passenger2").AddComponent<Rigidbody>() };
		launcher.immigrantForce = 900f;
		launcher.flag = Make("flag");
		launcher.truckJumpSound = Clips("truckJump")[0];
		// The launch camera and the exhaust emitter start disabled.
		launcher.cam = Make("LaunchCamera").AddComponent<Camera>();
		launcher.cam.enabled = false;
		launcher.exhaustEmitter = Make("exhaust").AddComponent<ParticleEmitter>();
		launcher.exhaustEmitter.enabled = false;
		// The yells and the squeaks each get a holder object with three clips.
		launcher.immigrantAudioClips = Make("immigrantClips").AddComponent<AudioClips>();
		launcher.immigrantAudioClips.clips = Clips("immigrantYell1", "immigrantYell2", "immigrantYell3");
		launcher.animalAudioClips = Make("animalClips").AddComponent<AudioClips>();
		launcher.animalAudioClips.clips = Clips("animalSqueak1", "animalSqueak2", "animalSqueak3");
		mainMenu.menuCarLauncher = launcher;
		
		CreateMesh ground = Make("Ground").AddComponent<CreateMesh>();
		ground.tilePrefab = Make("tile");
		ground.tilePrefab.AddComponent<MeshFilter>();
		ground.tilePrefab.AddComponent<MeshCollider>();
		ground.rockPrefab = Make("rock");
		ground.tileWidthRange = new Vector2(8f, 16f);
		ground.tileDepthRange = new Vector2(10f, 60f);
		ground.yTopRange = new Vector2(2f, 5f);
		ground.yBottom = -10f;
		ground.camHorizontalTolerance = 10f;
		
		// Dialogs come last, so their buttons take a click before anything under them.
		Make("GUIDialogs").AddComponent<GUIDialogs>();
		Make("iPhoneUtilities").AddComponent<iPhoneUtilities>();
	}
	
	/// <summary>
	/// The tap goes through ButtonPressed, so it is dropped while GenericInputEnabled is false, for
	/// example while a GUIDialogs dialog is up; one frame then runs.
	/// </summary>
	public static void Tap(string action) {
		GUIController.sharedInstance.ButtonPressed(action);
		Engine.Frame();
	}
	
	static void Press(float x, float y) {
		// Input.mousePosition counts y from the bottom, so the GUI y is flipped. For example, y =
		// 100 on the 768-high screen becomes 668.
		Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		Input.mouseHeld = true;
		Engine.Frame();
	}
	
	static void Release() {
		Input.mouseHeld = false;
		Engine.Frame();
		Engine.Frame();
	}
	
	/// <summary>
	/// x and y are GUI coordinates, y from the top.
	/// </summary>
	public static void Click(float x, float y) {
		Press(x, y);
		Release();
	}
	
	/// <summary>
	/// Moves the held mouse dy down over ten frames (a negative dy moves it up).
	/// </summary>
	public static void Drag(float x, float y, float dy) {
		Press(x, y);
		for(int i = 1; i <= 10; i++) {
			// This steps a tenth of dy each frame and ends exactly at y + dy. For example, y = 300
			// and dy = 100 give GUI y 310, 320 and so on up to 400, which is mouse y 458 down to
			// 368.
			Input.mousePosition.y = Screen.height - (y + dy * i / 10f);
			Engine.Frame();
		}
		Release();
	}
	
	public static void Type(string text) {
		Input.inputString = text;
		Engine.Frame();
	}
	
	public static void Wait(float seconds) {
		// This assumes 60 frames per second and rounds up. Wait(0.1) runs 6 frames, Wait(0.01)
		// runs 1 frame because 0 < 0.6, and zero or negative seconds run none.
		for(int i = 0; i < seconds * 60f; i++) {
			Engine.Frame();
		}
	}
}
