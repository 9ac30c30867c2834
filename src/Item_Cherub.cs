/*
 * Runs the cherub key item: while the item is selected its title stays visible, and using it locks
 * the keys menu, starts a screen fade and a sound, then after a quarter second calls the
 * interaction component's cherub action and hides the menu. The lookups in Start must finish
 * before the item is used.
 */
using UnityEngine;
using System.Collections;

public class Item_Cherub : KeyItemFunction {
    private Interaction interact;
    private Animator fadeControl;
    private ProgressManager progress;

    void Start() {
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
    }

    void Update() {
        // Each check acts only on a mismatch, so SetActive is not called every frame.
        if (!selected && myTitle.activeSelf==true) {
            myTitle.SetActive(false);
        }
        if (selected && myTitle.activeSelf==false) {
            myTitle.SetActive(true);
        }
    }

    public override void UseItem() {
        // Locking and clearing the selection first keeps other items from being chosen during the
        // delay.
        keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
        keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        StartCoroutine(UseMenuItem());
    }

    IEnumerator UseMenuItem() {
        fadeControl.SetBool("Fade", true);
        GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 0.8f);
        // The fade starts before the menu closes and the cherub action runs.
        yield return new WaitForSeconds(0.25f);
        selected = false;
        interact.UseCherub();
        keyMenuScreen.SetActive(false);
        myTitle.SetActive(false);
    }
}
