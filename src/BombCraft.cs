using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombCraft : MonoBehaviour {

    private PauzeGame pauze;
    private ActivateTextAtLine activateText;
    private Animator fadeEffect;
    private Animator playerAnim;

    public GameObject line01;
    public GameObject line02;
    public GameObject line03;
    public GameObject bombCase;

    public ItemIdentity bombItem;

    private AudioSource audioSource;
    public AudioClip craftSound;

    /// <summary>
    /// True only while AddingFade runs; Update uses it to keep the soft pause on.
    /// </summary>
    private bool active;
	// Use this for initialization
	void Start () {
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
         activateText = GetComponent<ActivateTextAtLine>();
        fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        CheckList();
       
	}
    /// <summary>
    /// Calls SoftPauzeOn again on every frame where pauzed is false, so nothing can release the
    /// pause partway through the craft sequence.
    /// </summary>
    private void Update()
    {
        if(active && !pauze.pauzed)
        {
            pauze.SoftPauzeOn();
        }
    }

    /// <summary>
    /// CheckList only activates lines and never hides them, so a state with fewer bits leaves
    /// earlier lines visible. For example, state 5 = 1 + 4 shows line01 and line03, while 0 or a
    /// value above 7 changes nothing.
    /// </summary>
    private void CheckList()
    {
        if(ProgressManager.instance.data.bombCraftState == 1)
        {
            line01.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 2)
        {
            line02.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 4)
        {
            line03.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 3)
        {
            line01.SetActive(true);
            line02.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 5)
        {
            line01.SetActive(true);
            line03.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 6)
        {
            line02.SetActive(true);
            line03.SetActive(true);
        }
        else if (ProgressManager.instance.data.bombCraftState == 7)
        {
            line01.SetActive(true);
            line02.SetActive(true);
            line03.SetActive(true);
            bombCase.SetActive(false);
            activateText.startLine = 238;
            activateText.endLine = 238;
        }
    }

    public void AddItem()
    {
        StartCoroutine(AddingFade());
        pauze.SoftPauzeOn();
    }

    /// <summary>
    /// CheckList runs 2.7 s in (0.2 + 0.3 + 2.2), while the fade is on, so any change to
    /// bombCraftState made before that point is shown under cover of the fade. The whole sequence
    /// lasts 3.6 s, or 3.8 s when the recipe is complete.
    /// </summary>
    private IEnumerator AddingFade()
    {
        active = true;
        playerAnim.SetBool("isInteracting", true);
        yield return new WaitForSeconds(0.2f);
        fadeEffect.SetBool("Fade", true);
        yield return new WaitForSeconds(0.3f);
        audioSource.PlayOneShot(craftSound);
        yield return new WaitForSeconds(2.2f);
        CheckList();
        yield return new WaitForSeconds(0.1f);
        fadeEffect.SetBool("Fade", false);
        yield return new WaitForSeconds(0.3f);
        playerAnim.SetBool("isInteracting", false);
        active = false;
        // Reads the state again after the fade, so completion is decided by the value at this
        // moment.
        if (ProgressManager.instance.data.bombCraftState == 7)
        {
            yield return new WaitForSeconds(0.5f);
            pauze.SoftPauzeOff();
            pauze.pauzeOff();
            TakeBomb();
            ProgressManager.instance.data.boss05Ready = true;
        }
        else {
            yield return new WaitForSeconds(0.3f);
            pauze.SoftPauzeOff();
            pauze.pauzeOff();
        }
    }

    /// <summary>
    /// Sets interactionIsActive and blocks the equipment menu before handing off to bombItem, so
    /// the player stays in an interaction and cannot open the menu while the pickup begins.
    /// </summary>
    private void TakeBomb()
    {
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().interactionIsActive = true;
        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().canOpenMenu = false;
        bombItem.StartBombPickup();
    }
}
