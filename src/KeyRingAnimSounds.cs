/*
 * Plays the key-ring jiggle clip at 0.8 volume through the PlayerUI-tagged audio source, which is
 * looked up once in Start.
 */
using UnityEngine;

public class KeyRingAnimSounds : MonoBehaviour {
	
	private AudioSource audioSource;
	public AudioClip keyRingJiggleSound;
	
	void Start()
	{
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
	}
	
	public void PlayKeyJiggleSound()
	{
		audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
	}
}
