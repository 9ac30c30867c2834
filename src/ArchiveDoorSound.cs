/*
 * Plays the gate-opening clip once on the assigned audio source.
 */
using UnityEngine;

public class ArchiveDoorSound : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip openGate;

	public void Open()
    {
		audioSource.PlayOneShot(openGate); 
    }
}
