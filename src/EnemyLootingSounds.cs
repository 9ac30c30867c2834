/*
 * Plays random looting clips in a self-renewing loop: StartSound runs PlaySound, which waits a
 * random delay, plays the rolled clip, re-rolls and starts the next round. Update applies the
 * latest rolled pitch to the AudioSource every frame. PlayAnotherSound adds one extra random clip
 * after 0.3 seconds, and StopThisScript ends every coroutine and disables the component.
 */
using UnityEngine;
using System.Collections;

public class EnemyLootingSounds : MonoBehaviour {

    AudioSource audioSource;

   public AudioClip sound01;
   public AudioClip sound02;
   public AudioClip sound03;
   public AudioClip sound04;
   public AudioClip sound05;
   public AudioClip sound06;
   public AudioClip sound07;
   public AudioClip sound08;
   public AudioClip sound09;
   public AudioClip sound10;

        float pitch; 
        float timing;
        int soundFX;

	int soundFX2;

	void Start () {
        Randomize();
        // Assigned in Start, so StartSound and PlayAnotherSound rely on Start having run.
        audioSource = gameObject.GetComponent<AudioSource>();
    }
	
	// Update is called once per frame



	void Update () {
        audioSource.pitch = pitch;
    }

    void Randomize()
    {
        // The integer range gives 0 to 10; 0 matches no branch in PlaySound, so that round plays
        // nothing.
        soundFX = Random.Range(0, 11);
        pitch =  Random.Range(0.90f, 1.10f);
        // Float overload, so the delay is any value from 0.8 to 4 seconds.
        timing = Random.Range(0.8f, 4);


    }

    public void StartSound()
    {
 
        StartCoroutine(PlaySound());
        
    }
	public void StopThisScript ()
	{
		StopAllCoroutines ();
		StopAllCoroutines ();
		StopAllCoroutines ();
		StopAllCoroutines ();
		StopAllCoroutines ();
		StopAllCoroutines ();
		// Disabling stops Update, so the pitch is no longer refreshed.
		enabled = false;


	}

	public void PlayAnotherSound ()
	{
		StartCoroutine (PlaySound2 ());
	}


    public IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(timing);
        if (soundFX ==1)
        {
            audioSource.PlayOneShot(sound01,1);
        }
        if (soundFX == 2)
        {
            audioSource.PlayOneShot(sound02, 1);
        }
        if (soundFX == 3)
        {
            audioSource.PlayOneShot(sound03, 1);
        }
        if (soundFX == 4)
        {
            audioSource.PlayOneShot(sound04, 1);
        }
        if (soundFX == 5)
        {
            audioSource.PlayOneShot(sound05, 1);
        }
        if (soundFX == 6)
        {
            audioSource.PlayOneShot(sound06, 1);
        }
        if (soundFX == 7)
        {
            audioSource.PlayOneShot(sound07, 1);
        }
        if (soundFX == 8)
        {
            audioSource.PlayOneShot(sound08, 1);
        }
        if (soundFX == 9)
        {
            audioSource.PlayOneShot(sound09, 1);
        }
        if (soundFX == 10)
        {
            audioSource.PlayOneShot(sound10, 1);
        }
        // Rolling here sets the clip, pitch and delay for the next round.
        Randomize();
		yield return new WaitForSeconds (0.1f);
        // Each round starts a fresh coroutine, so one StartSound call keeps looping until
        // StopThisScript; a second call runs a second loop alongside it.
        StartSound();
    }

	public IEnumerator PlaySound2()
	{
		// The range is 0 to 11; 0 and 11 match no branch and stay silent.
		soundFX2 = Random.Range(0, 12);
		yield return new WaitForSeconds(0.3f);
		if (soundFX2 ==1)
		{
			audioSource.PlayOneShot(sound01,1);
		}
		if (soundFX2 == 2)
		{
			audioSource.PlayOneShot(sound02, 1);
		}
		if (soundFX2 == 3)
		{
			audioSource.PlayOneShot(sound03, 1);
		}
		if (soundFX2 == 4)
		{
			audioSource.PlayOneShot(sound04, 1);
		}
		if (soundFX2 == 5)
		{
			audioSource.PlayOneShot(sound05, 1);
		}
		if (soundFX2 == 6)
		{
			audioSource.PlayOneShot(sound06, 1);
		}
		if (soundFX2 == 7)
		{
			audioSource.PlayOneShot(sound07, 1);
		}
		if (soundFX2 == 8)
		{
			audioSource.PlayOneShot(sound08, 1);
		}
		if (soundFX2 == 9)
		{
			audioSource.PlayOneShot(sound09, 1);
		}
		if (soundFX2 == 10)
		{
			audioSource.PlayOneShot(sound10, 1);
		}
	}
}
