using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// <summary>
// Chooses the level to play from the game's levels, the player's own, saved ones and the online
// level portal, and shows them through LevelList.instance
// </summary>
public class LevelSelect : MonoBehaviour {
	public static LevelSelect Singleton;
	
	private const string moreLevelsName = "More Levels";
	private static readonly string[] medalNames = { "Bronze", "Silver", "Gold" };
	
	public Animation playButtonGlowAnimation;
	public TextMesh infoText;
	public Rect searchFieldRect = new Rect(40, 200, 300, 40);
	public Rect searchButtonRect = new Rect(350, 200, 90, 40);
	
	[System.NonSerialized]
	public bool levelPortalTutorialShown = false;
	
	/// <summary>
	/// The game's levels by bucket, locked as the player's points say.
	/// </summary>
	[System.NonSerialized]
	public List<Bucket> gameBuckets;
	
	private enum View { Game, My, Saved, Portal, Newest, TopRated, Search }
	private View view;
	private List<Bucket> buckets;
	private LevelObject selected;
	private Bucket lastUnlockedBucket;
	
	/// <summary>
	/// The portal query of the paged list shown, null while there is none, and the page to fetch next.
	/// </summary>
	private string pageQuery;
	private int nextPage;
	private string searchText = string.Empty;
	
	/// <summary>
	/// The portal's requests are appended to this base URL.
	/// </summary>
	private string portalUrl = "http://levels.example/portal/";
	
	public bool IsGameBuckets { get { return view == View.Game; } }
	public bool IsMyBuckets { get { return view == View.My; } }
	public bool IsSavedBuckets { get { return view == View.Saved; } }
	public bool IsLevelPortal { get { return view >= View.Portal; } }
	public bool IsNewestLevels { get { return view == View.Newest; } }
	public bool IsTopRatedLevels { get { return view == View.TopRated; } }
	public bool IsSearchLevels { get { return view == View.Search; } }
	
	void Awake() {
		Singleton = this;
	}
	
	void Start() {
		PersistentGameController.Singleton.SnuggleEvent += SnuggleSwitchHandler;
		
		ForceReloadBuckets();
		StartCoroutine(ShowGameLevels());
		if(!FindAndChangeToLevel(PlayerPrefs.GetString("GameLevel"))) {
			FindAndChangeToLevel("Tutorial");
		}
	}
	
	void OnDestroy() {
		if(PersistentGameController.singleton != null) {
			PersistentGameController.singleton.SnuggleEvent -= SnuggleSwitchHandler;
		}
	}
	
	public void SnuggleSwitchHandler() {
		LevelList.instance.SnuggleChangeLevelNames();
	}
	
	void OnGUI() {
		if(!IsSearchLevels || !LevelList.instance.Draw) {return;}
		
		searchText = GUI.TextField(searchFieldRect, searchText);
		if(GUI.Button(searchButtonRect, "Search") && LevelList.instance.InputEnabled) {
			pageQuery = "order=newest&search=" + System.Uri.EscapeDataString(searchText);
			nextPage = 1;
			buckets[0].levelObjects.Clear();
			StartCoroutine(LoadPage(buckets[0], pageQuery, 0));
		}
	}
	
	public void ForceReloadBuckets() {
		int points = PlayerPrefs.GetInt("playerPoints");
		bool allUnlocked = PlayerPrefs.GetInt("allLevelsUnlocked") == 1;
		TextAsset levelsData = Resources.Load("Levels") as TextAsset;
		
		gameBuckets = new List<Bucket>();
		foreach(string line in levelsData.text.Split('\n')) {
			string[] fields = line.Trim().Split('|');
			if(fields[0] == "Bucket") {
				Bucket bucket = new Bucket(fields[1], new List<LevelObject>());
				bucket.pointsToUnlock = int.Parse(fields[2]);
				bucket.locked = !allUnlocked && points < bucket.pointsToUnlock;
				gameBuckets.Add(bucket);
			} else if(fields[0] == "Level") {
				int[] medals = new int[fields.Length - 2];
				for(int i=0; i<medals.Length; i++) {
					medals[i] = int.Parse(fields[i + 2]);
				}
				gameBuckets[gameBuckets.Count - 1].levelObjects.Add(new LevelObject(fields[1], medals));
			}
		}
		lastUnlockedBucket = null;
	}
	
	private void SetView(View newView, List<Bucket> newBuckets) {
		view = newView;
		buckets = newBuckets;
		pageQuery = null;
		LevelList.instance.SetBuckets(buckets, view != View.Game);
	}
	
	private IEnumerator FadeIn() {
		if(LevelList.instance.Draw) {
			yield return StartCoroutine(LevelList.instance.FadeIn());
		}
	}
	
