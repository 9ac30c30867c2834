/*
 * Handles the red hat entry in the keys menu. Update shows its title only while selected. UseItem
 * locks the menu, clears its selection and starts a coroutine. The coroutine fades the screen,
 * plays the sound, waits 0.25 s, calls Interaction.UseRedHat and then hides the menu and title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Item_RedHat : KeyItemFunction
{
    private Interaction interact;
    private Animator fadeControl;
    private ProgressManager progress;

    private void Start()
    {
        // Each lookup runs once, in Start, and throws a null reference if no object has that tag
        // in the scene.
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
    }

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
        interact.UseRedHat();
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
