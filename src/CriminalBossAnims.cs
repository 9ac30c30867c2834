/*
 * Plays the boss's footstep and fall sounds; footsteps stop once boss04Defeated is 2, and a fall
 * adds an impact voice from this object's own AudioSource.
 */
using UnityEngine;

public class CriminalBossAnims : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip footstep;
	public AudioClip groundFall;
	private AudioSource voiceAudio;
	public AudioClip impactVoice;

	// Use this for initialization
	void Start()
	{
		voiceAudio = GetComponent<AudioSource>();
	}

	private void FootStep()
	{
		if(ProgressManager.instance.data.boss04Defeated != 2)
		{
			audioSource.PlayOneShot(footstep);
		}
	}

	private void GroundFall()
	{
		audioSource.PlayOneShot(groundFall, 1.5f);
		voiceAudio.PlayOneShot(impactVoice);
	}
}
