/*
 * Holds an inspector-set list of clips; MenuScene fills two of these for the menu car launcher.
 */
using UnityEngine;

public class AudioClips : MonoBehaviour {
	public AudioClip[] clips;
}
