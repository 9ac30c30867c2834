/*
 * Shows a rope shortcut between two areas: once shortcutMade is set, the door object is renamed
 * toward the other area and the camera images switch to their alternate sprites. Start applies
 * this from saved progress. SetShortcut renames the door at once and runs a timed fade that pauses
 * the game, swaps the sprites, sets the flag and plays the rope sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShortcutManager : MonoBehaviour
{
    public GameObject doorObj;
    public Image camera01;
    public Image camera02;
    public Sprite background01;
    public Sprite background02;
    public bool isGarden;

    AudioSource audioSource;
    public AudioClip makeRopeSound;

    PauzeGame pauze;
    Animator fadeEffect;

    // Start is called before the first frame update
    void Start()
    {
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

        if (ProgressManager.instance.data.shortcutMade)
        {
            if (isGarden)
            {
                doorObj.name = "RopeToWaterHoles";
            }
            else
            {
                doorObj.name = "RopeToGarden";
            }

            camera01.sprite = background01;
            if (camera02 != null)
            {
                camera02.sprite = background02;
            }
        }
    }

    public void SetShortcut()
    {
        doorObj.name = isGarden ? "RopeToWaterHoles" : "RopeToGarden";
        StartCoroutine(MakeShortcutFade());
    }

    IEnumerator MakeShortcutFade()
    {
        pauze.pauzeOn();
        fadeEffect.SetBool("Fade", true);

        // The swap waits 0.4 seconds so it happens while the fade covers the screen; the game
        // stays paused for about 3.1 seconds in all.
        yield return new WaitForSeconds(0.4f);
        camera01.sprite = background01;
        if (camera02 != null)
            camera02.sprite = background02;
        ProgressManager.instance.data.shortcutMade = true;
        audioSource.PlayOneShot(makeRopeSound);

        yield return new WaitForSeconds(2.2f);
        fadeEffect.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);

        pauze.pauzeOff();
    }
}
