/*
 * Animation-event receiver for a scripted spiderman: it passes Shot to the SneakPlay manager,
 * moves the object along negative X at 1.3 units per second between SlideOn and SlideOff, and
 * plays its sound clips. When library is set, the manager lookup in Start is skipped.
 */
using UnityEngine;

public class SpidermanAnimEvents : MonoBehaviour
{
    SneakPlay manager;
    bool slide;

    AudioSource audioSource;
    public AudioClip panicSound;
    public AudioClip footstepSound;
    public AudioClip idleSound;
    public AudioClip dropToGround;

    public bool library;

    void Start()
    {
        if (!library)
        {
            // The leading slash makes Find match only a root-level object named SneakPlayManager.
            manager = GameObject.Find("/SneakPlayManager").GetComponent<SneakPlay>();
        }

        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (slide)
        {
            transform.position = new Vector3(transform.position.x - 1.3f * Time.deltaTime, transform.position.y, transform.position.z);
        }
    }

    public void Shot()
    {
        manager.GunShot();
    }

    public void SlideOn()
    {
        slide = true;
    }

    public void SlideOff()
    {
        slide = false;
    }

    public void FootStep()
    {
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(footstepSound);
    }

    public void PanicSound()
    {
        // Played at volume scale 2.2, louder than the other clips here.
        audioSource.PlayOneShot(panicSound, 2.2f);
    }

    public void IdleSound()
    {
        audioSource.PlayOneShot(idleSound);
    }

    public void LandingSound()
    {
        audioSource.PlayOneShot(dropToGround);
    }
}
