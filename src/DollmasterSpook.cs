/*
 * Shows the dollmaster object as a one-time scare. It fires when the archive door 2 flag is set,
 * the scare flag is not, this object's camera is active and the game is not paused. It then
 * records the scare in the saved data, shows the object and plays a sound. It hides the object
 * again once its animation has run past its end and the sound has stopped.
 */
using UnityEngine;

public class DollmasterSpook : MonoBehaviour
{
    public GameObject dollmaster;
    public GameObject myCam;

    Animator anim;
    PauzeGame pauze;

    AudioSource audioSource;
    public AudioClip hideSound;

    void Start()
    {
        anim = dollmaster.GetComponent<Animator>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        audioSource = dollmaster.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (ProgressManager.instance.data.archiveDoor2Unlocked && !ProgressManager.instance.data.dollmasterSpook && myCam.activeSelf && !pauze.pauzed)
        {
            ProgressManager.instance.data.dollmasterSpook = true;
            dollmaster.SetActive(true);
            audioSource.PlayOneShot(hideSound, 0.3f);
        }

        if (dollmaster.activeSelf)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !audioSource.isPlaying)
            {
                dollmaster.SetActive(false);
            }
        }
    }
}