	public IEnumerator ShowGameLevels() {
		SetView(View.Game, gameBuckets);
		if(selected != null) {
			FindAndChangeToLevel(selected.Name);
		}
		yield return StartCoroutine(FadeIn());
	}
	
	public IEnumerator ShowMyLevels(bool fadeIn) {
		SetView(View.My, NamedLevels("My Levels", "myLevels"));
		if(fadeIn) {
			yield return StartCoroutine(FadeIn());
		}
	}
	
	public IEnumerator ShowSavedLevels(bool fadeIn) {
		SetView(View.Saved, NamedLevels("Saved Levels", "savedLevels"));
		if(fadeIn) {
			yield return StartCoroutine(FadeIn());
		}
	}
	
	/// <summary>
	/// The portal's first view: the newest and the top rated levels side by side.
	/// </summary>
	public IEnumerator ShowLevelPortal() {
		Bucket newest = new Bucket("Newest Levels", new List<LevelObject>());
		Bucket topRated = new Bucket("Top Rated Levels", new List<LevelObject>());
		SetView(View.Portal, new List<Bucket> { newest, topRated });
		yield return StartCoroutine(LoadPage(newest, "order=newest", 0));
		yield return StartCoroutine(LoadPage(topRated, "order=toprated", 0));
		yield return StartCoroutine(FadeIn());
		
		if(!levelPortalTutorialShown) {
			levelPortalTutorialShown = true;
			yield return StartCoroutine(LevelList.instance.ScrollDemonstration());
		}
	}
	
	public IEnumerator ShowNewestLevels(bool show) {
		return ShowPagedLevels(show, View.Newest, "Newest Levels", "order=newest");
	}
	
	public IEnumerator ShowTopRatedLevels(bool show) {
		return ShowPagedLevels(show, View.TopRated, "Top Rated Levels", "order=toprated");
	}
	
	/// <summary>
	/// The levels are fetched when the Search button is pressed.
	/// </summary>
	public IEnumerator ShowSearchLevels(bool show) {
		return ShowPagedLevels(show, View.Search, "Search Results", null);
	}
	
	/// <summary>
	/// A list fetched a page at a time, ending in a "More Levels" bucket; hiding it goes back to
	/// the portal's first view.
	/// </summary>
	private IEnumerator ShowPagedLevels(bool show, View pagedView, string bucketName, string query) {
		if(!show) {
			yield return StartCoroutine(ShowLevelPortal());
			yield break;
		}
		Bucket bucket = new Bucket(bucketName, new List<LevelObject>());
		SetView(pagedView, new List<Bucket> { bucket, new Bucket(moreLevelsName, null) });
		if(query != null) {
			pageQuery = query;
			nextPage = 1;
			yield return StartCoroutine(LoadPage(bucket, query, 0));
		}
		yield return StartCoroutine(FadeIn());
	}
	
	private IEnumerator LoadPage(Bucket bucket, string query, int page) {
		WWW www = new WWW(portalUrl + "list?" + query + "&page=" + page);
		yield return www;
		if(Fetched(www)) {
			foreach(string levelName in www.text.Split('\n')) {
				if(levelName != string.Empty) {
					bucket.levelObjects.Add(new LevelObject(levelName, new int[0]));
				}
			}
		}
		// The list may have changed while the page was on its way.
		if(buckets.Contains(bucket)) {
			LevelList.instance.SetBuckets(buckets, true);
		}
	}
	
	private bool Fetched(WWW www) {
		if(www.error != null) {
			Debug.Log("Network error: " + www.error);
		}
		return www.error == null;
	}
	
	public void BucketClicked(string bucketName) {
		if(bucketName == moreLevelsName && pageQuery != null) {
			StartCoroutine(LoadMoreLevels());
		}
	}
	
	private IEnumerator LoadMoreLevels() {
		yield return StartCoroutine(LoadPage(buckets[0], pageQuery, nextPage++));
		LevelList.instance.ScrollToMoreLevels();
	}
	
	private List<Bucket> NamedLevels(string bucketName, string key) {
		List<LevelObject> levels = new List<LevelObject>();
		foreach(string levelName in LoadNames(key)) {
			levels.Add(new LevelObject(levelName, new int[0]));
		}
		return new List<Bucket> { new Bucket(bucketName, levels) };
	}
	
	private List<string> LoadNames(string key) {
		string names = PlayerPrefs.GetString(key);
		return names == string.Empty ? new List<string>() : new List<string>(names.Split('\n'));
	}
	
	private void SaveNames(string key, List<string> names) {
		PlayerPrefs.SetString(key, string.Join("\n", names));
	}
	
	/// <summary>
	/// A level picked in the portal is fetched and kept with the saved levels.
	/// </summary>
	public void ChangeLevel(int bucketIdx, int levelIdx) {
		selected = buckets[bucketIdx].levelObjects[levelIdx];
		infoText.text = selected.Name;
		
		if(IsLevelPortal) {
			StartCoroutine(SaveLevel(selected.Name));
		}
	}
	
