/*
 * Plays one random clip from sound when a particle hits something, unless one is already playing.
 */
using UnityEngine;

public class ShellDropSounds : MonoBehaviour {

	AudioSource source;
    public AudioClip[] sound;

	private void Start () {
		source = GetComponent<AudioSource>();
	}

	void OnParticleCollision(GameObject other){
		if (!source.isPlaying) {
			source.PlayOneShot (sound[Random.Range(0, sound.Length)]);
		}
    }
}
