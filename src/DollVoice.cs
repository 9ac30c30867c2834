/*
 * Plays the doll's voice clips on its AudioSource. Setting active makes Update play the sighting
 * line once, which starts a loop: RoamingVoice waits timer seconds, then PlayRandomVoice plays one
 * of three clips, skipping it if audio is already playing, and restarts the coroutine. The death
 * and attack voices stop playback and the loop; the pain voice only stops playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DollVoice : MonoBehaviour {

	AudioSource audioSource;

	public AudioClip seeYou;

	public AudioClip roaming01;
	public AudioClip roaming02;
	public AudioClip roaming03;

	public AudioClip pain01;

	public AudioClip death01;

	public AudioClip attack01;

	int randomVoice;
	float timer;

	PauzeGame pauze;

	public bool active;
	bool activated;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource> ();
		// The int overload gives a whole number from 3 to 8 seconds, rolled once and used for
		// every roaming pause.
		timer = Random.Range (3, 9);
	}

	void Update () {
		if (active && !activated) {
			SeeYou ();
			activated = true;
		}
	}

	// Function references

	public void SeeYou() {
		audioSource.PlayOneShot (seeYou, 1);
		StartCoroutine (RoamingVoice ());
	}

	public void PlayRandomVoice() {
		// The int overload excludes the upper bound, so the result is 1, 2 or 3, one per roaming
		// clip.
		randomVoice = Random.Range (1, 4);
		if (!audioSource.isPlaying) {
			if (randomVoice == 1) {
				audioSource.PlayOneShot (roaming01, 1);
			}
			if (randomVoice == 2) {
				audioSource.PlayOneShot (roaming02, 1);
			}
			if (randomVoice == 3) {
				audioSource.PlayOneShot (roaming03, 1);
			}
		}
		StartCoroutine (RoamingVoice ());
	}

	public void DeathVoice() {
		if (audioSource.isPlaying) {
			audioSource.Stop ();
		}
		StopAllCoroutines ();
		audioSource.PlayOneShot (death01, 1);
	}

	public void PainVoice() {
		if (audioSource.isPlaying) {
			audioSource.Stop ();
		}
		audioSource.PlayOneShot (pain01, 1);	
	}

	public IEnumerator RoamingVoice() {
		yield return new WaitForSeconds (timer);
		PlayRandomVoice ();
	}

	public void AttackVoice() {
		if (audioSource.isPlaying) {
			audioSource.Stop ();
		}
		// This ends the roaming loop. activated stays true, so only a new call to SeeYou or
		// PlayRandomVoice starts it again.
		StopAllCoroutines ();
		audioSource.PlayOneShot (attack01, 1);
	}
}
