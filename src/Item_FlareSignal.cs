/*
 * Handles the flare signal entry in the keys menu, showing its title only while selected. Using it
 * locks the menu and clears its selection. A coroutine then fades, plays the sound at full volume
 * and waits 0.25 s. It calls Interaction.UsePrologueItem02 before clearing selected, then hides
 * the menu and title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Item_FlareSignal : KeyItemFunction
{
    private Interaction interact;
    private Animator fadeControl;

    private void Start()
    {
        // Both lookups need a tagged object in the scene when Start runs.
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
    }

    private void Update()
    {
        if(!selected && myTitle.activeSelf == true)
        {
            myTitle.SetActive(false);
        }

        if (selected && myTitle.activeSelf == false)
        {
            myTitle.SetActive(true);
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
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 1f);
        yield return new WaitForSeconds(0.25f);
        interact.UsePrologueItem02();
        selected = false;
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