	private IEnumerator SaveLevel(string levelName) {
		WWW www = new WWW(portalUrl + "level?name=" + System.Uri.EscapeDataString(levelName));
		yield return www;
		if(!Fetched(www)) {yield break;}
		
		List<string> names = LoadNames("savedLevels");
		if(!names.Contains(levelName)) {
			names.Add(levelName);
			SaveNames("savedLevels", names);
		}
		PlayerPrefs.SetString("level_" + levelName, www.text);
	}
	
	public bool FindAndChangeToLevel(string levelName) {
		for(int i=0; i<buckets.Count; i++) {
			List<LevelObject> levels = buckets[i].levelObjects;
			for(int j=0; levels != null && j<levels.Count; j++) {
				if(levels[j].Name == levelName) {
					ChangeLevel(i, j);
					LevelList.instance.ScrollToLevel(i, j, true, false);
					return true;
				}
			}
		}
		return false;
	}
	
	public void CreateNewLevel() {
		List<string> names = LoadNames("myLevels");
		int number = 1;
		while(names.Contains("New Level " + number)) {
			number++;
		}
		names.Add("New Level " + number);
		SaveNames("myLevels", names);
		
		StartCoroutine(ShowMyLevels(false));
		FindAndChangeToLevel("New Level " + number);
	}
	
	/// <summary>
	/// Deletes the selected level of the player's or the saved levels shown, then selects the first
	/// one left.
	/// </summary>
	public void DeleteLevel() {
		if(!IsMyBuckets && !IsSavedBuckets) {return;}
		
		string key = IsMyBuckets ? "myLevels" : "savedLevels";
		List<string> names = LoadNames(key);
		if(!names.Remove(selected.Name)) {return;}
		SaveNames(key, names);
		
		StartCoroutine(IsMyBuckets ? ShowMyLevels(false) : ShowSavedLevels(false));
		if(names.Count > 0) {
			FindAndChangeToLevel(names[0]);
		}
	}
	
	public void LevelListInput() {
		LevelList.instance.ActivateInput();
	}
	
	/// <summary>
	/// Medal buttons are numbered from 1; false when the selected level has no such medal.
	/// </summary>
	public bool ShowMedalData(int medalNumber) {
		if(medalNumber < 1 || medalNumber > selected.medalRequirements.Length) {
			return false;
		}
		infoText.text = selected.Name + "\n" + medalNames[medalNumber - 1] + " medal: finish in " + selected.medalRequirements[medalNumber - 1] + " seconds";
		return true;
	}
	
	public void ShowNextMedalData() {
		ShowMedalData(selected.LastAchievedMedalIdx + 2);
	}
	
	/// <summary>
	/// Only levels from the portal, which are all kept as saved levels, can be rated.
	/// </summary>
	public void RateLevel(int stars) {
		if(LoadNames("savedLevels").Contains(selected.Name)) {
			StartCoroutine(SendRating(selected.Name, stars));
		}
	}
	
	private IEnumerator SendRating(string levelName, int stars) {
		WWW www = new WWW(portalUrl + "rate?name=" + System.Uri.EscapeDataString(levelName) + "&stars=" + stars);
		yield return www;
		if(Fetched(www)) {
			infoText.text = levelName + "\nRating: " + www.text;
		}
	}
	
	public void UnlockBuckets() {
		int points = PlayerPrefs.GetInt("playerPoints");
		lastUnlockedBucket = null;
		foreach(Bucket bucket in gameBuckets) {
			if(bucket.locked && points >= bucket.pointsToUnlock) {
				bucket.locked = false;
				lastUnlockedBucket = bucket;
			}
		}
		
		// The animation finds the bucket's levels in the list shown, so it runs over the game levels only.
		if(lastUnlockedBucket != null && IsGameBuckets) {
			LevelList.instance.InputEnabled = false;
			StartCoroutine(LevelList.instance.AnimateUnlockNewLevels());
		}
	}
	
	public Bucket GetLastUnlockedBucket() {
		return lastUnlockedBucket;
	}
	
	public int GetLastUnlockedBucketIndex() {
		return gameBuckets.IndexOf(lastUnlockedBucket);
	}
	
	public void UnlockAllLevels() {
		PlayerPrefs.SetInt("allLevelsUnlocked", 1);
		foreach(Bucket bucket in gameBuckets) {
			bucket.locked = false;
		}
	}
	
	/// <summary>
	/// The scene finds the level to load under its own name in PlayerPrefs.
	/// </summary>
	public void LoadLevel(string scene) {
		PlayerPrefs.SetString(scene, selected.Name);
		Application.LoadLevel(scene);
	}
}
