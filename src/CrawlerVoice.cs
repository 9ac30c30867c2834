/*
 * Plays crawler voice clips on one AudioSource. A roaming line repeats through RoamingVoice
 * waiting `timer` seconds, calling PlayRandomVoice, which schedules RoamingVoice again. The loop
 * starts in Start when active, or through SeeYou. Death and attack sounds stop the source and all
 * coroutines, which ends the roaming loop; pain sounds interrupt only the audio.
 */
using UnityEngine;
using System.Collections;

public class CrawlerVoice : MonoBehaviour {
	public AudioSource audioSource;
	public AudioClip roaming01, roaming02;	
	public AudioClip pain01, pain02;
	public AudioClip death01, death02;
	public AudioClip attack01, attack02;
	private int randomVoice;
	private float timer;
	private PauzeGame pauze;
	public bool active;

	void Start () {
		// Integer Random.Range yields a whole number of seconds from 15 to 49, fixed for this
		// component's lifetime.
		timer = Random.Range(15,50);
		if(active)
			SeeYou();
	}

	public void SeeYou(){
		StartCoroutine(RoamingVoice());
	}

	public void PlayRandomVoice() {
		// Picks 1 or 2, since the upper bound is excluded.
		randomVoice = Random.Range (1, 3);

		// A busy source skips this line, but the loop is still rescheduled below.
		if(!audioSource.isPlaying){
			if(randomVoice == 1)
				audioSource.PlayOneShot(roaming01, 1.0f);
			if(randomVoice == 2)
				audioSource.PlayOneShot(roaming02, 1.0f);
		}
		
		StartCoroutine(RoamingVoice());
	}

	public void DeathSound01(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		// Ends the roaming loop so no roaming line follows the death sound.
		StopAllCoroutines();

		audioSource.PlayOneShot(death01, 1.0f);
	}
	public void DeathSound02(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		StopAllCoroutines();
		
		audioSource.PlayOneShot(death02, 1.0f);
	}
	public void PainSound01(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		audioSource.PlayOneShot(pain01, 1.0f);
	}
	public void PainSound02(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		audioSource.PlayOneShot(pain02, 1.0f);
	}

	public IEnumerator RoamingVoice(){
		yield return new WaitForSeconds(timer);
		PlayRandomVoice();
	}

	public void AttackSound01(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		StopAllCoroutines();
		
		audioSource.PlayOneShot(attack01, 1.0f);
	}

	public void AttackSound02(){
		if(audioSource.isPlaying)
			audioSource.Stop();
		
		StopAllCoroutines();
		
		audioSource.PlayOneShot(attack02, 1.0f);
	}

}
