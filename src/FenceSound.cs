/*
 * Plays fence raise and lower clips on this object's AudioSource. The source is muted for two
 * seconds after Start, so calls in that window are silent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FenceSound : MonoBehaviour
{
	AudioSource audioSource;

	public AudioClip fenceUp;
	public AudioClip fenceDown;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0f;
		StartCoroutine(WaitForSound());
	}

	public void FenceUp()
	{
		// While the source reports it is playing, the call adds no second clip.
		if (!audioSource.isPlaying)
		{
			audioSource.PlayOneShot(fenceUp);
		}
	}
	public void FenceDown()
	{
		if (!audioSource.isPlaying)
		{
			audioSource.PlayOneShot(fenceDown);
		}
	}

	IEnumerator WaitForSound()
	{
		yield return new WaitForSeconds(2f);
		audioSource.volume = 1f;
	}



}
