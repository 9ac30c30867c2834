using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TorsoPuzzleInteract : MonoBehaviour {

    public GameObject thePuzzle;
    private ActivateTextAtLine activateText;
    public GameObject cogs01;
    public GameObject cogs02;
    private PauzeGame pauze;
    private Settings settings;
    private TextBoxManager theTextBox;
    public GameObject myCam;
    private Animator anim;

    private AudioSource audioSource;
    public AudioClip pickUpKey;
    public bool keyPick;

    private void Awake()
    {
        activateText = GetComponent<ActivateTextAtLine>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        theTextBox = activateText.theTextBox;
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        // On reloading a finished puzzle, this swaps cogs01 for cogs02 and sets this object's
        // collider to the opposite of cogs02's active state. That way, only one collider can be
        // interacted with.
        if (ProgressManager.instance.data.torsoPuzzleDone == true )
        {
            if (cogs01.activeSelf==true)
            {
                cogs01.SetActive(false);
                cogs02.GetComponent<BoxCollider>().enabled = true;
                if(cogs02.activeSelf==true && GetComponent<BoxCollider>().enabled == true)
                {
                    GetComponent<BoxCollider>().enabled = false;
                }
                else if (cogs02.activeSelf == false && GetComponent<BoxCollider>().enabled == false)
                {
                    GetComponent<BoxCollider>().enabled = true;
                }
            }
            
            // Same switch as the one in Update, applied right away on load when the puzzle was
            // already finished.
            if (activateText.startLine != 238 && cogs02.activeSelf == false)
            {
                activateText.startLine = 238;
                activateText.endLine = 238;
                activateText.scrollingText = true;
                GetComponent<BoxCollider>().enabled = true;
            }
            
        }
      
    }

    // Update is called once per frame
    void Update () {
        if(theTextBox.currentLine>234 && theTextBox.currentLine <= 235 && thePuzzle.activeSelf==false && 
            ProgressManager.instance.data.torsoPuzzleDone==false)
        {
            // Takes the current main camera right before disabling it; myCam keeps that reference
            // so the camera can still be found while it is inactive.
            myCam = Camera.main.gameObject;
            myCam.SetActive(false);
            thePuzzle.SetActive(true);
            EventSystem.current.SetSelectedGameObject(thePuzzle.GetComponent<TorsoPuzzle>().moveCogsButton);
            pauze.pauzeOn();
        }

        // keyPick is cleared on the first Action or Submit press, so GettingKey starts only once
        // per pickup.
        if(keyPick ==true)
        {
            if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Submit"]))
            {
                keyPick = false;
                anim.SetBool("isInteracting", false);
                StartCoroutine(GettingKey());
                // Pauses only when not already paused, so the pause is not turned on a second
                // time.
                if (pauze.pauzed == false)
                {
                    pauze.pauzeOn();
                }
            }
        }
       
         if(ProgressManager.instance.data.torsoPuzzleDone==true && activateText.startLine != 238 && cogs02.activeSelf==false)
        {
            activateText.startLine = 238;
            activateText.endLine = 238;
            activateText.scrollingText = true;
            GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Shows the text before caching the camera; Update later replaces myCam with Camera.main
    /// anyway.
    /// </summary>
    public void Activate()
    {
        activateText.ActivateText();
        myCam = GameObject.FindWithTag("MainCamera");
    }

    public void PuzzleIsDone()
    {
        activateText.startLine = 236;
        activateText.endLine = 236;
        activateText.ActivateText();
    }

    public void PickUpSound()
    {
        audioSource.PlayOneShot(pickUpKey, 1f);
    }

    /// <summary>
    /// The 0.3 s wait happens before the flag is saved, so Update's line-238 switch can only apply
    /// after the pause is released.
    /// </summary>
    private IEnumerator GettingKey()
    {
        yield return new WaitForSeconds(0.3f);
        pauze.pauzeOff();
        ProgressManager.instance.data.torsoPuzzleDone = true;
    }

}
