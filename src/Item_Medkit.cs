/*
 * Runs the medkit entry in the keys menu. When the entry becomes selected, its title is rewritten
 * with the saved medkit count before it is shown. Using it fires the child Animator's Open trigger
 * and plays a sound. It then waits 1 s, fades, and waits 0.25 s more. Finally it calls
 * Interaction.UseMedkitItem, closes the menu and takes one from the saved count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Item_Medkit : KeyItemFunction
{
    //Attributes
    private AlisaAttributes attributes;
    private Interaction interact;
    private Animator anim;
    private Animator fadeControl;

    private void Start()
    {
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        anim = GetComponentInChildren<Animator>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
    }

    private void Update()
    {
        if (!selected && myTitle.activeSelf == true)
        {
            myTitle.SetActive(false);
        }

        if (selected && myTitle.activeSelf == false)
        {
            // The text is rebuilt only when the title turns on. For example, with medkitAmount 2
            // it reads "Medkit x2", and after a use the lower count appears on the next selection.
            myTitle.GetComponent<UnityEngine.UI.Text>().text = "Medkit x" + ProgressManager.instance.data.medkitAmount;
            myTitle.SetActive(true);
        }
    }

    public override void UseItem()
    {
        anim.SetTrigger("Open");
        StartCoroutine(UseMedkit());
        keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
        keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    IEnumerator UseMedkit()
    {
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 1f);
        yield return new WaitForSeconds(1f);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.25f);
        interact.UseMedkitItem();
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
        selected = false;
        ProgressManager.instance.data.medkitAmount -= 1;
    }
}
