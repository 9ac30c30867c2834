/*
 * Drives a cabinet interaction from the dialogue line index in TextBoxManager: reaching certain
 * lines switches to a padlock puzzle camera or opens the cabinet. A reward sequence then zooms an
 * item in, waits for a key press, hands the item over and saves cabinetteUnlocked in
 * ProgressManager. Update moves through itemZoom, readyToStop and itemPick in that order, each
 * step ending on the Action or Cancel key, and the game stays paused through them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CabinetteInteract : MonoBehaviour
{
    private PauzeGame pauze;
    private Settings settings;

    public ActivateTextAtLine activateText;
    public TextBoxManager theTextBox;

    public GameObject thePuzzleCam;
    public GameObject myCam;
    public GameObject cabinetteCam;

    public Animator itemAnim;
    /// <summary>
    /// itemZoom, readyToStop and itemPick are set one after another, and each is cleared when the
    /// next is set.
    /// </summary>
    private bool itemZoom;

    private bool readyToStop;
    private bool itemPick;

    private AudioSource audioSource;
    public AudioClip pickUpItem;
    public AudioClip openCloset;

    /// <summary>
    /// Local position the zoomed item moves toward.
    /// </summary>
    Vector3 itemEndpos = new Vector3(0f, -0.04f, 0.5f);

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        activateText = this.GetComponent<ActivateTextAtLine>();
        theTextBox = activateText.theTextBox;

        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();

        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

        if (ProgressManager.instance.data.cabinetteUnlocked)
        {
            activateText.startLine = 238;
            activateText.endLine = 238;
        }
    }

    void Update()
    {
        if(theTextBox.currentLine == 246 && !thePuzzleCam.activeSelf)
        {
            thePuzzleCam.SetActive(true);
            myCam.SetActive(false);
        }

        if(theTextBox.currentLine == 247)
        {
            // Either key opens the padlock puzzle; currentLine goes back to 235 so this branch
            // stops matching.
            if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                pauze.pauzeOn();
                thePuzzleCam.GetComponentInParent<CabinettePadLock>().Activate();
                theTextBox.currentLine = 235;
            }
        }

        if(theTextBox.currentLine == 249)
        {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                thePuzzleCam.SetActive(false);
                cabinetteCam.SetActive(true);
                itemZoom = true;
                theTextBox.currentLine = 235;
                pauze.pauzeOn();

                audioSource.PlayOneShot(openCloset);
            }
        }

        if(itemZoom && !ProgressManager.instance.data.cabinetteUnlocked)
        {
            // Moves 7.5 units per second toward itemEndpos, and the Open trigger is set every
            // frame while zooming.
            itemAnim.gameObject.transform.localPosition = Vector3.MoveTowards(itemAnim.gameObject.transform.localPosition, itemEndpos, 7.5f * Time.deltaTime);
            itemAnim.SetTrigger("Open");

            // The zoom ends only when the item has arrived, the layer-0 animation is past one full
            // play (normalizedTime above 1) and not in a transition, and that state is Open.
            if (itemAnim.gameObject.transform.localPosition == itemEndpos && itemAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !itemAnim.IsInTransition(0))
            {
                if (itemAnim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
                {
                    readyToStop = true;
                    itemZoom = false;
                }
            }
        }

        if (readyToStop)
        {
            if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                myCam.SetActive(true);
                cabinetteCam.SetActive(false);

                StartCoroutine(GettingItem01());
            }

            // Pauses again every frame if something lifted the pause while the item is on display.
            if (!pauze.pauzed)
            {
                pauze.pauzeOn();
            }
        }

        if (itemPick)
        {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                itemPick = false;
                GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", false);

                StartCoroutine(GettingItem02());
            }

            if (!pauze.pauzed)
            {
                pauze.pauzeOn();
            }
        }
    }

    /// <summary>
    /// While locked, this caches the active main camera so Update can restore it later, and starts
    /// the text at 245 so the line checks in Update can follow.
    /// </summary>
    public void Activate()
    {
        if (!ProgressManager.instance.data.cabinetteUnlocked)
        {
            myCam = GameObject.FindWithTag("MainCamera");

            activateText.startLine = 245;
            activateText.endLine = 246;
        }
        activateText.ActivateText();
    }

    IEnumerator GettingItem02()
    {
        yield return new WaitForSeconds(0.3f);
        pauze.pauzeOff();

        ProgressManager.instance.data.cabinetteUnlocked = true;
        
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[4].SetActive(true);

        activateText.startLine = 238;
        activateText.endLine = 238;
        activateText.scrollingText = true;
    }

    IEnumerator GettingItem01()
    {
        GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", true);

        yield return new WaitForSeconds(0.2f);

        activateText.startLine = 250;
        activateText.endLine = 250;
        activateText.scrollingText = false;
        activateText.ActivateText();

        audioSource.PlayOneShot(pickUpItem, 1f);
        readyToStop = false;
        itemPick = true;
    }
}
