/*
 * Launches the menu's car, passengers and flag. Throw pushes every rigidbody along +x when the
 * loaded level is not "GameLevel" and along -z when it is. It then plays a passenger clip and a
 * jump sound, and after 0.7 s raises the flag and plays a second clip. Finally it slows time until
 * TimeScaler.Pause. The passenger clip set follows Options.SnuggleEnabled and is picked again on
 * each SnuggleEvent, which is subscribed in Start and removed in OnDestroy. RemoveObjects destroys
 * everything once, and after that both Throw and RemoveObjects return at once.
 */
using UnityEngine;
using System.Collections;

public class MenuCarLauncher : MonoBehaviour {

	public Rigidbody car;
	public float carForce;
	
	public Rigidbody[] immigrants;
	public float immigrantForce;
	
	public GameObject flag;
	AudioClip[] passengerClips;
	public AudioClip truckJumpSound;
	
	Vector3 flagEndPos;

	public Camera cam;	
	
	public ParticleEmitter exhaustEmitter;

	public AudioClips immigrantAudioClips;
	public AudioClips animalAudioClips;
	
	bool objectsRemoved = false;
	
	public static MenuCarLauncher singleton;
	
	void Awake() {
		singleton = this;
	}
	
	// Use this for initialization
	void Start () {
		flagEndPos = flag.transform.position;
		flagEndPos.y += 14f;
		
		passengerClips = Options.SnuggleEnabled ? animalAudioClips.clips : immigrantAudioClips.clips;
		
		PersistentGameController.Singleton.SnuggleEvent += SnuggleEventHandler;
	}
	
	void OnDestroy() {
		if(singleton == this) {
			singleton = null;
		}
		
		if (PersistentGameController.singleton != null) {
			PersistentGameController.singleton.SnuggleEvent -= SnuggleEventHandler;
		}
	}
	
	void SnuggleEventHandler() {
		passengerClips = Options.SnuggleEnabled ? animalAudioClips.clips : immigrantAudioClips.clips;
	}

	public IEnumerator Throw() {
		// Once the objects are destroyed there are no rigidbodies to push, so the coroutine ends
		// here.
		if(objectsRemoved) { yield break; }
		
		cam.enabled = true;
		exhaustEmitter.enabled = true;
		
		Vector3 forceVector;
		Vector3 forcePos;
		
		if (Application.loadedLevelName != "GameLevel") {
			forceVector = new Vector3(carForce, carForce * 1.2f, 0);
			forcePos = new Vector3(50f, 0f, -10f) + new Vector3(Random.Range(-2f, 1f), 0f, 0f);
		} else {
			forceVector = new Vector3(0, carForce * 1.2f, -carForce);
			forcePos = car.transform.position + new Vector3(0, 20, 50);
		}
		car.AddForceAtPosition(forceVector, forcePos);
		
		foreach(Rigidbody immigrant in immigrants) {
			if (Application.loadedLevelName != "GameLevel") {
				immigrant.AddForceAtPosition(new Vector3(immigrantForce, immigrantForce * 1.2f, 0),
				                             immigrant.position + new Vector3(Random.Range(-1f, 1f), 0f, 0f));
			} else {
				immigrant.AddForceAtPosition(new Vector3(0, immigrantForce * 1.2f, -immigrantForce),
				                             immigrant.position + new Vector3(Random.Range(-1f, 1f), 0f, 0f));
			}
		}
		
		// sound1 plays right away with the jump sound, and sound2 plays with the flag movement.
		Sequence soundSequence = new Sequence(passengerClips.Length);
		int sound1 = soundSequence.GetNext();
		int sound2 = soundSequence.GetNext();
		
		AudioManager.Singleton.Play(passengerClips[sound1]);
		AudioManager.Singleton.Play(truckJumpSound);
		
		yield return new WaitForSeconds(.7f);
		
		iTween.MoveTo(flag, flagEndPos, .6f);
		AudioManager.Singleton.Play(passengerClips[sound2]);
		
		yield return StartCoroutine(SlowTime());
	}
	
	IEnumerator SlowTime() {
		while (Time.timeScale > .02f) {
			// fixedDeltaTime is 0.025 times timeScale, so at timeScale 0.5 it is 0.0125; the zero
			// check keeps 1 / timeScale from dividing by zero.
			Time.fixedDeltaTime = Mathf.Approximately(0, Time.timeScale) ? 0 : (.025f) / (1 / Time.timeScale);
			// Time.deltaTime is itself scaled, so each step shrinks as time slows; the loop ends
			// once timeScale is at or below 0.02.
			Time.timeScale -= 4f * Time.deltaTime;
			yield return null;
		}
		TimeScaler.Pause();
	}
	
	public void RemoveObjects() {
		if(objectsRemoved) { return; }
		
		GameObject.Destroy(car.gameObject);
		
		foreach(Rigidbody rb in immigrants) {
			GameObject.Destroy(rb.gameObject);
		}
		
		GameObject.Destroy(flag);
		
		objectsRemoved = true;
	}
}
