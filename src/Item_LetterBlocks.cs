/*
 * Runs the letter blocks entry in the keys menu. Every frame, Update toggles the title with
 * selection and shows one, two or three block models to match
 * ProgressManager.instance.data.letterBlockCount. Using the entry locks the menu and clears its
 * selection. A coroutine then fades, plays the sound, waits 0.25 s, calls Interaction.UseMenuItem
 * and hides the menu and title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Item_LetterBlocks : KeyItemFunction
{
    //Info
    private Interaction interact;

    //Animation
    private Animator fadeControl;

    /// <summary>
    /// These are alternative models. Each count branch below activates exactly one of them and
    /// deactivates the other two.
    /// </summary>
    public GameObject oneBlock;
    public GameObject twoBlocks;
    public GameObject threeBlocks;

    // Start is called before the first frame update
    private void Start()
    {
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (!selected && myTitle.activeSelf == true)
        {
            myTitle.SetActive(false);
        }

        if (selected && myTitle.activeSelf == false)
        {
            myTitle.SetActive(true);
        }

        // Each branch fires only while its own model is inactive, so a swap happens once per
        // change rather than every frame. Example: when the count goes from 1 to 2, twoBlocks is
        // still inactive, so the second branch hides oneBlock and shows twoBlocks. A count outside
        // 1 to 3 leaves the models as they are.
        if (ProgressManager.instance.data.letterBlockCount == 1 && oneBlock.activeSelf == false)
        {
            oneBlock.SetActive(true);
            twoBlocks.SetActive(false);
            threeBlocks.SetActive(false);
        }

        if (ProgressManager.instance.data.letterBlockCount == 2 && twoBlocks.activeSelf == false)
        {
            oneBlock.SetActive(false);
            twoBlocks.SetActive(true);
            threeBlocks.SetActive(false);
        }

        if (ProgressManager.instance.data.letterBlockCount == 3 && threeBlocks.activeSelf == false)
        {
            oneBlock.SetActive(false);
            twoBlocks.SetActive(false);
            threeBlocks.SetActive(true);
        }
    }

    public override void UseItem()
    {
        keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
        keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        StartCoroutine(UseMenuItem());
    }

    IEnumerator UseMenuItem()
    {
        fadeControl.SetBool("Fade", true);
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        selected = false;
        // This calls Interaction's UseMenuItem, not the coroutine of the same name in this class.
        interact.UseMenuItem();
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
