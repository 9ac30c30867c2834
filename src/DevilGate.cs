/*
 * A gate that is opened by a timed sequence and stays open through saved progress. Start renames
 * it to "DoorToDevilRoom" if devilGateUnlocked is already set. UnlockDevilGate sets the player's
 * interacting animation and runs PlugSequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DevilGate : MonoBehaviour {

    private AudioSource audioSource;
    public AudioClip unlockSound;
    private Animator playerAnim;
    private PauzeGame pauze;

	// Use this for initialization
	void Start () {
		
		if(ProgressManager.instance.data.devilGateUnlocked == true)
        {
            gameObject.name = "DoorToDevilRoom";
        }
        audioSource = GetComponent<AudioSource>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        pauze = ProgressManager.instance.gameObject.GetComponent<PauzeGame>();
    }

    /// <summary>
    /// Caches are filled in Start, so this must not be called before Start has run.
    /// </summary>
    public void UnlockDevilGate()
    {
        playerAnim.SetBool("isInteracting", true);
        StartCoroutine(PlugSequence());
    }

    /// <summary>
    /// Pauses for the whole 1.4 s (0.5 + 0.4 + 0.5): it renames the gate, saves its flags and plays
    /// the sound at half volume, then ends the interaction animation, then unpauses.
    /// </summary>
    private IEnumerator PlugSequence()
    {
        pauze.pauzeOn();
        yield return new WaitForSeconds(0.5f);
        gameObject.name =("DoorToDevilRoom");
        ProgressManager.instance.data.devilGateUnlocked = true;
        ProgressManager.instance.data.devilDoorLocked = false;
        audioSource.PlayOneShot(unlockSound, 0.5f);
        yield return new WaitForSeconds(0.4f);
        playerAnim.SetBool("isInteracting", false);
        yield return new WaitForSeconds(0.5f);
        pauze.pauzeOff();
    }
}
