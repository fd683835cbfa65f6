/*
 * Draws the level list with immediate-mode GUI as a scroll view of bucket headers and level
 * buttons, sized by the settings entry that matches the current platform. SetBuckets must run
 * first: it stores the buckets, picks the window rect and sums the content height. OnGUI,
 * ScrollToLevel and GetLevelScreenHeight then walk the buckets with the same layout rules. While
 * input is enabled, Update turns mouse drags into scrolling with decaying inertia. Otherwise
 * scrollPosition is held at currentScrollPosition, which the scripted scrolls write to.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class LevelListGUI : LevelList {

	public GUISkin optionsSkin;
	
	[System.Serializable]
	public class LevelListGUISettings {
		public Platform platform;
		
		public GUIStyle levelStyle, selectedLevelStyle, bucketStyle;
	
		public Rect windowRect;
		
		[HideInInspector]
		public Rect workingWindowRect;
		
		public Rect smallerWindowRect;
	
		public Vector2 levelSize, bucketSize, bucketBackgroundOffset, levelSeparatorOffset, levelSeparatorSize, lockIconOffset, lockIconSize, medalOffset, medalSize;
	
		public float scrollDemonstrationVelocity;
	}
	
	public LevelListGUISettings[] settings;
	
	private LevelListGUISettings mySettings;
	
	public Texture2D bucketBackgroundTexture, levelSeparatorTexture, lockTexture;
	
	public Texture2D[] medalTextures;
	
	private bool smallerSize = false;
	
	void Awake () {
		useGUILayout = false;
		
		if(Utilities.IsiOS) {
			instance = this;
		}
		
		// Takes the first settings entry whose platform matches; if none matches, mySettings stays
		// null.
		for(int i=0; i<settings.Length; i++) {
			if(Utilities.platform == settings[i].platform) {
				mySettings = settings[i];
				break;
			}
		}
	}
	
	void Start() {
		levelSelect = LevelSelect.Singleton;
	}
	
	void Update() {
		if(!InputEnabled) {
			scrollPosition = currentScrollPosition;
		return;
		}
		
		// Flips y into GUI coordinates, where y grows downward, so the mouse can be tested against
		// the window rect.
		Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		// A drag starts only when the press lands inside the window; a press that began elsewhere
		// never scrolls the list.
		if(Input.GetMouseButtonDown(0) && mySettings.workingWindowRect.Contains(mousePosition)) {
			scrollVelocity = 0f;
			lastPosition = Input.mousePosition.y;
			mouseButtonDownObtained = true;
		}
		else if(Input.GetMouseButton(0) && mouseButtonDownObtained) {
			scrollPosition += deltaPosition;
		}
		else if(Input.GetMouseButtonUp(0) && mouseButtonDownObtained) {
			// The previous frame's movement becomes the fling speed for inertia.
			scrollVelocity = deltaPosition;
			timeTouchPhaseEnded = Time.time;
			mouseButtonDownObtained = false;
		}
		
		deltaPosition = Input.mousePosition.y - lastPosition;
		lastPosition = Input.mousePosition.y;
		
		// The lerp factor grows from 0 at release to 1 after inertiaDuration, so half a second
		// after release each frame halves the velocity. Once the factor reaches 1 the velocity is
		// zeroed.
		float inertiaScale = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
		scrollVelocity = Mathf.Lerp(scrollVelocity, 0f, inertiaScale);
		scrollPosition += scrollVelocity * scrollSpeedModifier * Time.deltaTime;
		
		if(inertiaScale >= 1f) {
			scrollVelocity = 0f;
		}
	}
		
	void OnGUI () {
		if(!draw) {return;}
		
		if(buckets == null) {return;}
		
		GUI.skin = optionsSkin;
		
		GUI.color = guiColor;
		
		GUI.BeginGroup(mySettings.workingWindowRect);
		
		Vector2 windowSize = new Vector2(mySettings.workingWindowRect.width, mySettings.workingWindowRect.height);
		Rect levelOptionsRect = new Rect(0, 0, windowSize.x, windowSize.y);
		Rect innerLevelOptionsRect = new Rect(0, 0, mySettings.levelSize.x, totalScrollSize);
		
		float drawPosition = 0f;
		
		// With input on, the offset returned by the scroll view is kept, so scrolling done by the
		// GUI itself feeds back into scrollPosition; with input off the view is pinned to
		// currentScrollPosition.
		if(InputEnabled) {
			scrollPosition = GUI.BeginScrollView(levelOptionsRect,
                         new Vector2(0, scrollPosition), innerLevelOptionsRect, false, false).y;
			currentScrollPosition = scrollPosition;
		} else {
			scrollPosition = currentScrollPosition;
			GUI.BeginScrollView(levelOptionsRect, new Vector2(0, scrollPosition), innerLevelOptionsRect, false, false);
		}
		
		// Numbers levels across all buckets in draw order, the same numbering selectedRow uses.
		int globalLevelCounter = 0;
		
		for(int i=0; i<buckets.Count; i++) {
			Bucket bucket = buckets[i];
			
			// A hidden bucket draws no header, but its levels are still drawn.
			if(bucket.drawInLevelList) {
				Rect bucketRect = new Rect(0f, drawPosition, mySettings.bucketSize.x, mySettings.bucketSize.y);
				bool bucketClicked = GUI.Button(new Rect(mySettings.bucketBackgroundOffset.x, drawPosition + mySettings.bucketBackgroundOffset.y, mySettings.bucketSize.x, mySettings.bucketSize.y), bucketBackgroundTexture, GUIStyle.none);
				
				if(bucketClicked && InputEnabled) {
					LevelSelect.Singleton.BucketClicked(bucket.name);
				
					// Saved so ScrollToMoreLevels can scroll relative to this header.
					scrollPositionAtBucketClickTime = scrollPosition;
				}
				
				GUI.Label(bucketRect, bucket.name, mySettings.bucketStyle);
				
				drawPosition += mySettings.bucketSize.y;
			}
			
			//Allows for the drawing of buckets with no levels
			if(bucket.levelObjects == null) {continue;}
			
			for(int j=0; j<bucket.levelObjects.Count; j++) {
				LevelObject levelObj = bucket.levelObjects[j];
				// When Snuggle is off, "Fuzzy" in a level name is shown as "Baby".
				string levelName = Options.SnuggleEnabled ? levelObj.Name : levelObj.Name.Replace("Fuzzy", "Baby");
				
				Rect levelRect = new Rect(0, drawPosition, mySettings.levelSize.x, mySettings.levelSize.y);
				
				//Only draw it if it's visible on the screen
				if(levelRect.yMax > scrollPosition && levelRect.yMin < scrollPosition + windowSize.y) {
				
					// Levels of the bucket being unlocked show as locked from
					// levelIdxInAnimatedBucket onward, so they open one by one as the animation
					// advances.
					bool buttonPushed = false;
					// Only the plain level button sets buttonPushed; clicks on the selected row or
					// on a locked level do nothing.
					if(globalLevelCounter == selectedRow) {
						GUI.Button(levelRect, levelName, mySettings.selectedLevelStyle);
						DrawLastAchievedMedal(levelObj, levelRect);
					} else if(bucket.locked || (bucket == bucketToAnimate && j >= levelIdxInAnimatedBucket)) {
						//Draw the regular level button
						GUI.Button(levelRect, "Locked", mySettings.levelStyle);
						
						//Draw the lock icon on top of it's right
						GUI.DrawTexture(new Rect(mySettings.lockIconOffset.x, levelRect.y + mySettings.lockIconOffset.y, mySettings.lockIconSize.x, mySettings.lockIconSize.y), lockTexture, ScaleMode.ScaleToFit, true);
					} else {
						//Draw the regular level button
						buttonPushed = GUI.Button(levelRect, levelName, mySettings.levelStyle);
						DrawLastAchievedMedal(levelObj, levelRect);
					}
				
				
					//If the button was pushed, record the button index and change to that level
					if(buttonPushed && InputEnabled) {
						selectedRow = globalLevelCounter;
						levelSelect.ChangeLevel(i, j);
						AudioManager.Singleton.Play(clickSound);
					}
				}
				
				if(j != bucket.levelObjects.Count - 1) {
					//We don't need the separator line under the last level in each bucket
					GUI.DrawTexture(new Rect(mySettings.levelSeparatorOffset.x, drawPosition + mySettings.levelSeparatorOffset.y, mySettings.levelSeparatorSize.x, mySettings.levelSeparatorSize.y), levelSeparatorTexture, ScaleMode.StretchToFill, true);
				}
				// Every level advances the layout whether drawn or culled, which keeps the
				// positions below it correct.
				drawPosition += mySettings.levelSize.y;
				globalLevelCounter++;
			}
			
		}
		GUI.EndScrollView();
		
		GUI.EndGroup();
	}
	
	private void DrawLastAchievedMedal(LevelObject levelObj, Rect buttonRect) {
		// No medals are drawn while LevelSelect reports IsMyBuckets.
		if(LevelSelect.Singleton.IsMyBuckets) {
			return;
		}
		
		// -1 means no medal; any other value indexes medalTextures.
		if(levelObj.LastAchievedMedalIdx != -1) {
			GUI.DrawTexture(new Rect(mySettings.medalOffset.x, buttonRect.y + mySettings.medalOffset.y, mySettings.medalSize.x, mySettings.medalSize.y), medalTextures[levelObj.LastAchievedMedalIdx], ScaleMode.ScaleToFit, true);
		}
	}
	
	/// <summary>
	/// Walks the same layout as OnGUI. After a level's height is added, drawPosition is that
	/// level's bottom edge and drawPosition minus levelSize.y is its top. Indices that match no
	/// level change nothing.
	/// </summary>
	public override void ScrollToLevel(int bucketIdx, int levelIdx, bool selectLevel, bool playAudio) {
		float drawPosition = 0f;
		
		int globalLevelCounter = 0;
		
		for(int i=0; i<buckets.Count; i++) {
			Bucket bucket = buckets[i];
			
			// Buckets hidden from the list add no header height, but their levels still add
			// height, as in OnGUI.
			if(bucket.drawInLevelList) {
				drawPosition += mySettings.bucketSize.y;
			}
			
			if(bucket.levelObjects == null) {continue;}
			
			for(int j=0; j<bucket.levelObjects.Count; j++) {
				drawPosition += mySettings.levelSize.y;
				
				if(i == bucketIdx &&
				   j == levelIdx) {
					
					//Update selected row to highlight the button
					if(selectLevel) {
						selectedRow = globalLevelCounter;
					}
					
					//Overrides the stuff below if in this mode, forces the item to be centered in the view of the scroll rect
					if(!draw) {
						// When the list isn't drawn, the level's top is centred. For example, a
						// 50-high level with its bottom at 650 and a 400-high window gives 600
						// minus 200, so 400, which is then clamped to the content height.
						float newScrollPosition = Mathf.Max(drawPosition - mySettings.levelSize.y - mySettings.workingWindowRect.height * 0.5f, 0f);
						
						newScrollPosition = Mathf.Min(newScrollPosition, totalScrollSize - mySettings.workingWindowRect.height);
					
						scrollPosition = newScrollPosition;
						currentScrollPosition = scrollPosition;
						
					} else if(drawPosition - mySettings.levelSize.y < scrollPosition) {
						float newScrollPosition = Mathf.Max(drawPosition - mySettings.levelSize.y, 0f);
					
						scrollPosition = Mathf.Min(scrollPosition, newScrollPosition);
						currentScrollPosition = scrollPosition;
					} else if(drawPosition > scrollPosition + mySettings.workingWindowRect.height) {
						// Below the view, the list scrolls just enough for the level's bottom to
						// meet the window's bottom edge.
						float newScrollPosition = Mathf.Min(drawPosition - mySettings.workingWindowRect.height, totalScrollSize);
					
						scrollPosition = Mathf.Max(scrollPosition, newScrollPosition);
						currentScrollPosition = scrollPosition;
					}
					return;
				}
				
				globalLevelCounter++;
			}
		}
	}
	
	public override void ScrollToMoreLevels () {
		// Scrolls to the offset saved at the last header click, one header height further down.
		scrollPosition = scrollPositionAtBucketClickTime + mySettings.bucketSize.y;
		currentScrollPosition = scrollPosition;
	}
	
	/// <summary>
	/// Returns the screen-space y of the level's centre, measured from the top and including the
	/// window rect's offset.
	/// </summary>
	private float GetLevelScreenHeight(int bucketIdx, int levelIdx) {
		float drawPosition = 0f;
		
		bool foundLevel = false;
		for(int i=0; i<buckets.Count; i++) {
			Bucket bucket = buckets[i];
			
			if(bucket.drawInLevelList) {
				drawPosition += mySettings.bucketSize.y;
			}
			
			if(bucket.levelObjects == null) {continue;}
			
			for(int j=0; j<bucket.levelObjects.Count; j++) {
				drawPosition += mySettings.levelSize.y;
				
				if(i == bucketIdx &&
				   j == levelIdx) {
					// For example, a bottom at 300, scroll 100, window y 50 and a 40-high level
					// give 300 - 100 + 50 - 20 = 230.
					drawPosition = drawPosition - scrollPosition + mySettings.workingWindowRect.y - mySettings.levelSize.y * 0.5f;
					foundLevel = true;
				}
				
				if(foundLevel) {break;}
			}
			
			if(foundLevel) {break;}
		}
		
		// If the level is above or below the window, it scrolls there and measures again. The
		// recursion ends once the new scroll puts the level inside the window.
		if(drawPosition < mySettings.workingWindowRect.y || drawPosition > mySettings.workingWindowRect.y + mySettings.workingWindowRect.height) {
			ScrollToLevel(bucketIdx, levelIdx, false, true);
			return GetLevelScreenHeight(bucketIdx, levelIdx);
		}
		
		return drawPosition;
	}
	
	public override void SetBuckets(List<Bucket> _buckets, bool smaller) {
		buckets = _buckets;
		// A new list has nothing highlighted yet.
		selectedRow = -1;
		
		smallerSize = smaller;
		
		mySettings.workingWindowRect = smallerSize ? mySettings.smallerWindowRect : mySettings.windowRect;
		
		// Sums the same header and level heights that OnGUI lays out, which gives the scroll view
		// its content height.
		totalScrollSize = 0f;
		for(int i=0; i<buckets.Count; i++) {
			Bucket bucket = buckets[i];
			
			if(bucket.drawInLevelList) {
				totalScrollSize += mySettings.bucketSize.y;
			}
			
			if(bucket.levelObjects != null) {
				totalScrollSize += bucket.levelObjects.Count * mySettings.levelSize.y;
			}
		}
	}
	
	public override void SnuggleChangeLevelNames () {
		//Don't do anything here
	}
	
	public override void ActivateInput() {
	}
	
	public override void RefreshLastMedalAchieved(int selectedBucketIdx, int selectedLevelIdx) {
		//don't change selected bucket/level - gui version doesn't need to do anything
	}
	
	public override void ShowGUI() {
		guiColor = Color.white;
	}
	
	public override IEnumerator FadeIn() {
		Draw = true;
		
		float startAlpha = 0f, endAlpha = 1f;
		
		float startTime = Time.time;
		float duration = 0.5f;
		
		// Alpha ramps from 0 to 1 over half a second. The final assignment makes the tint exactly
		// opaque and clears any darkness.
		guiColor = new Color(1,1,1,0);
		
		while(Time.time - startTime < duration) {
			guiColor.a = Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) /duration);
			yield return null;
		}
		
		guiColor = Color.white;
	}
	
	public override IEnumerator AnimateUnlockNewLevels() {
		// With no bucket to unlock, input is re-enabled at once.
		Bucket lastUnlockedBucket = levelSelect.GetLastUnlockedBucket();
		
		if(lastUnlockedBucket == null) {
			InputEnabled = true;
			yield break;
		} 
		
		int lastUnlockedBucketIndex = levelSelect.GetLastUnlockedBucketIndex();
		
		// Starting at 0 makes OnGUI show every level of this bucket as locked until the loop
		// reveals them.
		bucketToAnimate = lastUnlockedBucket;
		levelIdxInAnimatedBucket = 0;
		
		Camera hudCamera = GameObject.Find("/HUD/HUDCamera").GetComponent<Camera>();
		
		Quaternion rot = unlockFX.transform.rotation;
		
		for(int i=0; i<lastUnlockedBucket.levelObjects.Count; i++) {
			// Reveals level i before measuring it; GetLevelScreenHeight may scroll the list to
			// bring that level into the window.
			levelIdxInAnimatedBucket = i + 1;
			float levelScreenHeight = GetLevelScreenHeight(lastUnlockedBucketIndex, i);
			// GUI y counts from the top while ScreenToWorldPoint expects y from the bottom, so it
			// is flipped. A z of 1 places the effect one unit in front of the HUD camera.
			float yPos = Screen.height - levelScreenHeight;
			float xPos = mySettings.workingWindowRect.x + mySettings.levelSize.x * 0.5f;
			
			Vector3 worldPos = hudCamera.ScreenToWorldPoint(new Vector3(xPos, yPos, 1));
			
			Instantiate(unlockFX, worldPos, rot);
			
			// The last argument rises by 0.2 per level: 1.0, 1.2, 1.4 and so on.
			AudioManager.Singleton.Play(popSound, false, 1f, 1f + i * 0.2f);
			yield return new WaitForSeconds(0.25f);
		}
		
		bucketToAnimate = null;
		levelIdxInAnimatedBucket = 0;
		
		InputEnabled = true;
	}
	
	public override IEnumerator ScrollDemonstration() {
		//Scroll up and down
		
		scrollVelocity = mySettings.scrollDemonstrationVelocity;
		
		float startTime = Time.time;
		
		while(scrollVelocity > 0.01f) {
			// The decay factor grows over 3 seconds, so the velocity drops faster each frame until
			// it falls below 0.01.
			float lerpAmount = (Time.time - startTime)/3f;
			
			scrollVelocity = Mathf.Lerp(scrollVelocity, 0f, lerpAmount);
			scrollPosition += scrollVelocity * scrollSpeedModifier * Time.deltaTime;
			currentScrollPosition = scrollPosition;
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		
		// After a one-second pause the same motion runs in the opposite direction.
		scrollVelocity = -1.0f * mySettings.scrollDemonstrationVelocity;
		
		startTime = Time.time;
		
		while(scrollVelocity < -0.01f) {
			float lerpAmount = (Time.time - startTime)/3f;
			
			scrollVelocity = Mathf.Lerp(scrollVelocity, 0f, lerpAmount);
			scrollPosition += scrollVelocity * scrollSpeedModifier * Time.deltaTime;
			currentScrollPosition = scrollPosition;
			
			yield return null;
		}
	}
}
