/*
 * Runs a dialogue when the player walks into this trigger, and a second dialogue when
 * CompleteQuest is called, which also removes inventory item 11. Start enables the trigger only if
 * cutscene03_3 has played, the pier leg dialogue has not, and item 11 is active; in that case it
 * also marks the puppet shop as changed. Each dialogue pauses the game, routes text to the
 * subtitles object, advances lines on fixed timers with optional voice clips, then restores the
 * normal text target and unpauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PierLegQuest : MonoBehaviour {
    private PuppetShopMenu shopMenu;
    private BoxCollider boxCol;
    private ActivateTextAtLine activateText;
    private TextBoxManager textBox;
    private PauzeGame pauze;
    private Settings settings;
    private AlisaMovement movement;
    private WeaponControl weapon;
    private Animator playerAnim;
    private AudioSource audioSource;
    public AudioClip voice01;
    public AudioClip voice02;
    public AudioClip voice03;
    public AudioClip voice04;
    public AudioClip voice04Pol;
    public AudioClip giveLegSound;

    private InventoryItems itemList;

    void Start () {
        shopMenu = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().shopMenu;
        boxCol = GetComponent<BoxCollider>();
        activateText = GetComponent<ActivateTextAtLine>();
        textBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        settings = ProgressManager.instance.GetComponent<Settings>();
        itemList = GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>();
        // Otherwise the collider is disabled, so OnTriggerEnter cannot start the first dialogue
        // during this scene load.
        if (ProgressManager.instance.data.cutscene03_3 && !ProgressManager.instance.data.pierLegDialogue && itemList.itemList[11].activeSelf) {
            shopMenu.shopchanged = true;
        } else {
            boxCol.enabled = false;
        }

        movement = GameObject.FindWithTag("Player").GetComponent<AlisaMovement>();
        weapon = movement.GetComponent<WeaponControl>();
        playerAnim = movement.GetComponentInChildren<Animator>();

        audioSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter (Collider col) {
        // Entering during a quick turn, reload, weapon swap or dodge is ignored while the collider
        // stays enabled, so the dialogue can only start on a later entry.
        if (!movement.quickTurning && !weapon.isReloading) {
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap")) {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold")) {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging")) {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand")) {
                            if (col.gameObject.tag == "Player") {
                                pauze.pauzeOn();
                                StartCoroutine(StartDialogue());
                                // The flag is saved at once, before the dialogue ends, and the
                                // collider is disabled so the dialogue cannot start twice.
                                ProgressManager.instance.data.pierLegDialogue = true;
                                boxCol.enabled = false;
                            }
                        }
                    }
                }
            }
        }
    }

    private IEnumerator StartDialogue () {
        // Subtitles receive the lines for the duration; the closing lines switch back to the Text
        // object before unpausing, and that order has to be kept.
        textBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(0.2f);
        activateText.ActivateText();
        // Voice clips play only when settings.voice is 0; the text advances on the same timers
        // either way.
        if (settings.voice == 0) {
            audioSource.PlayOneShot(voice01, 1.5f);
        }
        yield return new WaitForSeconds(1.8f);
        // Lines advance by incrementing currentLine directly, so the number of increments must
        // match the dialogue's line range.
        activateText.theTextBox.currentLine++;
        if (settings.voice == 0) {
            audioSource.PlayOneShot(voice02, 1.35f);
        }
        yield return new WaitForSeconds(2.1f);
        activateText.theTextBox.currentLine++;
        if (settings.voice == 0) {
            audioSource.PlayOneShot(voice03, 1.35f);
        }
        yield return new WaitForSeconds(1.6f);
        activateText.theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        pauze.pauzeOff();
    }

    public void CompleteQuest () {
        ProgressManager.instance.data.pierLegDialogue = true;
        ProgressManager.instance.data.eliseQuest = 5;
        ProgressManager.instance.data.bladesModUnlocked = true;
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[11].SetActive(false);
        activateText.startLine = 326;
        activateText.endLine = 326;
        pauze.pauzeOn();
        StartCoroutine(StartDialogue02());
        // Cleared 0.8 seconds later inside StartDialogue02, after the hand-over sound.
        playerAnim.SetBool("isInteracting", true);
    }

    private IEnumerator StartDialogue02 () {
        textBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(0.4f);
        audioSource.PlayOneShot(giveLegSound, 1);
        yield return new WaitForSeconds(0.4f);
        playerAnim.SetBool("isInteracting", false);
        activateText.ActivateText();
        if (settings.voice == 0) {
            // Picks the voice clip from shopchanged, which Start sets true under the same
            // conditions that enable the trigger.
            if (shopMenu.shopchanged) {
                audioSource.PlayOneShot(voice04, 1.35f);
            } else {
                audioSource.PlayOneShot(voice04Pol, 1.35f);
            }
        }
        yield return new WaitForSeconds(1.65f);
        activateText.theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        pauze.pauzeOff();
    }
}
