/*
 * Plays sounds through the object's AudioSource, and is reached through Singleton once Awake has
 * run. One overload overlays a one-shot clip, and the other replaces the source's clip, loop,
 * volume and pitch before playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public static AudioManager Singleton;
	
	void Awake() {
		Singleton = this;
	}
	
	public void Play(AudioClip clip) {
		audio.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Setting the clip and calling Play replaces whatever this source was playing.
	/// </summary>
	public void Play(AudioClip clip, bool loop, float volume, float pitch) {
		AudioSource source = audio;
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}
}
