// Stand-in for the iTween tween library: moves an object's position to a target over a time,
// easing out; a new tween on an object replaces the old one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 from, to;
	float startTime, duration;
	
	public static void MoveTo(GameObject target, Vector3 position, float time) {
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = position;
		tween.startTime = Time.time;
		tween.duration = time;
		tween.enabled = true;
	}
	
	/// <summary>
	/// Takes the target height "y" and the "time"; the only transition asked for is easeOutQuad.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		Vector3 position = target.transform.position;
		position.y = Convert.ToSingle(args["y"]);
		MoveTo(target, position, Convert.ToSingle(args["time"]));
	}
	
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}
	
	void Update() {
		float t = Mathf.Min(1f, (Time.time - startTime) / duration);
		transform.position = from + (to - from) * (t * (2f - t));
		if(t >= 1f) {
			enabled = false;
		}
	}
}
