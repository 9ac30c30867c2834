/*
 * Plays the winding clip once on bombAudio when Wind is called.
 */
using UnityEngine;

public class BombWinding : MonoBehaviour {
	public AudioSource bombAudio;
	public AudioClip windingSound;

	public void Wind ()
	{
		bombAudio.PlayOneShot (windingSound);
	}
}
