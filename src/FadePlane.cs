using UnityEngine;

// <summary>
// A plane in front of the camera whose alpha follows TargetAlpha
// </summary>
public class FadePlane : MonoBehaviour {
	public static FadePlane Singleton;
	
	public float TargetAlpha;
	/// <summary>
	/// The share of the remaining way the alpha moves each frame.
	/// </summary>
	public float AlphaLerpTime;
	
	void Awake() {
		Singleton = this;
	}
	
	void Update() {
		Color color = renderer.material.color;
		color.a = Mathf.Lerp(color.a, TargetAlpha, AlphaLerpTime);
		renderer.material.color = color;
	}
}
