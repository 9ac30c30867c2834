/*
 * Plays weapon reload sounds through the AudioSource on the object tagged AimTargeter. Each public
 * method plays one assigned clip once at full volume and takes no arguments, a form an Animator
 * animation event can call. Start must have found the source before any of these methods runs.
 */
using UnityEngine;

public class AlisaWeaponAnimSounds : MonoBehaviour
{
    AudioSource audioSource;
    public AudioClip PPK_ClipIn;
    public AudioClip PPK_ClipOut;
    public AudioClip PPK_SpringForward;
    public AudioClip PPK_SlideBack;
    public AudioClip M1_ClipIn;
    public AudioClip M1_ClipOut;
    public AudioClip M1_BoldBack;
    public AudioClip M1_BoldForward;
    public AudioClip crossbowReload;

    public AudioClip lmg_ClipOut;
    public AudioClip lmg_ClipIn;

    void Start()
    {
        // The source is looked up once. PlayOneShot layers overlapping clips, so they do not cut
        // each other off.
        audioSource = GameObject.FindWithTag("AimTargeter").GetComponent<AudioSource>();
    }

    void Update()
    {
        
    }

    public void PPK_ClipInSound()
    {
        audioSource.PlayOneShot(PPK_ClipIn, 1f);
    }

    public void PPK_ClipOutSound()
    {
        audioSource.PlayOneShot(PPK_ClipOut, 1f);
    }

    public void PPK_SpringForwardSound()
    {
        audioSource.PlayOneShot(PPK_SpringForward, 1f);
    }

    public void PPK_SlideBackSound()
    {
        audioSource.PlayOneShot(PPK_SlideBack, 1f);
    }

    public void M1_ClipInSound()
    {
        audioSource.PlayOneShot(M1_ClipIn, 1f);
    }

    public void M1_ClipOutSound()
    {
        audioSource.PlayOneShot(M1_ClipOut, 1f);
    }

    public void M1_BoldBackSound()
    {
        audioSource.PlayOneShot(M1_BoldBack, 1f);
    }

    public void M1_BoldForwardSound()
    {
        audioSource.PlayOneShot(M1_BoldForward, 1f);
    }

    public void ReloadCrossbow()
    {
        audioSource.PlayOneShot(crossbowReload, 1f);
    }

    public void LMG_ClipIn()
    {
        audioSource.PlayOneShot(lmg_ClipIn, 1f);
    }

    public void LMG_ClipOut()
    {
        audioSource.PlayOneShot(lmg_ClipOut, 1f);
    }
}
