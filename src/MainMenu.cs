/*
 * Drives the main menu: it turns button action strings into screen changes, level-list commands,
 * option toggles and the play and edit transitions, mostly through guiCtrl and the LevelSelect
 * singleton. Awake reads the saved options so the music volume and toggle materials are right
 * before any Start runs. Start subscribes to the snuggle event, then waits two frames before
 * asking for a snuggle-mode refresh. Update sets the credits scroll speed from input, and the
 * ScrollCredits coroutine reads it each frame. Music fades and the credits scroll run as
 * coroutines that are stopped by name before they are restarted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MenuController {

    public GameObject levelSelectPrefab;
    public Renderer musicToggleRenderer;
    public Renderer gameCenterToggleRenderer;
    public GameObject gameCenterWord;
    public Material optionOn;
    public Material optionOff;
    public Material snugglePlushChar;
    public Material smuggleImmigrantChar;
    public Material smuggleWord;
    public Material snuggleWord;
    public MenuCarLauncher menuCarLauncher;
    /// <summary>
    /// Counts taps on the hidden unlock button; it resets to zero once the unlock fires.
    /// </summary>
    private int unlockAllTaps=0;

    public static MainMenu singleton;
    /// <summary>
    /// musicVolume holds the AudioSource's starting volume and is the full level that fades return
    /// to; scrollSpeed is in world units per second.
    /// </summary>
    private float musicVolume, scrollSpeed=1.2f;
    public Transform scrollingCredits;
    /// <summary>
    /// World-space y at which the credits stop scrolling and the menu returns to the start screen.
    /// </summary>
    public float topHeightScrollingCredits;
    public AudioClip clickClip;
    private AudioSource music;
        
	/// <summary>
	/// Initialization stuff that happens before any Starts are called.
	/// </summary>
    void Awake() {
		singleton = this;
        // The component's AudioSource is cached, and its starting volume is kept before it may be
        // muted, so that turning music back on restores this level rather than zero.
        music = audio;
        musicVolume = music.volume;
        music.volume = (Options.MusicEnabled) ? musicVolume : 0f;
        musicToggleRenderer.material = (Options.MusicEnabled) ? optionOn : optionOff;
        // On Standalone the same toggle renderer shows the snuggle or smuggle character art
        // instead of the on/off materials.
        if (Utilities.platform == Platform.Standalone) {
            gameCenterToggleRenderer.material = (Options.SnuggleEnabled) ? snugglePlushChar : smuggleImmigrantChar;
	        gameCenterWord.renderer.material = (Options.SnuggleEnabled) ? snuggleWord : smuggleWord;
        } else
	        gameCenterToggleRenderer.material = (Options.GameCenterEnabled) ? optionOn : optionOff;
    }
	
    IEnumerator Start () {
        PersistentGameController.Singleton.SnuggleEvent += SnuggleSwitchHandler;

        // A saved flag of 1 jumps straight to level select; it is reset to 0 at once, so the jump
        // happens only on the first menu load after it is set.
        if(PlayerPrefs.GetInt("jumpToLevelSelect")==1) {
            guiCtrl.GoToScreen("levelselect");
            PlayerPrefs.SetInt("jumpToLevelSelect", 0);
        }
                
		// Wait for all controllers to initialize themselves.
		yield return null;
        yield return null;
        // Runs two frames after Start, once the other controllers have set themselves up, so that
        // SnuggleSwitchHandler sees finished objects.
        PersistentGameController.Singleton.RefreshSnuggleMode();
    }

    void Update () {
        // Touches that have begun or are moving raise the speed to 9; others set it back to 1.2.
        for(int i = 0; i<Input.touches.Length; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
            {
                scrollSpeed = 9;
            }
            else
            {
                scrollSpeed = 1.2f;
            }
        }
        
        // Holding the left mouse button gives a speed of 6, otherwise 1.2; this block runs after
        // the touch loop in the same frame.
        if(Input.GetMouseButton(0))
        {
            scrollSpeed = 6;
        }
        else
        {
            scrollSpeed = 1.2f;
        }
	}
	
	public override void DoButtonAction (string action) {
        if(action=="credits") {
            guiCtrl.GoToScreen("credits");
            // The running scroll is stopped before starting again, so pressing Credits twice
            // restarts from the bottom instead of running two scrolls at once.
            StopCoroutine("ScrollCredits");
            StartCredits();
        }
        else if(action=="story") {
            if (Options.SnuggleEnabled)
                Utilities.OpenURLWithModalDialogOnStandalone("http://plush-game.example");
            else
                Utilities.OpenURLWithModalDialogOnStandalone("http://border-game.example");
        }
        else if(action=="unlockAllLevelsSecret") {
            unlockAllTaps++;
            // Fires on the tenth tap: the counter is 10 after the increment, which is more than 9.
            if(unlockAllTaps>9) {
                unlockAllTaps = 0;
                LevelSelect.Singleton.UnlockAllLevels();
            }
        }
        else if(action=="lorvevellabs") {
            Utilities.OpenURLWithModalDialogOnStandalone("http://studio.example");
        }
        else if(action =="lorvevellabsSupport") {
            Utilities.OpenURLWithModalDialogOnStandalone("http://getsatisfaction.com/lorvevel");
        }
        else if(action=="legalimmigration") {
            guiCtrl.GoToScreen("legalimmigration");
        }
        else if(action=="startgame") {
            guiCtrl.GoToScreen("levelselect");
        }
        else if(action=="gotostart") {
            StopCoroutine("ScrollCredits");
            guiCtrl.GoToScreen("start");
        }
        else if(action=="backtomenu") {
            guiCtrl.GoToScreen("start");
        }
        else if(action=="dlcBuy") {
        }
        else if(action=="dlcMenu") {
        }
        else if(action=="dlcRestore") {
        }
        else if(action=="upsell") {
            Utilities.OpenURLWithModalDialogOnStandalone("http://itunes.apple.com/us/app/snuggle-truck/idYOUR_APP_ID?mt=8");
        }
        else if(action=="quit") {
            Application.Quit();
        }
        else if(action == "musicToggle") {
            ToggleMusic();
        }
        else if(action == "gameCenterToggle") {
			// On Standalone and WebPlayer this button switches snuggle mode; on other platforms it
			// flips the game-center option.
			if(Utilities.platform == Platform.Standalone || Utilities.platform == Platform.WebPlayer)
				PersistentGameController.Singleton.SwapSnuggle();
			else
				ToggleGameCenter();
        }
        else if(action=="play") {
            StartCoroutine(PlayLevel());
        }
        else if(action=="edit") {
            StartCoroutine(EditLevel());
        }
        else if(action == "snuggletruck.com") {
            Utilities.OpenURLWithModalDialogOnStandalone("http://"+action);
        }
        else if(action == "lorvevellabs.com") {
            Utilities.OpenURLWithModalDialogOnStandalone("http://"+action);
        }
        else if(action == "unlockbucket") {
            // Works only while playerPoints is 0, which is also the default when it was never
            // saved, so the 100 points and the bucket unlock are given at most once until points
            // are reset.
            if(PlayerPrefs.GetInt("playerPoints",0) == 0) {
                GameController.AddToPlayerPoints(100);
                LevelSelect.Singleton.UnlockBuckets();
                BucketProgressBar.Singleton.Initialize();
            }
        }
        else if(action == "resetgame") {
            if(Utilities.IsiOS) {
                iPhoneUtilities.Singleton.ShowAlertOfType((int)AlertType.RESET_ALERT);
            }
            else
                GUIDialogs.Singleton.ShowResetDialog = true;
        }
        else if(action.Contains("medal:")) {
            // For "medal:3", IndexOf finds the colon at 5, pos is 6 and "3" is parsed; a
            // non-numeric suffix makes int.Parse throw.
            int pos = action.IndexOf(':')+1;
            int medalNumber = int.Parse(action.Substring(pos));
            if(LevelSelect.Singleton.ShowMedalData(medalNumber))
              AudioManager.Singleton.Play(clickClip);
        }
        else if(action.StartsWith("rate")) {
            // For "rate4", Substring(4, 1) gives "4". Any action starting with "rate" reaches
            // here, and int.Parse throws if the rest is not a number.
            int starNumber = int.Parse(action.Substring(4, action.Length-4));
            LevelSelect.Singleton.RateLevel(starNumber);
        }
        else if(action == "selectNothing") {
            LevelSelect.Singleton.ShowNextMedalData();
        }
        else if(action == "BMIcon") {
        }
        else if(action == "GameLevels") {
            // The guard keeps a click on the tab already shown from restarting its coroutine.
            if(!LevelSelect.Singleton.IsGameBuckets)
                LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowGameLevels());
        }
        else if(action == "MyLevels") {
            if(!LevelSelect.Singleton.IsMyBuckets)
                LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowMyLevels(true));
        }
        else if(action == "LevelPortal") {
            if(!LevelSelect.Singleton.IsLevelPortal)
                LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowLevelPortal());
        }
        else if(action == "NewestLevels") {
            // These tabs are passed the opposite of their current shown state, so the argument is
            // true only when the list is not showing yet.
            LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowNewestLevels(!LevelSelect.Singleton.IsNewestLevels));
        }
        else if(action == "TopRatedLevels") {
            LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowTopRatedLevels(!LevelSelect.Singleton.IsTopRatedLevels));
        }
        else if(action == "SavedLevels") {
            if(!LevelSelect.Singleton.IsSavedBuckets)
                LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowSavedLevels(true));
        }
        else if(action == "SearchLevels") {
            LevelSelect.Singleton.StartCoroutine(LevelSelect.Singleton.ShowSearchLevels(!LevelSelect.Singleton.IsSearchLevels));
        }
        else if(action == "NewLevel") {
            LevelSelect.Singleton.CreateNewLevel();
        }
        else if(action == "LevelListInput") {
            LevelSelect.Singleton.LevelListInput();
        }
        else if(action == "deleteLevel") {
            LevelSelect.Singleton.DeleteLevel();
        }
        else if(action == "newsTab") {
            News news = FindObjectOfType(typeof(News)) as News;
            if(news != null)
                news.ToggleBanner();
        }
        else if(action == "newsBanner") {
            News news = FindObjectOfType(typeof(News)) as News;
            if(news != null)
                news.BannerClick();
        }
	}
    
    public void ResetGame() {
		// Prefs are cleared first; the LevelSelect reset, bucket reload, move to the Tutorial
		// level and progress bar setup all run after the clear.
		ClearAllPrefs.ClearPrefs();
        LevelSelect.Singleton.levelPortalTutorialShown = false;
        LevelSelect.Singleton.ForceReloadBuckets();
        StartCoroutine(LevelSelect.Singleton.ShowGameLevels());
        LevelSelect.Singleton.FindAndChangeToLevel("Tutorial");
        BucketProgressBar.Singleton.Initialize();
    }
    
    private void ToggleMusic() {
        if(Options.MusicEnabled) {
            Options.MusicEnabled = false;
            // FadeMusic is started by name so StopCoroutine("FadeMusic") can halt a fade still in
            // progress before one in the other direction begins.
            StopCoroutine("FadeMusic");
            StartCoroutine("FadeMusic", false);
            musicToggleRenderer.material = optionOff;
        }
        else {
            Options.MusicEnabled = true;
            StopCoroutine("FadeMusic");
            StartCoroutine("FadeMusic", true);
            musicToggleRenderer.material = optionOn;
        }
	}
    
    private void ToggleGameCenter() {
        // Does nothing when the option is unavailable, so the toggle material stays as it was.
        if(Options.GameCenterAvailable) {
	        if(Options.GameCenterEnabled) {
	            Options.GameCenterEnabled = false;
	            gameCenterToggleRenderer.material = optionOff;
	        }
	        else {
	            Options.GameCenterEnabled = true;
	            gameCenterToggleRenderer.material = optionOn;
	        }
        }
	}
    
	public IEnumerator PlayLevel() {
        // Menu input is turned off so no second action can start during the transition; the level
        // loads only after the car throw coroutine has finished.
        guiCtrl.GenericInputEnabled = false;
        StartCoroutine(FadeMusic(false));
        FadePlane.Singleton.TargetAlpha = .5f;
        FadePlane.Singleton.AlphaLerpTime = .02f;
        yield return StartCoroutine(menuCarLauncher.Throw());
        LevelSelect.Singleton.LoadLevel("GameLevel");
	}
    
    public IEnumerator EditLevel() {
        guiCtrl.GenericInputEnabled = false;
        StartCoroutine(FadeMusic(false));
        FadePlane.Singleton.TargetAlpha = .5f;
        FadePlane.Singleton.AlphaLerpTime = .02f;
        yield return StartCoroutine(menuCarLauncher.Throw());
        LevelSelect.Singleton.LoadLevel("LevelEditorScene");
    }

    IEnumerator FadeMusic(bool up) {
        // Uses real time, so the fade keeps going when Time.timeScale is 0.
        float lastTime = Time.realtimeSinceStartup;
        float endVolume = up ? musicVolume : 0f;
        while(true) {
            // Volume moves by one unit per real second. Example: with musicVolume 0.8, a fade up
            // from 0 stops at about 0.8 seconds, once the volume passes 0.79.
            music.volume += (up ? 1 : -1) * (Time.realtimeSinceStartup-lastTime);
            lastTime = Time.realtimeSinceStartup;
            if(up && music.volume > (musicVolume - .01f) || !up && music.volume < .01f)
                break;
            yield return null;
        }
        // Sets the exact end value, because the last step can go past the target.
        music.volume = endVolume;
    }
    
    public void StartCredits() {
        StartCoroutine("ScrollCredits");
    }
    
    IEnumerator ScrollCredits() {
        Vector3 newP = scrollingCredits.position;
        // Each run starts the credits at y = -17, whatever position they had before.
        newP.y = -17;
        scrollingCredits.position = newP;
        while(true)
        {
            // Example: with a top height of 10 the credits travel 27 units, which takes 22.5
            // seconds at 1.2 and 4.5 seconds at 6.
            if(scrollingCredits.position.y < topHeightScrollingCredits)
            {
                Vector3 newPos = scrollingCredits.position;
                newPos.y += scrollSpeed*Time.deltaTime;
                scrollingCredits.position = newPos;
            }
            else
            {
                // Reaching the top returns to the start screen and ends the coroutine.
                guiCtrl.GoToScreen("start");
                yield break;
            }
            yield return 0;
        }
    }

	void SnuggleSwitchHandler() {
		// Does nothing on iOS, where the toggle shows the game-center on/off state instead.
		if(Utilities.IsiOS)
			return;
		// Each reference is checked for null before its material is set.
		if(gameCenterToggleRenderer != null){
        	gameCenterToggleRenderer.material = (Options.SnuggleEnabled) ? snugglePlushChar : smuggleImmigrantChar;
		}
        if(gameCenterWord != null){
	        gameCenterWord.renderer.material = (Options.SnuggleEnabled) ? snuggleWord : smuggleWord;
		}
    }

    void OnDestroy() {
		// Unsubscribes so the event no longer calls this handler after the menu is destroyed; the
		// null check covers the case where the controller is already gone.
		if(PersistentGameController.singleton!=null)
		{
        	PersistentGameController.singleton.SnuggleEvent -= SnuggleSwitchHandler;
		}
    }
}
