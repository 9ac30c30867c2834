/*
 * Key item that, when used from the keys menu, fades the view and triggers Interaction.UseBomb. On
 * every frame, Update keeps this item's title shown exactly while it is selected. UseItem locks
 * the keys menu and clears its selection before the delayed coroutine acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_Bomb : KeyItemFunction
{
    private Interaction interact;
    private Animator fadeControl;
    private ProgressManager progress;

    private void Start()
    {
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
    }

    private void Update()
    {
        // SetActive is called only when the title's state differs from selected, so nothing
        // changes on steady frames.
        if (selected == false)
        {
            if (myTitle.activeSelf)
            {
                myTitle.SetActive(false);
            }
        }

        if (selected == true)
        {
            if (myTitle.activeSelf == false)
            {
                myTitle.SetActive(true);
            }
        }
    }

    public override void UseItem()
    {
        // The menu is locked and its selection cleared first, so the keys menu cannot act on this
        // item during the 0.25 second delay.
        keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
        keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        StartCoroutine(UseMenuItem());
    }

    private IEnumerator UseMenuItem()
    {
        // The fade is turned on here and nothing in this class turns it off again.
        fadeControl.SetBool("Fade", true);
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 0.8f);
        yield return new WaitForSeconds(0.25f);

        // The bomb is used after the view is covered, and then the keys menu and this title are
        // hidden.
        selected = false;
        interact.UseBomb();
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
