/*
 * Drives the whole menu scene as a user would, through MenuScene taps, clicks on drawn text, waits
 * and drags. It then checks the current screen, the selected level's info text, what the GUI drew,
 * PlayerPrefs, and the sounds or links logged as "Play ..." and "OpenURL ..." lines in the
 * captured console output. Each test starts from the fresh scene and empty PlayerPrefs that the
 * base constructor builds. Restart rebuilds the scene but keeps PlayerPrefs, which is how
 * remembered choices are checked. Setting Application.platform to OSXPlayer moves a test onto the
 * standalone paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuJobTests : MenuTest {
	[Fact]
	public void GroundTilesJoinAndCoverTheRightEdgeAfterTheCameraMoves() {
		Camera cam = Camera.main;
		// Moving the camera 300 units along z and running one frame gives the scene a chance to
		// add ground tiles; the checks below hold for whatever tiles exist after that frame.
		cam.transform.position = cam.transform.position + new Vector3(0f, 0f, 300f);
		Engine.Frame();
		
		List<GameObject> tiles = Engine.objects.FindAll(go => go.name == "tile(Clone)");
		// Sorting by z makes neighbours in the list neighbours on the ground, so each pair in the
		// loop is one seam.
		tiles.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
		for(int i = 1; i < tiles.Count; i++) {
			Vector3[] last = tiles[i - 1].GetComponent<MeshFilter>().mesh.vertices;
			Vector3[] next = tiles[i].GetComponent<MeshFilter>().mesh.vertices;
			// Vertex 3 is taken as a tile's far end. Its z plus the tile's position must equal the
			// next tile's position to three decimals: a tile at z 40 whose vertex 3 has z 20 needs
			// the next tile at 60. Its height must also equal vertex 0 of the next tile, so there
			// is neither a gap nor a step.
			Assert.Equal(tiles[i - 1].transform.position.z + last[3].z, tiles[i].transform.position.z, 3);
			Assert.Equal(last[3].y, next[0].y);
		}
		GameObject end = tiles[tiles.Count - 1];
		// Viewport x 1 is the right screen edge, and the far end of the last tile must reach at
		// least that world z.
		float rightEdge = cam.ViewportToWorldPoint(new Vector3(1f, 0f, cam.transform.position.x)).z;
		Assert.True(end.transform.position.z + end.GetComponent<MeshFilter>().mesh.vertices[3].z >= rightEdge);
	}
	
	[Fact]
	public void ClickingALevelSelectsItButLockedLevelsNeitherShowNorSelect() {
		MenuScene.Tap("startgame");
		// Clicking a level's drawn name selects it, shows the name as info text and logs the
		// levelClick sound.
		ClickOn("Fuzzy Friends");
		Assert.Equal("Fuzzy Friends", Info);
		Assert.Contains("Play levelClick", output.ToString());
		
		// Dune Hopper starts locked, so its name is not drawn, and clicking the Locked placeholder
		// keeps the old selection.
		Assert.False(IsDrawn("Dune Hopper"));
		ClickOn("Locked");
		Assert.Equal("Fuzzy Friends", Info);
		
		// With the first bucket hidden, tapping GameLevels again rebuilds the list without Border
		// Town, while First Crossing stays selectable.
		LevelSelect.Singleton.gameBuckets[0].drawInLevelList = false;
		MenuScene.Tap("GameLevels");
		Assert.False(IsDrawn("Border Town"));
		ClickOn("First Crossing");
		Assert.Equal("First Crossing", Info);
	}
	
	[Fact]
	public void CreditsReturnToStartUnlessLeftEarly() {
		MenuScene.Tap("credits");
		// The return to start must come between 25 and 30 seconds after opening credits.
		MenuScene.Wait(25f);
		Assert.Equal("credits", CurrentScreen);
		MenuScene.Wait(5f);
		Assert.Equal("start", CurrentScreen);
		
		MenuScene.Tap("credits");
		// Leaving credits early must cancel that return, so 30 seconds later the level select
		// screen is still showing.
		MenuScene.Tap("gotostart");
		MenuScene.Tap("startgame");
		MenuScene.Wait(30f);
		Assert.Equal("levelselect", CurrentScreen);
	}
	
	[Fact]
	public void MusicToggleFadesTheMusicOutAndBackIn() {
		AudioSource music = MainMenu.singleton.audio;
		MenuScene.Tap("musicToggle");
		// One second covers the whole fade: the option flips, the volume ends at 0 and the toggle
		// shows optionOff. Turning music back on ends at volume 0.8.
		MenuScene.Wait(1f);
		Assert.False(Options.MusicEnabled);
		Assert.Equal(0f, music.volume);
		Assert.Equal("optionOff", MainMenu.singleton.musicToggleRenderer.material.name);
		
		MenuScene.Tap("musicToggle");
		MenuScene.Wait(1f);
		Assert.Equal(.8f, music.volume);
	}
	
	[Fact]
	public void ThemeSwapOnStandaloneReachesEveryListener() {
		// On the standalone platform the gameCenterToggle swaps the theme instead. The first tap
		// turns SnuggleEnabled off and switches the toggle and word materials; the second tap
		// switches back and goes to the start screen.
		Application.platform = RuntimePlatform.OSXPlayer;
		MenuScene.Tap("legalimmigration");
		MenuScene.Tap("gameCenterToggle");
		Assert.False(Options.SnuggleEnabled);
		Assert.Equal("legalimmigration", CurrentScreen);
		Assert.Equal("smuggleImmigrantChar", MainMenu.singleton.gameCenterToggleRenderer.material.name);
		Assert.Equal("smuggleWord", MainMenu.singleton.gameCenterWord.renderer.material.name);
		
		MenuScene.Tap("gameCenterToggle");
		Assert.Equal("start", CurrentScreen);
		Assert.Equal("snugglePlushChar", MainMenu.singleton.gameCenterToggleRenderer.material.name);
		
		// The swapped theme also changes which level names are drawn and which sound plays when a
		// level starts.
		MenuScene.Tap("gameCenterToggle");
		MenuScene.Tap("startgame");
		Assert.True(IsDrawn("Baby Friends"));
		MenuScene.Tap("play");
		MenuScene.Wait(3f);
		Assert.Contains("Play immigrantYell", output.ToString());
	}
	
	[Fact]
	public void GameCenterToggleOnIOS() {
		// Without setting a platform, the same toggle turns GameCenterEnabled off and leaves
		// SnuggleEnabled on.
		MenuScene.Tap("gameCenterToggle");
		Assert.False(Options.GameCenterEnabled);
		Assert.True(Options.SnuggleEnabled);
		Assert.Equal("optionOff", MainMenu.singleton.gameCenterToggleRenderer.material.name);
	}
	
	[Fact]
	public void PlayLaunchesTheTruckAndLoadsTheSelectedLevel() {
		MenuScene.Tap("startgame");
		ClickOn("First Crossing");
		MenuScene.Tap("play");
		// Input is blocked as soon as play is tapped, before the launch has finished.
		Assert.False(GUIController.sharedInstance.InputEnabled);
		MenuScene.Wait(3f);
		
		// After three seconds the game level is loaded with time stopped, and the chosen name is
		// saved in PlayerPrefs under GameLevel.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("GameLevel", Application.loadedLevelName);
		Assert.Equal("First Crossing", PlayerPrefs.GetString("GameLevel"));
		string log = output.ToString();
		Assert.Contains("Play truckJump", log);
		// Exactly two numbered squeak sounds must play, and their numbers must differ.
		List<string> passengers = Regex.Matches(log, "Play animalSqueak\\d").Select(m => m.Value).ToList();
		Assert.Equal(2, passengers.Count);
		Assert.NotEqual(passengers[0], passengers[1]);
		
		// Restart keeps PlayerPrefs, so the rebuilt level list selects the saved level again.
		Restart();
		Assert.Equal("First Crossing", Info);
	}
	
	[Fact]
	public void MyLevelsAreCreatedAndDeleted() {
		MenuScene.Tap("startgame");
		MenuScene.Tap("MyLevels");
		MenuScene.Tap("NewLevel");
		// The second new level becomes the selection, and the first stays listed.
		MenuScene.Tap("NewLevel");
		Assert.True(IsDrawn("New Level 1"));
		Assert.Equal("New Level 2", Info);
		
		ClickOn("New Level 1");
		// Deleting the clicked level leaves New Level 2 selected, and the next new level reuses
		// the freed name New Level 1.
		MenuScene.Tap("deleteLevel");
		Assert.False(IsDrawn("New Level 1"));
		Assert.Equal("New Level 2", Info);
		MenuScene.Tap("NewLevel");
		Assert.Equal("New Level 1", Info);
		
		// Player-made levels are not listed among the built-in levels.
		MenuScene.Tap("GameLevels");
		Assert.True(IsDrawn("Tutorial"));
		Assert.False(IsDrawn("New Level 1"));
	}
	
	[Fact]
	public void PortalPagesSearchesKeepsAndRatesLevels() {
		MenuScene.Tap("startgame");
		// Portal lists come from the GameServer started by the base class. Mud Pit is only drawn
		// after More Levels is clicked.
		MenuScene.Tap("NewestLevels");
		Assert.True(IsDrawn("Last Stop"));
		Assert.False(IsDrawn("Mud Pit"));
		ClickOn("More Levels");
		Assert.True(IsDrawn("Mud Pit"));
		
		MenuScene.Tap("TopRatedLevels");
		// A smaller y is higher on screen, so the top rated list shows Sky Ramp, Big Air and Loop
		// the Loop in that order.
		Assert.True(Drawn("Sky Ramp").y < Drawn("Big Air").y && Drawn("Big Air").y < Drawn("Loop the Loop").y);
		
		MenuScene.Tap("SearchLevels");
		// The typed text is used as the search, and only matching levels are drawn.
		MenuScene.Type("fuzzy");
		ClickOn("Search");
		Assert.True(IsDrawn("Fuzzy Bridge"));
		Assert.False(IsDrawn("Big Air"));
		
		ClickOn("Fuzzy Mountain");
		// Voting 5 shows a rating of 4.1 rather than the vote itself, and the rated level then
		// appears among the saved levels.
		MenuScene.Tap("rate5");
		Assert.Equal("Fuzzy Mountain\nRating: 4.1", Info);
		MenuScene.Tap("SavedLevels");
		Assert.True(IsDrawn("Fuzzy Mountain"));
	}
	
	[Fact]
	public void UnlockBucketAnimatesTheNewLevelsOnce() {
		MenuScene.Tap("startgame");
		MenuScene.Tap("unlockbucket");
		// The unlock animation blocks list input, and input is enabled again within one second.
		Assert.False(LevelList.instance.InputEnabled);
		MenuScene.Wait(1f);
		
		Assert.True(LevelList.instance.InputEnabled);
		Assert.True(IsDrawn("Dry Riverbed"));
		// Three pops are logged with the pitch rising by 0.2 each time; carriage returns are
		// stripped so the check holds with either line ending.
		Assert.Contains("Play pop (pitch 1)\nPlay pop (pitch 1.2)\nPlay pop (pitch 1.4)", output.ToString().Replace("\r", ""));
		Assert.Equal("100 / 250", BucketProgressBar.Singleton.pointsText.text);
		
		// A second tap must not unlock again, so the points stay at 100.
		MenuScene.Tap("unlockbucket");
		Assert.Equal(100, PlayerPrefs.GetInt("playerPoints"));
	}
	
	[Fact]
	public void TheTenthSecretTapUnlocksEveryLevel() {
		MenuScene.Tap("startgame");
		// Nine taps leave the locked levels in place; only the tenth unlocks them all.
		for(int i = 0; i < 9; i++) {
			MenuScene.Tap("unlockAllLevelsSecret");
		}
		Assert.True(IsDrawn("Locked"));
		MenuScene.Tap("unlockAllLevelsSecret");
		Assert.False(IsDrawn("Locked"));
	}
	
	[Fact]
	public void MedalButtonsShowTheSelectedLevelsRequirements() {
		// Setting the medal before entering level select makes the Tutorial show a silver medal.
		PlayerPrefs.SetInt("medal_Tutorial", 1);
		MenuScene.Tap("startgame");
		Assert.True(IsDrawn("silverMedal"));
		
		// medal:2 shows the silver requirement, and selecting nothing shows the gold requirement
		// instead.
		MenuScene.Tap("medal:2");
		Assert.Equal("Tutorial\nSilver medal: finish in 90 seconds", Info);
		MenuScene.Tap("selectNothing");
		Assert.Equal("Tutorial\nGold medal: finish in 60 seconds", Info);
		MenuScene.Tap("medal:4");
		// The \b keeps sound names that merely begin with click out of the count; only one plain
		// click may be logged over these taps.
		Assert.Single(Regex.Matches(output.ToString(), "Play click\\b"));
	}
	
	[Fact]
	public void ResetAlertsOnIOSAndAsksOnStandalone() {
		MenuScene.Tap("startgame");
		MenuScene.Tap("unlockbucket");
		MenuScene.Wait(1f);
		ClickOn("Dune Hopper");
		
		MenuScene.Tap("resetgame");
		// The reset prompt is drawn and blocks the menu behind it, so tapping credits stays on
		// level select.
		Assert.True(IsDrawn("Reset the game? All progress will be lost."));
		MenuScene.Tap("credits");
		Assert.Equal("levelselect", CurrentScreen);
		ClickOn("Cancel");
		// Cancel keeps the 100 points earned from the unlock.
		Assert.Equal(100, PlayerPrefs.GetInt("playerPoints"));
		
		// On standalone, confirming Reset clears progress: the Tutorial is selected again, the
		// points drop to 0 of 100 and locked levels return.
		Application.platform = RuntimePlatform.OSXPlayer;
		MenuScene.Tap("resetgame");
		ClickOn("Reset");
		Assert.Equal("Tutorial", Info);
		Assert.Equal("0 / 100", BucketProgressBar.Singleton.pointsText.text);
		Assert.True(IsDrawn("Locked"));
	}
	
	[Fact]
	public void LinksOpenAtOnceOnIOSAndAfterAskingOnStandalone() {
		MenuScene.Tap("story");
		// With the platform unset, the link opens at once.
		Assert.Contains("OpenURL http://plush-game.example", output.ToString());
		
		Application.platform = RuntimePlatform.OSXPlayer;
		MenuScene.Tap("lorvevellabs");
		// On standalone no URL is opened until Open is clicked in the prompt.
		Assert.DoesNotContain("studio.example", output.ToString());
		ClickOn("Open");
		Assert.Contains("OpenURL http://studio.example", output.ToString());
	}
	
	[Fact]
	public void NewsShowsItsTextAndMarksOnlyNewerNews() {
		News news = Object.FindObjectOfType(typeof(News)) as News;
		Assert.Equal("New Levels In The Portal!", news.headerText.text);
		Assert.Equal("Build your own course in the level editor, \nshare it in the level portal and rate the \ncourses other players have made.", news.bodyText.text);
		// On the first start the built-in news is shown with its new item marker on.
		Assert.True(news.newItemNotification.enabled);
		
		// The text is split into lines. Three lines leave the header unchanged, while adding 3 as
		// a fourth line replaces it.
		CallPrivate(news, "DisplayNewsText", "Header\nBody\nhttp://banners.example/other");
		Assert.Equal("New Levels In The Portal!", news.headerText.text);
		CallPrivate(news, "DisplayNewsText", "Header\nBody\nhttp://banners.example/other\n3\n");
		Assert.Equal("Header", news.headerText.text);
		
		// After Restart the built-in news shows again with its marker off, so having seen the news
		// survives the rebuild.
		Restart();
		news = Object.FindObjectOfType(typeof(News)) as News;
		Assert.Equal("New Levels In The Portal!", news.headerText.text);
		Assert.False(news.newItemNotification.enabled);
	}
	
	[Fact]
	public void NewsTabRaisesTheBannerWithItsImageAndLink() {
		News news = Object.FindObjectOfType(typeof(News)) as News;
		MenuScene.Tap("newsTab");
		MenuScene.Wait(1f);
		// Tapping the tab raises the news to y 3 within one second, shows the banner image and
		// clears the new item marker.
		Assert.Equal(3f, news.transform.position.y, 3);
		Assert.True(news.bannerPlane.renderer.enabled);
		Assert.Equal("bannerIPAD.png", news.bannerPlane.renderer.material.mainTexture.name);
		Assert.False(news.newItemNotification.enabled);
		
		MenuScene.Tap("newsBanner");
		Assert.Contains("OpenURL http://banners.example/news/portal", output.ToString());
		
		// A second tap lowers the news to y -6 and hides the banner.
		MenuScene.Tap("newsTab");
		MenuScene.Wait(1f);
		Assert.Equal(-6f, news.transform.position.y, 3);
		Assert.False(news.bannerPlane.renderer.enabled);
	}
	
	[Fact]
	public void SupporterBadgeIsHiddenUnpaidAndShowsTheHighestTier() {
		SupporterBadge badge = SupporterBadge.singleton;
		Renderer ribbon = GameObject.Find("/start/SupporterBadge/badgeRibbon").renderer;
		// With no supporter keys in PlayerPrefs, the badge and its ribbon are hidden.
		Assert.False(badge.renderer.enabled);
		Assert.False(ribbon.enabled);
		
		PlayerPrefs.SetInt("indieSupporter", 1);
		PlayerPrefs.SetInt("hardcoreSupporter", 1);
		// The badge is refreshed after the keys are set; with both tiers set it uses the gold
		// material.
		badge.RefreshBadge();
		Assert.True(badge.renderer.enabled);
		Assert.True(ribbon.enabled);
		Assert.Equal("gold", badge.renderer.material.name);
	}
	
	[Fact]
	public void LevelItemShowsItsLockOnlyWhileVisible() {
		// Builds a bare LevelItem outside the scene, with only the text, renderers and collider
		// that the checks read.
		GameObject go = new GameObject("levelItem");
		LevelItem item = go.AddComponent<LevelItem>();
		item.levelText = go.AddComponent<TextMesh>();
		item.levelTextRenderer = new GameObject("levelText").AddComponent<Renderer>();
		item.medalRenderer = new GameObject("medal").AddComponent<Renderer>();
		item.lockRenderer = new GameObject("lock").AddComponent<Renderer>();
		item.colliderGO = new GameObject("collider");
		
		item.Locked = true;
		Assert.Equal("Locked", item.levelText.text);
		Assert.True(item.lockRenderer.enabled);
		
		item.Visible = false;
		Assert.False(item.lockRenderer.enabled);
		Assert.False(item.levelTextRenderer.enabled);
		Assert.False(item.colliderGO.active);
		// Locking while hidden keeps the lock hidden, and showing the item again brings back both
		// the lock and the collider.
		item.Locked = true;
		Assert.False(item.lockRenderer.enabled);
		
		item.Visible = true;
		Assert.True(item.lockRenderer.enabled);
		Assert.True(item.colliderGO.active);
	}
}
