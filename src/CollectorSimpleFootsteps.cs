/*
 * Loops the walk clip, replaying it on the attached audio source whenever nothing is playing.
 */
using UnityEngine;

public class CollectorSimpleFootsteps : MonoBehaviour
{
    AudioSource source;
    public AudioClip walkSound;
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!source.isPlaying)
        {
            source.PlayOneShot(walkSound);
        }
    }
}
