/*
 * Base for the scrolling level list. It holds the scroll, drag and inertia state, the bucket list,
 * the selected row and the GUI tint that subclasses read and write. It also declares the scroll,
 * setup, fade and unlock-animation operations each subclass must provide. A static instance field
 * holds one shared list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class LevelList : MonoBehaviour {
	protected const float inertiaDuration = 1f;
	
	protected LevelSelect levelSelect;
	
	public float scrollSpeedModifier;
	
	protected float scrollPosition;
	protected float currentScrollPosition;
	protected float scrollPositionAtBucketClickTime;
	
	protected float deltaPosition;
	protected float lastPosition;
	
	protected List<Bucket> buckets;
	
	protected float scrollVelocity;
	protected float timeTouchPhaseEnded;
	
	/// <summary>
	/// Index of the highlighted level, counted across all buckets in order; -1 means none.
	/// </summary>
	protected int selectedRow = -1;
	
	private bool inputEnabled = false;
	/// <summary>
	/// Input counts as enabled only when this list's own flag is set and, if a shared GUIController
	/// exists, that controller's flag is set too.
	/// </summary>
	public bool InputEnabled { get { if(GUIController.sharedInstance == null) {return inputEnabled;} return GUIController.sharedInstance.InputEnabled && inputEnabled; }
		set { inputEnabled = value; 
			// Disabling input snapshots the scroll offset so subclasses can pin the list at that
			// point.
			if(! inputEnabled) {currentScrollPosition = scrollPosition;}
		} }
	
	protected bool mouseButtonDownObtained = false;
	
	protected bool draw = false;
	public virtual bool Draw { get { return draw; } set { draw = value; } }
	
	protected float darknessAmount = 0f;
	/// <summary>
	/// Darkness lowers all three colour channels together and keeps alpha, so 0.25 gives a grey of
	/// 0.75.
	/// </summary>
	public virtual float Darkness { get { return darknessAmount; } set{ darknessAmount = value; guiColor = new Color(1f - darknessAmount, 1f - darknessAmount, 1f - darknessAmount, guiColor.a); } }
	
	protected Color guiColor = new Color(1f,1f,1f,1f);
	
	
	protected float alphaAmount = 0f;
	public virtual float Alpha { get{ return alphaAmount; } set{ alphaAmount = value; guiColor = new Color(guiColor.r, guiColor.g, guiColor.b, alphaAmount); } }
	
	protected float totalScrollSize = 0f;
	
	public AudioClip clickSound, popSound;
	public GameObject unlockFX;
	protected Bucket bucketToAnimate;
	protected int levelIdxInAnimatedBucket;
	
	public abstract void ScrollToLevel(int bucketIdx, int levelIdx, bool selectLevel, bool playAudio);
	
	public abstract void ScrollToMoreLevels();
	
	public abstract void SetBuckets(List<Bucket> _buckets, bool smaller);
	
	public abstract void SnuggleChangeLevelNames();
	
	public abstract void RefreshLastMedalAchieved(int selectedBucketIdx, int selectedLevelIdx);
	
	public abstract void ActivateInput();
	public abstract void ShowGUI();
	
	public abstract IEnumerator FadeIn();
	
	public abstract IEnumerator AnimateUnlockNewLevels();
	
	public abstract IEnumerator ScrollDemonstration();
	
	public static LevelList instance;
}
