/*
 * Shows a badge whose material matches the supporter tier flags stored in PlayerPrefs, and hides
 * the badge and its child renderers when no flag is set. RefreshBadge can be called again after
 * those flags change, but only after Start has cached the renderer.
 */
using UnityEngine;

public class SupporterBadge : MonoBehaviour {
	
	public Material bronzeMat;
	public Material silverMat;
	public Material goldMat;
	
	bool isIndieSupporter;
	bool isSolidSupporter;
	bool isHardcoreSupporter;
	
	Renderer r;
	
	public static SupporterBadge singleton;
	
	void Awake() {
		if(singleton == null) {
			singleton = this;
		}
	}
	
	void OnDestroy() {
		if(singleton == this) {
			singleton = null;
		}
	}
	
	// Use this for initialization
	void Start () {
		r = renderer;
		
		RefreshBadge();
	}
	
	public void RefreshBadge() {
		isIndieSupporter = PlayerPrefs.GetInt("indieSupporter") > 0;
		isSolidSupporter = PlayerPrefs.GetInt("solidSupporter") > 0;
		isHardcoreSupporter = PlayerPrefs.GetInt("hardcoreSupporter") > 0;
		
		if(!isIndieSupporter && !isSolidSupporter && !isHardcoreSupporter) {
			Show(false);
		} else {
			Show(true);
		}
		
		// Later checks overwrite earlier ones, so gold beats silver and silver beats bronze.
		if(isIndieSupporter) {
			r.material = bronzeMat;
		}
		
		if(isSolidSupporter) {
			r.material = silverMat;
		}
		
		if(isHardcoreSupporter) {
			r.material = goldMat;
		}
	}
	
	
	public void Show(bool show) {
		r.enabled = show;
		
		// Iterating the transform covers only direct children.
		foreach(Transform t in transform) {
			t.renderer.enabled = show;
		}
	}
}
