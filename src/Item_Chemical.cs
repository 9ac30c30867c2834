/*
 * Key item for chemicals. It works like the bomb item: Update keeps its title visible exactly
 * while selected, and UseItem locks the keys menu and clears its selection. It then fades and
 * calls one of two Interaction methods depending on the type field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item_Chemical : KeyItemFunction
{
    private Interaction interact;
    private Animator fadeControl;
    private ProgressManager progress;
    /// <summary>
    /// Selects which chemical is used: 0 calls UseChemical_A, and any other value calls
    /// UseChemical_C.
    /// </summary>
    public int type;

    private void Start()
    {
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
    }

    private void Update()
    {
        // The title's visibility follows selected, and SetActive is called only when the two
        // differ.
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
        // The keys menu is locked and its selection cleared so that it ignores input while the
        // coroutine waits.
        keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
        keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        StartCoroutine(UseMenuItem());
    }

    private IEnumerator UseMenuItem()
    {
        fadeControl.SetBool("Fade", true);
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 0.8f);
        yield return new WaitForSeconds(0.25f);

        selected = false;

        // Only type 0 uses chemical A. For example, a type of 1 or 2 falls through to
        // UseChemical_C.
        if (type == 0)
        {
            interact.UseChemical_A();
        }
        else
        {
            interact.UseChemical_C();
        }

        // The keys menu and title are hidden after the chemical is used. The fade is left on.
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
