/*
 * Plays the dropSound clips by index, so the array needs at least five entries. Drop01 plays clip
 * 0 with the source's settings unchanged. Drop02 to Drop05 first lower the shared AudioSource
 * volume by 0.05 and pick a pitch from 0.9 to 1.1. That volume change stays on the source, so
 * calling all four leaves it 0.2 lower.
 */
using UnityEngine;

public class ObjectDropSounds : MonoBehaviour
{
    public AudioClip[] dropSound;

    private AudioSource audioSource;

    // Start is called before the first frame update
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Drop01()
    {
        audioSource.PlayOneShot(dropSound[0]);
    }

    public void Drop02()
    {
        audioSource.volume -= 0.05f;
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(dropSound[1]);
    }
    public void Drop03()
    {
        audioSource.volume -= 0.05f;
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(dropSound[2]);
    }
    public void Drop04()
    {
        audioSource.volume -= 0.05f;
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(dropSound[3]);
    }
    public void Drop05()
    {
        audioSource.volume -= 0.05f;
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(dropSound[4]);
    }
}
