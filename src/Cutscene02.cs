/*
 * Runs a one-time in-game cutscene. It starts when the player walks into this object's trigger box
 * while not in a blocked animation state. Three timed coroutines start together: one locks the
 * player, cuts between cameras, plays the story beats and then gives control back; one shows
 * subtitles; one plays English voice lines. From 1.3 s until about 13.85 s in, the Select key
 * stops them all and runs SkippingCutscene, which jumps to the same end state. Either ending
 * readies the first weapon, wakes the enemy and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cutscene02 : MonoBehaviour
{
    GameObject player;
    Animator anim;
    public GameObject enemy;
    BoxCollider myCollision;

    public GameObject enemyGraphics;

    GameObject interaction;
    
    EquipmentMenu equipment;
    ActivateTextAtLine textComponent;
    TextBoxManager theTextBox;
    WeaponControl weaponControl;
    AlisaMovement movement;

    public Canvas blackBarsCanvas;
    /// <summary>
    /// Blocks a second start. It is never cleared, because this object is deactivated when the
    /// scene ends.
    /// </summary>
    bool cutsceneIsPlaying;

    public GameObject camera01, camera02, camera03, camera04, camera05;

    public GameObject weapon01;
    GameObject weaponSlot01;
    GameObject holsteredWeapon;

    /// <summary>
    /// skipped makes a skip run only once. readyToSkip marks the window in PlayCutscene during
    /// which skipping is allowed.
    /// </summary>
    bool skipped;
    bool readyToSkip;

    Animator fadeControl;

    AudioSource audioSource;
    public AudioClip alisa01, alisa02, alisa03, alisa04;

    MusicPlayer musicPlayer;

    Settings settings;

    /// <summary>
    /// The text box's usual Text target, stored so it can be restored after the subtitles borrow
    /// the box.
    /// </summary>
    Text originalTextComponent;

    PauseMenu pauseMenu;
    

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        anim = player.GetComponentInChildren<Animator>();
        myCollision = gameObject.GetComponent<BoxCollider>();
        interaction = GameObject.FindWithTag("RayCastPoint");
        
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        textComponent = gameObject.GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
        weaponControl = player.GetComponent<WeaponControl>();
        movement = player.GetComponent<AlisaMovement>();

        audioSource = player.GetComponent<AudioSource>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

        originalTextComponent =  GameObject.FindWithTag("Text").GetComponent<Text>();

        // Overwrites the Inspector value with the weapon object held by the equipment UI's first
        // slot.
        weapon01 = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>().PPKAtSlot01;
        weaponSlot01 = weaponControl.weaponSlot1;
        holsteredWeapon = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/PPK_Holster");

        // A false flag means the cutscene has already played, so the trigger is switched off and
        // the enemy starts outside cutscene mode.
        if(ProgressManager.instance.data.cutscene02 == false)
        {
            enemy.GetComponent<LadyDollBehaviour>().startInCutscene = false;
            gameObject.SetActive(false);
        }
        else
        {
            // Holds the enemy in its cutscene pose with both colliders off, so it cannot be hit or
            // touched until an ending turns them back on.
            enemyGraphics.GetComponent<DollAnimationEventHandler>().startInCutscene01 = true;
            enemy.GetComponent<CapsuleCollider>().enabled = false;
            enemy.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void Update()
    {
        // Reassigned every frame because the main camera changes as the camera objects are
        // toggled.
        blackBarsCanvas.worldCamera = Camera.main;

        if(Input.GetKeyDown(settings.keys["Select"]) && skipped == false && readyToSkip == true)
        {
            SkipCutscene();
            skipped = true;
        }
    }
    void SkipCutscene()
    {
        // Stops PlayCutscene, StartSubtitles and Voices on this behaviour before the skip routine
        // starts, so only the skip routine keeps running.
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();
        StartCoroutine(SkippingCutscene());
    }

    /// <summary>
    /// Clears the weaponSwitched lock set in OnTriggerEnter, then shows the drawn weapon and hides
    /// the holstered copy.
    /// </summary>
    void WeaponReady()
    {
        weaponControl.weaponSwitched = false;
        weapon01.SetActive(true);
        weaponSlot01.SetActive(true);
        anim.SetBool("equipPPK", true);
        holsteredWeapon.SetActive(false);
    }
    void OnTriggerEnter(Collider col)
    {
        // The trigger is ignored while the player is quick-turning, reloading, or in a base-layer
        // state tagged Swap or SwapHold or named Dodging or DodgeLand. The box stays enabled, so a
        // later entry can still start it.
        if(!cutsceneIsPlaying && !movement.quickTurning && !weaponControl.isReloading) {
            if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if(!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
                {
                    if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Dodging")) 
                    {
                        if(!anim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand")) 
                        {   
                            if(col.gameObject.tag == "Player")
                            {
                                // All three coroutines start in the same frame, so their waits
                                // line up: the first subtitle appears at 1 s and the first voice
                                // line at 3.35 s.
                                StartCoroutine(PlayCutscene());
                                StartCoroutine(StartSubtitles());
                                if(settings.voice == (int) Settings.Voice.English)
                                {
                                    StartCoroutine(Voices());
                                }
                                // Turning the collider off stops the trigger from firing again.
                                // Zeroing the inputs and sprint stops the locomotion blend in the
                                // middle of a step.
                                myCollision.enabled = false;
                                cutsceneIsPlaying = true;
                                movement.disabled = true;
                                weaponControl.weaponSwitched = true;
                                anim.SetFloat("inputV", 0);
                                anim.SetFloat("inputH", 0);
                                anim.SetBool("sprinting", false);
                            }
                        }   
                    }    
                }
            }
        }
    }
    IEnumerator PlayCutscene()
    {
        // The pause menu is blocked at once; the equipment menu is locked 0.1 s later.
        equipment.disablePauseMenu = true;
        yield return new WaitForSeconds(0.1f);
        equipment.canOpenMenu = false;
        player.GetComponent<CapsuleCollider>().enabled = false;

        interaction.GetComponent<Interaction>().interactionIsActive = true;

        weaponControl.disabled = true;
        yield return new WaitForSeconds(0.4f);
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", true);

        camera01.SetActive(false);
        camera02.SetActive(false);
        camera03.SetActive(true);
        player.transform.position = new Vector3(1.394f, 0.8f, -1.509f);
        player.transform.rotation = Quaternion.Euler(0,0,0);
        anim.SetBool("Cutscene02", true);
        // Cleared 1.3 s in, in the same frame the skip window opens. Any path to an ending has
        // therefore marked the cutscene as seen.
        ProgressManager.instance.data.cutscene02 = false;

        yield return new WaitForSeconds(0.8f);

        readyToSkip = true;

        yield return new WaitForSeconds(2f);

        camera03.SetActive(false);
        camera05.SetActive(true);

        // camera05 is held for 4.1 s before the player's cutscene animation is switched off.
        yield return new WaitForSeconds(4.1f);

        anim.SetBool("Cutscene02", false);

        camera05.SetActive(false);
        camera04.SetActive(true);
        
        yield return new WaitForSeconds(1.25f);
        enemyGraphics.GetComponent<Animator>().SetTrigger("LookBack");
        enemyGraphics.GetComponent<Animator>().SetBool("Cutscene01", false);
        // These are the same end coordinates that SkippingCutscene uses, so both endings leave the
        // player in the same place.
        player.transform.position = new Vector3(0.196f, 0.8f, -1.345f);

        yield return new WaitForSeconds(5f);
        // The battle song starts at 13.65 s, while skipping is still allowed for another 0.2 s.
        musicPlayer.PlayBattleSong();
        yield return new WaitForSeconds(0.2f);

        camera01.SetActive(true);
        camera04.SetActive(false);

        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);

        // The skip window closes just before control returns.
        readyToSkip = false;
 
        yield return new WaitForSeconds(0.1f);
        player.GetComponent<CapsuleCollider>().enabled = true;
        movement.disabled = false;
        weaponControl.disabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = false;

        WeaponReady();
        equipment.canOpenMenu = true;
        equipment.disablePauseMenu = false;
        enemyGraphics.GetComponent<Animator>().SetTrigger("StandUp");
        // Gives the enemy's StandUp animation 2.15 s before its AI flags and colliders come back
        // on.
        yield return new WaitForSeconds(2.15f);
        enemyGraphics.GetComponent<DollAnimationEventHandler>().startInCutscene01 = false;
        enemy.GetComponent<LadyDollBehaviour>().startInCutscene = false;
        enemy.GetComponent<CapsuleCollider>().enabled = true;
        enemy.GetComponent<BoxCollider>().enabled = true;
        gameObject.SetActive(false);
    }
    IEnumerator StartSubtitles() {

        // The shared text box is pointed at the subtitle Text; it is pointed back at the end.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(1f);
        textComponent.ActivateText();
        yield return new WaitForSeconds(2.95f);
        // Each increment advances the dialogue line: lines change at 3.95 s, 5.35 s and 8.75 s,
        // and the box is released at 8.85 s.
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.4f);
        textComponent.theTextBox.currentLine++;        
        yield return new WaitForSeconds(3.4f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(0.1f);
        theTextBox.theText = originalTextComponent;
        theTextBox.isActive = false;
    }

    IEnumerator Voices()
    {
        print("voice start");

        // A spatialBlend of 0 plays the voice lines as 2D at a fixed volume, whatever the camera
        // position. Lines play at 3.35, 4.05, 5.7 and 7.6 s.
        audioSource.spatialBlend = 0f;
        audioSource.volume = 0.68f;
        yield return new WaitForSeconds (3.35f);
        audioSource.PlayOneShot(alisa01, 1f);
        yield return new WaitForSeconds (0.7f);
        audioSource.PlayOneShot(alisa02, 1f);
        yield return new WaitForSeconds (1.65f);
        audioSource.PlayOneShot(alisa03, 1f);
        yield return new WaitForSeconds (1.9f);
        audioSource.PlayOneShot(alisa04, 1f);
        yield return new WaitForSeconds (1.5f);

        // Restores the player source's usual 3D blend and volume; SkippingCutscene sets the same
        // values.
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1f;

        print("all good");
    }


    IEnumerator SkippingCutscene()
    {
        // The screen fades out for 0.4 s before anything is changed, so the jump is hidden.
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(0.4f);

        // Stop cuts off any voice line still playing, because Voices was stopped before its own
        // reset.
        audioSource.Stop();
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1f;

        yield return new WaitForSeconds(0.2f);

        // StartSubtitles may have been stopped with a line still shown, so the text is cleared and
        // the box is restored here.
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);

        textComponent.theTextBox.theText = originalTextComponent;
        textComponent.theTextBox.DisableTextBox();
        anim.SetBool("Cutscene02", false);

        // Skip forces the player animator out of the cutscene state. The trigger is reset below so
        // it does not fire again later.
        player.GetComponentInChildren<Animator>().SetTrigger("Skip");

        // Every camera is turned off, then camera01 alone is turned on after 0.1 s, wherever the
        // cut had reached.
        camera01.SetActive(false);
        camera05.SetActive(false);
        camera04.SetActive(false);
        camera03.SetActive(false);
        camera02.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        camera01.SetActive(true);
        player.transform.position = new Vector3(0.196f, 0.8f, -1.345f);
        WeaponReady();
        yield return new WaitForSeconds(1f);
        
        fadeControl.SetBool("Fade", false);

        // A skip between 13.65 s and 13.85 s finds the battle song already playing, so it is only
        // started if it is not already the current clip.
        if(musicPlayer.audioSource.clip != musicPlayer.battleSong)
        {
            musicPlayer.PlayBattleSong();
        }

        enemyGraphics.GetComponent<Animator>().SetBool("Cutscene01", false);
        enemyGraphics.GetComponent<Animator>().SetTrigger("StandUp");

        weaponControl.disabled = false;
        player.GetComponent<CapsuleCollider>().enabled = true;

        // Movement is unlocked 0.35 s after the weapon and collider, while the fade-in plays.
        yield return new WaitForSeconds(0.35f);
        movement.disabled = false;

        interaction.GetComponent<Interaction>().interactionIsActive = false;

        equipment.canOpenMenu = true;
        equipment.disablePauseMenu = false;
        player.GetComponentInChildren<Animator>().ResetTrigger("Skip");

        yield return new WaitForSeconds(1.8f);
        // The same enemy wake-up as the end of PlayCutscene, reached 1.8 s after StandUp instead
        // of 2.15 s.
        enemyGraphics.GetComponent<DollAnimationEventHandler>().startInCutscene01 = false;
        enemy.GetComponent<LadyDollBehaviour>().startInCutscene = false;
        enemy.GetComponent<CapsuleCollider>().enabled = true;
        enemy.GetComponent<BoxCollider>().enabled = true;
        gameObject.SetActive(false);
    }
}
