/*
 * Handles three treasure doors, chosen by whatDoor as 0, 1 or 2. Start reads each door's saved
 * unlock flag from ProgressManager and, if it is set, renames the door and shows its teeth object
 * so it reappears unlocked. UnlockDoor, called from outside, starts PlugSequence: it pauses the
 * game, saves the unlock, renames the door, plays the sounds and then resumes the game. Start must
 * run before UnlockDoor, because Start fills audioSource, playerAnim and pauze.
 */
using UnityEngine;
using System.Collections;

public class TreasureDoor : MonoBehaviour {

    //noodzakelijke waarbles
    private AudioSource audioSource;
    public AudioClip unlockSound;
    public AudioClip doorOpenSound;
    /// <summary>
    /// Any value other than 0, 1 or 2 skips all door-specific work. The unlock sound and the pause
    /// toggling still run.
    /// </summary>
    public int whatDoor;
    public GameObject myTeethObj;
    private Animator playerAnim;
    private PauzeGame pauze;

    //neemt de juiste objects in zicht
    void Start () {
	    if (whatDoor == 0)
        {
            if (ProgressManager.instance.data.funTreasureUnlocked == true)
            {
                gameObject.name = "DoorObject";
                myTeethObj.SetActive(true);
                GetComponent<Animator>().SetTrigger("Open");

                // GetComponentsInChildren also returns the door's own Transform, so every active
                // piece of the door gets the same name.
                Transform[] children = GetComponentsInChildren<Transform>();
                foreach(Transform child in children)
                {
                    child.name = "DoorObject";
                }
            }
        }
        //als de deur al open is krijgt die de naam waarmee je de scene in kunt
        else if (whatDoor == 1)
        {
            if (ProgressManager.instance.data.deepTreasureUnlocked == true)
            {
                gameObject.name = "DoorToDeepTreasure";
                myTeethObj.SetActive(true);
            }
        }
        else if (whatDoor == 2)
        {
            if (ProgressManager.instance.data.gardenTreasure == true)
            {
                gameObject.name = "DoorToGardenTreasure";
                myTeethObj.SetActive(true);
            }
        }
        // These lookups come after the branches, so they run for every door, whether it is locked
        // or not.
        audioSource = GetComponent<AudioSource>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        pauze = ProgressManager.instance.gameObject.GetComponent<PauzeGame>();
    }

    public void UnlockDoor()
    {
        playerAnim.SetBool("isInteracting", true);
        StartCoroutine(PlugSequence());
    }

    IEnumerator PlugSequence()
    {
        // The pause covers the whole sequence: 0.5 + 0.4 + 0.5 = 1.4 seconds, plus 0.2 seconds for
        // door 0, until pauzeOff.
        pauze.pauzeOn();
        yield return new WaitForSeconds(0.5f);

        //dit deel van de if-statement bekijkt welke deur het is en slaat op dat die ontgrendeld is in de ProgressManager
        if (whatDoor == 0)
        {
            gameObject.name = "DoorObject";
            // The unlocked and locked flags are both written, so they stay opposite. Start checks
            // only the unlocked flag.
            ProgressManager.instance.data.funTreasureUnlocked = true;
            ProgressManager.instance.data.funTreasureLocked = false;
            myTeethObj.SetActive(true);

            Transform[] children = GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                child.name = "DoorObject";
            }
        }
        else if (whatDoor == 1)
        {
            gameObject.name = "DoorToDeepTreasure";
            ProgressManager.instance.data.deepTreasureUnlocked = true;
            ProgressManager.instance.data.deepTreasureLocked = false;
            myTeethObj.SetActive(true);
        }
        else if (whatDoor == 2)
        {
            gameObject.name = "DoorToGardenTreasure";
            ProgressManager.instance.data.gardenTreasure = true;
            ProgressManager.instance.data.gardenTreasureLocked = false;
            myTeethObj.SetActive(true);
        }
        
        audioSource.PlayOneShot(unlockSound);
        yield return new WaitForSeconds(0.4f);
        // This clears the isInteracting flag that UnlockDoor set.
        playerAnim.SetBool("isInteracting", false);

        yield return new WaitForSeconds(0.5f);
        // Only door 0 plays its open animation here. Doors 1 and 2 only get a new name.
        if (whatDoor == 0)
        {
            GetComponent<Animator>().SetTrigger("Open");
            audioSource.PlayOneShot(doorOpenSound);
            yield return new WaitForSeconds(0.2f);

        }
        pauze.pauzeOff();
    }
}
