/*
 * Plays the openCharlotte or closeCharlotte clip at full volume when OpenCharlotte or
 * CloseCharlotte is called, using the AudioSource that Start caches from this GameObject.
 */
using UnityEngine;

public class CharlotteSounds : MonoBehaviour
{

    AudioSource audioSource;
    public AudioClip openCharlotte;
    public AudioClip closeCharlotte;

    // Use this for initialization
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }


    public void OpenCharlotte()
    {
        audioSource.PlayOneShot(openCharlotte, 1);
    }

    public void CloseCharlotte()
    {
        audioSource.PlayOneShot(closeCharlotte, 1);
    }
}
