/*
 * Plays the sheep clip as a one-shot on the player UI's audio source whenever Sound is called.
 */
using UnityEngine;

public class SheepAnimEvent : MonoBehaviour {
    AudioSource audioSource;
    public AudioClip sheep;

    void Start () {
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
	}


    public void Sound() {
        audioSource.PlayOneShot(sheep);
    }
}
