/*
 * Plays one of four ambient clips at random intervals: Randomize picks the clip and the wait, and
 * Update advances a timer, then plays and re-rolls once the timer passes.
 */
using UnityEngine;

public class CountrySideBGFX : MonoBehaviour {
	AudioSource audioSource;

	public AudioClip windSound;
	public AudioClip ravenSound01;
	public AudioClip ravenSound02;
	public AudioClip ravenSound03;


	int sound;

	float timerEnd;
	float timer;
	// Use this for initialization
	void Start () {
		Randomize ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	

		timer = timer + 0.35f * Time.deltaTime;
		if (timer > timerEnd) 
		{
			if (sound == 0)
			{
				audioSource.PlayOneShot (windSound, 1);
			}
			if (sound == 1)
			{
				audioSource.PlayOneShot (ravenSound01, 1);
			}
			if (sound == 2)
			{
				audioSource.PlayOneShot (ravenSound02, 1);
			}
			if (sound == 3)
			{
				audioSource.PlayOneShot (ravenSound03, 1);
			}



				Randomize ();
			timer = 0;
		}

	}

	void Randomize ()
	{
		sound = Random.Range (0, 4);
		// Integer Random.Range gives timerEnd 8 to 11; at 0.35 per second that is about 23 to 31
		// seconds.
		timerEnd = Random.Range (8, 12);
	}
}
