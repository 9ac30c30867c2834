/*
 * Plays a timed title card: StartSequence fades in a black backdrop with an impact sound and may
 * grant an achievement. Sequence then shows cc and then ay for 2.2 s each and loads Stockroom01
 * about 16.4 s after the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MidGameTitle : MonoBehaviour
{
	public GameObject cc;
	public GameObject ay;

	public GameObject blackBG;
	public Animator anim;

	public AudioClip titleImpact;
	public AudioClip doorClose;

	public void StartSequence()
	{
		EventSystem.current.SetSelectedGameObject(null);
		anim.speed = 5;
		anim.SetBool("Fade",true);
		StartCoroutine(Sequence());
		blackBG.SetActive(true);
		GetComponent<AudioSource>().PlayOneShot(titleImpact);

		// The achievement is granted only when collectorsRetreated is exactly 3 and an
		// AchievementManager instance exists.
		if(ProgressManager.instance.data.collectorsRetreated == 3)
		{
			if(AchievementManager.instance != null)
			{
				AchievementManager.instance.EliteSoldier();
			}
		}
	}

	IEnumerator Sequence(){
		yield return new WaitForSeconds(2.7f);
		anim.speed = .2f;
		anim.SetBool("Fade",false);
		yield return new WaitForSeconds(2.2f);
		cc.SetActive(true);
		yield return new WaitForSeconds(2.2f);
		cc.SetActive(false);
		yield return new WaitForSeconds(.5f);
		ay.SetActive(true);
		yield return new WaitForSeconds(2.2f);
		ay.SetActive(false);
		GetComponent<AudioSource>().PlayOneShot(doorClose);
		yield return new WaitForSeconds(6f);
		// Puts the tagged FadeEffect animator back to normal speed just before the scene change.
		GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().speed = 1f;
		yield return new WaitForSeconds(.6f);
		SceneManager.LoadScene("Stockroom01");

	}
}
