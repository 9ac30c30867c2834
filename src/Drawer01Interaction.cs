using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Drawer01Interaction : MonoBehaviour
{
    public GameObject background;
    public Sprite next;
    public GameObject theCamera;
    public GameObject pistolObject;
    public GameObject PaperObject;
    public GameObject MainCamera;
    public GameObject keyObject;
    public GameObject noteText;
    public GameObject noteTextFrench;
    public GameObject noteTextItalian;
    public GameObject noteTextJapanese;
    TextBoxManager textBox;
    public EquipmentMenuButtons equipment;
    PauzeGame pauze;
    TipScreen tip;
    WeaponControl weapon;
    /// <summary>
    /// Only ever set to true in this class, from the saved progress flag; it picks which branch
    /// LateUpdate runs.
    /// </summary>
    public bool interactionDone;
    public AudioClip drawerSound;
    public AudioClip pickGun;
    public AudioClip pickKey;
    public AudioClip noteSound;
    AudioSource audioSource;
    Settings settings;

    /// <summary>
    /// References are looked up by tag, so objects tagged Player, PlayerUI and PersistenceManager
    /// must exist when this wakes. If a tag is missing, FindWithTag returns null and the chained
    /// GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        tip = GameObject.FindWithTag("PlayerUI").GetComponentInChildren<TipScreen>();
        audioSource = transform.GetComponent<AudioSource>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so these checks see currentLine after any
    /// change made to it in Update this frame.
    /// </summary>
    void LateUpdate()
    {
        // On a revisit this shows the drawer as already open, with the paper, on every frame.
        if (interactionDone)
        {
            background.GetComponent<Image>().sprite = next;
            PaperObject.SetActive(true);
        }

        // Reading the persisted flag here means the replay branch is used from the first frame
        // after the flag is saved, including in a later session.
        if (ProgressManager.instance.data.stockroomDrawerInteractionDone)
        {
            interactionDone = true;
        }

        if (!interactionDone)
        {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 2)
                {
                    Interaction01();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 3)
                {
                    Interaction02();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 5)
                {
                    Interaction03();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 7)
                {
                    Interaction04();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 9)
                {
                    Interaction05();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 10)
                {
                    Interaction06();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 11)
                {
                    InteractionEnd();
                }
            }
        }
        else
        {
            background.GetComponent<Image>().sprite = next;

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 2)
                {
                    Interaction01();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 3)
                {
                    InteractionSkipToEnd();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 9)
                {
                    Interaction05();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 10)
                {
                    Interaction06();
                }
            }

            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                if (textBox.currentLine == 11)
                {
                    InteractionEnd();
                }
            }
        }
    }

    /// <summary>
    /// Both camera objects are toggled so that only the close-up camera renders.
    /// </summary>
    public void Interaction01()
    {
        MainCamera.SetActive(false);
        theCamera.SetActive(true);
    }

    /// <summary>
    /// Opening the drawer reveals the pistol, paper and key models together and plays the drawer
    /// sound once.
    /// </summary>
    public void Interaction02()
    {
        background.GetComponent<Image>().sprite = next;
        pistolObject.SetActive(true);
        PaperObject.SetActive(true);
        keyObject.SetActive(true);
        audioSource.PlayOneShot(drawerSound, 1.0f);
    }

    /// <summary>
    /// Registers the pistol with the equipment menu and hides its model. It then forces weapon slot
    /// 1 on and slot 2 off, with weaponSwitched cleared.
    /// </summary>
    public void Interaction03()
    {
        audioSource.PlayOneShot(pickGun, 1.0f);
        equipment.PickedUpPPK();
        pistolObject.SetActive(false);
        weapon.weaponSwitched = false;
        weapon.weaponSlot1.SetActive(true);
        weapon.weaponSlot2.SetActive(false);
    }

    /// <summary>
    /// Dims the screen through the Animator on the FadeEffect object and enables the note text for
    /// settings.language 0 to 3. For any other value no text appears, but the dim and the sound
    /// still happen.
    /// </summary>
    public void Interaction05()
    {

        GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Dimmed", true);

        if (settings.language == 0)
        {
            noteText.SetActive(true);
        }
        else if (settings.language == 1)
        {
            noteTextFrench.SetActive(true);
        }
        else if (settings.language == 2)
        {
            noteTextItalian.SetActive(true);
        }
        else if (settings.language == 3)
        {
            noteTextJapanese.SetActive(true);
        }

        audioSource.PlayOneShot(noteSound, 1.0f);
    }

    /// <summary>
    /// Reverses Interaction05, choosing the text object by the language value as it is at this
    /// moment.
    /// </summary>
    public void Interaction06()
    {

        GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Dimmed", false);

        if (settings.language == 0)
        {
            noteText.SetActive(false);
        }
        else if (settings.language == 1)
        {
            noteTextFrench.SetActive(false);
        }
        else if (settings.language == 2)
        {
            noteTextItalian.SetActive(false);
        }
        else if (settings.language == 3)
        {
            noteTextJapanese.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the key model and sets gotKey01 on the tip screen before playing the pickup sound.
    /// </summary>
    public void Interaction04()
    {
        keyObject.SetActive(false);
        tip.gotKey01 = true;
        audioSource.PlayOneShot(pickKey, 1.0f);
    }

    /// <summary>
    /// Restores the main camera, saves the progress flag that switches later visits to the replay
    /// branch, unpauses, and defers the inventory change to ObtainItem.
    /// </summary>
    public void InteractionEnd()
    {
        MainCamera.SetActive(true);
        theCamera.SetActive(false);
        ProgressManager.instance.data.stockroomDrawerInteractionDone = true;
        pauze.pauzeOff();
        StartCoroutine(ObtainItem());
    }

    /// <summary>
    /// Writes to the shared counter directly, which skips the pistol and key lines on a replay.
    /// </summary>
    public void InteractionSkipToEnd()
    {
        textBox.currentLine = 9;
    }

    /// <summary>
    /// Same camera switch as Interaction01, but it also shows the paper.
    /// </summary>
    public void Interaction01second()
    {
        MainCamera.SetActive(false);
        theCamera.SetActive(true);
        PaperObject.SetActive(true);
    }

    /// <summary>
    /// Waits 0.01 s, then activates itemList[1] and deactivates itemList[0] of the InventoryItems
    /// on the RenderTextureSet object. After two more short waits it disables this component, so
    /// LateUpdate stops running.
    /// </summary>
    IEnumerator ObtainItem()
    {
        yield return new WaitForSeconds(0.01f);
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[1].SetActive(true);
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[0].SetActive(false);
        yield return new WaitForSeconds(0.01f);
        yield return new WaitForSeconds(0.01f);
        enabled = false;
    }
}
