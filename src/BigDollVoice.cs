/*
 * Voices the big doll: a repeating roaming line once it is active, plus pain and death lines that
 * cut off whatever is playing. Update starts the roaming loop once when active turns true. When
 * the EnemyController on the same object reports death, Update stops the loop and clears active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BigDollVoice : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip roamingSound;
    public AudioClip painSound;
    public AudioClip deathSound;
    int randomVoice;
    float timer;
    PauzeGame pauze;
    public bool active;
    bool roaming;

    EnemyController controller;
	// Use this for initialization
	void Start () {
        // The int overload gives whole seconds from 14 to 23.
        timer = Random.Range(14, 24);
        audioSource = GetComponent<AudioSource>();
        controller = GetComponent<EnemyController>();
	}
    void Update() {
        if (controller.enemyIsDead) {
            StopAllCoroutines();
            active = false;

        }
        // The roaming voice starts once, when the doll is first woken.
        if (active && !roaming) {
            roaming = true;
            SeeYou();
        }
    }

    public void SeeYou() {
        StartCoroutine(RoamingVoice());
    }

    public void PlayRoamingVoice() {
        // A busy source skips this line, but the next wait is still scheduled.
        if (!audioSource.isPlaying) {
            audioSource.PlayOneShot(roamingSound, 1.0f);
        }
        StartCoroutine(RoamingVoice());
    }

    public void DeathSound() {
        if (audioSource.isPlaying) {
            audioSource.Stop(); 
            }
        StopAllCoroutines();
        audioSource.PlayOneShot(deathSound, 1.0f);
    }
    public void PainSound() {
        if (audioSource.isPlaying) {
            audioSource.Stop();
        }
        audioSource.PlayOneShot(painSound, 1.0f);
    }
    public IEnumerator RoamingVoice() {
        // The new coroutine started by PlayRoamingVoice reads timer before it is re-rolled below.
        // Each wait therefore uses the previous draw: the first two waits both use the initial
        // 14–23 s value, and later ones use 7–17 s.
        yield return new WaitForSeconds(timer);
        PlayRoamingVoice();
        timer = Random.Range(7, 18);
    }

}
