/*
 * Plays a scripted scene only when the progress flag sandwichState is 1; otherwise the component
 * disables itself. Start gathers scene references and pauses the game. It then runs two coroutines
 * side by side: Cutscene holsters the weapon, triggers the player's "AfterSandwich" animation,
 * swaps fades, starts music and finally allows skipping, while Subtitles points the text box at
 * the subtitle field, plays the voice line and advances dialogue before unpausing. Update either
 * hands control to Skipping on the Select key or calls CutsceneEnd once the animation nearly
 * finishes. Both paths restore the weapon and set sandwichState to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AfterSandwichCutscene : MonoBehaviour
{
    private Settings settings;

    private PauzeGame pauze;

    private Transform player;
    private Animator playerAnim;
    public Animator blackBars;
    public Canvas cutsceneCanvas;

    private ActivateTextAtLine textComponent;

    private TextBoxManager theTextBox;

    private Animator fadeEffect;
    public GameObject myCamera;
    private bool skipPossible;
    //player inventory
    public int weapon; //to activate and deactivate weapon01 or 02
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;
    //player audio
    private AudioSource alisaAudio;
    public AudioClip sandwichVoice;
    //to play correct sound
    private AudioSource audioSource;
    public AudioClip closeDoorSound;






    // Start is called before the first frame update
    void Start()
    {
        // Both ending paths set the flag to 2, so on a later load the scene is not played again.
        if (ProgressManager.instance.data.sandwichState == 1)
        {
            settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
            pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
            player = GameObject.FindWithTag("Player").transform;
            playerAnim = player.GetComponentInChildren<Animator>();
            weaponControl = player.GetComponent<WeaponControl>();
            fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            textComponent = GetComponent<ActivateTextAtLine>();
            theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
            cutsceneCanvas.worldCamera = myCamera.GetComponent<Camera>();
            myCamera.SetActive(true);
            alisaAudio = player.GetComponent<AudioSource>();
            audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
            StartCutscene();
        }
        else
        {
            // Without this, Update would dereference settings and playerAnim, which are never
            // assigned on this path.
            enabled = false;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // skipPossible is set only by the last step of Cutscene. StopAllCoroutines halts both
        // Cutscene and Subtitles, so their remaining steps do not also run alongside Skipping.
        if(skipPossible && Input.GetKeyDown(settings.keys["Select"]))
        {
            skipPossible = false;
            StopAllCoroutines();
            StartCoroutine(Skipping());
        }

        //After player sheathes the sword (animation event)
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("AfterSandwich"))
        {
            // Past 75% of the clip, a late press can no longer start Skipping while the natural
            // ending at 95% is about to fire.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.75f && skipPossible)
            {
                skipPossible = false;
            }
        }

        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("AfterSandwich"))
        {
            // The sandwichState check lets CutsceneEnd run on one frame only, because CutsceneEnd
            // sets it to 2.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && ProgressManager.instance.data.sandwichState == 1)
            {
                CutsceneEnd();
                playerAnim.SetBool("isInteracting", false);
            }
        }
    }

    //Animation Events
    private void WeaponHolster()
    {
        // Checks slot 1 first. For example, if only WeaponSlot2 exists, that object is hidden and
        // weapon becomes 2. The references stay in fields because FindWithTag only returns active
        // objects, so a hidden slot could not be found again.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;
        weaponControl.enabled = false;
        if(weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01.SetActive(false);
            weapon = 1;
        }
        

    }

    private void WeaponUnholster()
    {
        // Reactivates the slot recorded by WeaponHolster, then clears the record, so a repeated
        // call reactivates nothing and only re-enables WeaponControl.
        if (weapon == 1)
        { weapon01.SetActive(true); }
        if (weapon == 2)
        { weapon02.SetActive(true); }
        weapon01 = null;
        weapon02 = null;
        weapon = 0;
        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    IEnumerator Skipping()
    {
        // Fades out first so the following jumps happen behind the fade. The two currentLine
        // increments mirror the two advances in Subtitles.
        fadeEffect.SetBool("Fade", true);
        yield return new WaitForSeconds(0.1f);
        theTextBox.currentLine++;
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        yield return new WaitForSeconds(0.4f);
        // These steps mirror CutsceneEnd and the tail of Subtitles: the bars go off, the weapon
        // returns, the voice stops, the pause lifts and the state becomes 2. The equipment menu's
        // pause block is cleared last.
        blackBars.SetBool("Fade", false);
        playerAnim.SetTrigger("CutsceneNext");
        WeaponUnholster();
        alisaAudio.Stop();
        yield return new WaitForSeconds(0.2f);
        playerAnim.SetBool("isInteracting", false);
        fadeEffect.SetBool("Fade", false);
        yield return new WaitForSeconds(0.5f);
        pauze.pauzeOff();
        pauze.softPauzed = false;
        ProgressManager.instance.data.sandwichState = 2;
        yield return new WaitForSeconds(0.2f);
        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().disablePauseMenu = false;

    }

    private void StartCutscene()
    {
        // Pause goes on before either coroutine starts. Subtitles lifts it about 9.1 s later
        // unless Skipping does so first.
        pauze.pauzeOn();
        StartCoroutine(Cutscene());
        StartCoroutine(Subtitles());
        player.Translate(Vector3.forward * 0f);
    }

    IEnumerator Cutscene()
    {
        
        // Timeline from start: holster at 1 s, animation trigger at 1.6 s, door sound and fade
        // changes at 1.8 s, music at 2.05 s, skipping enabled at 2.25 s.
        yield return new WaitForSeconds(1f);
        WeaponHolster();
        yield return new WaitForSeconds(0.6f);
        
        playerAnim.SetTrigger("AfterSandwich");
        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(closeDoorSound);
        fadeEffect.SetBool("Fade", false);
        blackBars.SetBool("Fade", true);
        yield return new WaitForSeconds(0.25f);
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlayDeepCorridorMusic();
        yield return new WaitForSeconds(0.2f);
        skipPossible = true;



    }
    private void CutsceneEnd()
    {
        // This does not lift the pause or switch the text box back; on this path only Subtitles
        // does those.
        ProgressManager.instance.data.sandwichState = 2;
        WeaponUnholster();
        blackBars.SetBool("Fade", false);
        print("Cutscene End");
    }

    IEnumerator Subtitles()
    {
        // Timeline: subtitle field at 1.1 s, voice at 2.1 s only when settings.voice is 0,
        // dialogue starts at 4.7 s, next line at 8.1 s, unpause and another line at 9.1 s, normal
        // "Text" field back at 9.2 s.
        yield return new WaitForSeconds(1.1f);
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(1f);
        if(settings.voice == 0)
        {
            alisaAudio.PlayOneShot(sandwichVoice);
        }
        yield return new WaitForSeconds(2.6f);
        textComponent.ActivateText();
        yield return new WaitForSeconds(3.4f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(1f);
        pauze.pauzeOff();
        pauze.softPauzed = false;
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
    }

}
