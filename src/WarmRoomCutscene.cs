/*
 * Runs a scripted conversation cutscene the first time the player enters this object's trigger,
 * and keeps the room's state in step with an enemy's death and the saved progress flags. Start
 * caches scene references and leaves the trigger collider on only when the cutscene03 flag is set
 * and the enemy is already dead; Update turns it on 3 seconds after the enemy dies. OnTriggerEnter
 * starts PlayCutscene (cameras, animators, player position), StartSubtitles (text lines) and, when
 * voice is 0, Voices (audio) in the same frame. These coroutines run on fixed waits and stay in
 * sync only because they start together. Pressing Select while readyToSkip is set stops them all
 * and runs SkippingCutscene, which puts the player at targetPosition and gives back control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WarmRoomCutscene : MonoBehaviour
{

    /// <summary>
    /// The enemy's enemyIsDead flag gates the trigger, the collider names, the music and the
    /// animator of the other character.
    /// </summary>
    public StrainMan enemy;
	public Animator polAnim;
    private AlisaAttributes attributes;
    private MusicPlayer musicPlayer;
    public ActivateTextAtLine firePlace;
    private GameObject player;
	private Animator playerAnim;
    private BoxCollider myCollision;
    private GameObject interaction;
    private EquipmentMenu equipment;
    private ActivateTextAtLine textComponent;
    private TextBoxManager theTextBox;
    private WeaponControl weaponControl;
    private AlisaMovement movement;
    private Settings settings;
    private GameObject weapon01, weaponSlot01, holsteredWeapon;
    public Canvas blackBarsCanvas;
    private bool cutsceneIsPlaying;
    /// <summary>
    /// Only indices 3, 6, 7 and 8 are switched directly, so the array needs at least nine entries.
    /// </summary>
    public GameObject[] cameras;
    /// <summary>
    /// The spot where the player ends up, whether the cutscene finishes or is skipped; MovePlayer
    /// also walks the player toward it.
    /// </summary>
    public Transform targetPosition;
    /// <summary>
    /// Set only for a short part of PlayCutscene; while it is true, MovePlayer steps the player
    /// toward targetPosition each frame.
    /// </summary>
    private bool moveThePlayer;
    private Animator fadeControl;

    /// <summary>
    /// readyToSkip opens the skip window inside PlayCutscene; skipped makes sure Select starts
    /// SkippingCutscene only once.
    /// </summary>
    private bool skipped, readyToSkip;

    AudioSource audioSource;
    public AudioClip alisa01, alisa02, alisa03, alisa04, alisa06, alisa07, puppet01, puppet02, puppet03, puppet04, puppet05, puppet06;

    /// <summary>
    /// Counts seconds since the enemy died and the collider was found off; nothing in this class
    /// resets it.
    /// </summary>
    private float enableTimer;
    public GameObject shopCollider, CharlotteDoors;

    /// <summary>
    /// One-shot latches, so the music in Update starts once and the CutsceneIsDone trigger fires
    /// once, not every frame.
    /// </summary>
    private bool musicStarted;
    public Cutscene03_3 cutscene03_3;
    private bool okaySign;
    
    void Start()
    {
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        player = GameObject.FindGameObjectWithTag("Player");
		playerAnim = player.GetComponentInChildren<Animator>();
        myCollision = gameObject.GetComponent<BoxCollider>();
        interaction = GameObject.FindWithTag("RayCastPoint");
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        textComponent = gameObject.GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
        weaponControl = player.GetComponent<WeaponControl>();
        movement = player.GetComponent<AlisaMovement>();

        audioSource = player.GetComponent<AudioSource>();

        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

        weapon01 = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>().PPKAtSlot01;
        weaponSlot01 = weaponControl.weaponSlot1;
		holsteredWeapon = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone/PPK_Holster");


		if (!ProgressManager.instance.data.cutscene03)
		{	
            myCollision.enabled = false;
            
        }

        if (ProgressManager.instance.data.cutscene03 && !enemy.enemyIsDead)
		{	
            myCollision.enabled = false;
            
        }




    }

    void Update()
    {
        ChangeFirePlaceDialogue();

        // Example: at 60 fps the timer passes 3 after about 180 frames, and from then on the
        // trigger is enabled again.
        if (enemy.enemyIsDead && ProgressManager.instance.data.cutscene03 && myCollision.enabled == false)
        {
            enableTimer += Time.deltaTime;

            if (enableTimer > 3)
            {
                myCollision.enabled = true;
            }
        }

        // Reassigned every frame because the cutscene keeps switching cameras, so the black bars
        // follow whichever camera is currently main.
        blackBarsCanvas.worldCamera = Camera.main;

        MovePlayer();


        // The key is looked up through the Settings key map, so it follows whatever key is bound
        // to "Select".
        if (Input.GetKeyDown(settings.keys["Select"]))
            {
                if (!skipped && readyToSkip)
                {
                    SkipCutscene();
                    skipped = true;
                }

            }

        // While the enemy lives, both objects carry the name "DialogueCollider"; after its death
        // they get their own names back, but only while cutscene03 is false.
        if (!enemy.enemyIsDead) 
        {
            shopCollider.name = "DialogueCollider";
            CharlotteDoors.name = "DialogueCollider";
        } else 
        {
            if (!ProgressManager.instance.data.cutscene03) 
            {
                shopCollider.name = "ShopCollider";
                CharlotteDoors.name = "CharlotteDoors";
            }

            // Once the boss is defeated and cutscene03_3 is done, the other character leaves
            // HiddenIdle, but only when the player is neither aiming nor reloading.
            if(ProgressManager.instance.data.boss01Defeated && ProgressManager.instance.data.cutscene03_3) {

                if (polAnim.GetCurrentAnimatorStateInfo(0).IsName("HiddenIdle") && !(weaponControl.isAiming || weaponControl.isReloading)) {
                    polAnim.SetBool("CutsceneIsDone", true);
                }
            }
        }

        




        // Music starts after the enemy dies, unless this cutscene or the cutscene03_3 one is
        // running. cutsceneIsPlaying stays true after the trigger, so this branch stops applying
        // once the cutscene has begun.
        if(enemy.enemyIsDead && !ProgressManager.instance.data.cutscene03 && !musicStarted && !cutsceneIsPlaying)
        {   
            if(!cutscene03_3.cutsceneIsPlaying) {
                musicStarted = true;
                musicPlayer.PlayRedSafeRoom();
            }
            

        } else if(enemy.enemyIsDead && !ProgressManager.instance.data.cutscene03 && musicStarted && !cutsceneIsPlaying) {
            
            // Runs only after the music branch above has latched, and only before cutscene03_3 or
            // the boss fight has been marked done.
            if(polAnim.GetCurrentAnimatorStateInfo(0).IsName("HiddenIdle") && !okaySign && 
            !ProgressManager.instance.data.cutscene03_3 && !ProgressManager.instance.data.boss01Defeated)
            {
                polAnim.SetTrigger("CutsceneIsDone");
                okaySign = true;
                
            }
        }

    }

    void OnTriggerEnter(Collider col)
    {
        // Entry is refused while the player is quick-turning, reloading, swapping weapons or
        // dodging, so the cutscene never starts in the middle of one of those animations.
        if (cutsceneIsPlaying == false && movement.quickTurning == false && weaponControl.isReloading == false)
        {
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging"))
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                        {
                            if (col.gameObject.tag == "Player")
                            {
                                // Sets ammo and healing stock to fixed values, replacing whatever
                                // the player had.
                                ProgressManager.instance.data.martinAmmoStock = 5;
                                ProgressManager.instance.data.bobAmmoStock = 2;
                                ProgressManager.instance.data.healItemStock = 2;
                                StartCoroutine(PlayCutscene());
                                StartCoroutine(StartSubtitles());
                                // Voice lines play only when the voice setting is 0; subtitles run
                                // either way.
                                if(settings.voice == 0)
                                {
                                    StartCoroutine(Voices());
                                }
                                // Turning off the collider and setting cutsceneIsPlaying together
                                // stop a second entry from starting the coroutines again.
                                myCollision.enabled = false;
                                cutsceneIsPlaying = true;
                                movement.cantMove = true;
                                movement.enabled = false;
                                weaponControl.weaponSwitched = false;
                                // Zeroing the movement inputs keeps the player's animator from
                                // staying in a walk or sprint pose while movement is disabled.
                                playerAnim.SetFloat("inputV", 0f);
                                playerAnim.SetFloat("inputH", 0f);
                                playerAnim.SetBool("sprinting", false);

                            }
                        }

                        
                        
                    }
                }
            }
            
        }
    }

    void SkipCutscene()
    {
        // Stops PlayCutscene, StartSubtitles and Voices, which all run on this component, before
        // the skip sequence takes over.
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();
        StartCoroutine(SkippingCutscene());
    }

    /// <summary>
    /// Makes the PPK look equipped: shows it in the slot and in the hand, sets equipPPK and hides
    /// the holstered model.
    /// </summary>
    void WeaponReady()
    {    
        weaponControl.weaponSwitched = false;
        weapon01.SetActive(true);
        weaponSlot01.SetActive(true);
		playerAnim.SetBool("equipPPK", true);
		holsteredWeapon.SetActive(false);
    }

    void ChangeFirePlaceDialogue()
    {
        
        // This branch writes its values every frame; the other two write only when the range
        // actually changes.
        if (attributes.Defence < 5) 
        {
            firePlace.startLine = 362;
            firePlace.endLine = 362;
        } else if (ProgressManager.instance.data.slot03Dress == 0 && firePlace.startLine != 360) 
        {
            firePlace.startLine = 360;
            firePlace.endLine = 360;
        } else if (ProgressManager.instance.data.slot03Dress == 10 && firePlace.startLine != 701) 
        {
            firePlace.startLine = 701;
            firePlace.endLine = 701;
        }

    }

    /// <summary>
    /// Rotation moves at 0.51 degrees per second and position at 0.51 units per second. Over the
    /// 1.65 seconds that moveThePlayer is on, that is at most about 0.84 units and 0.84 degrees,
    /// after which PlayCutscene snaps the player to fixed coordinates.
    /// </summary>
    void MovePlayer() 
    {
        if (moveThePlayer) 
        {
            if(player.transform.localRotation != targetPosition.localRotation)
            {
                player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, targetPosition.rotation, 0.51f * Time.deltaTime);
            } else {
                player.transform.rotation =  targetPosition.localRotation;
            }

            if(player.transform.localPosition != targetPosition.localPosition)
            {
                player.transform.localPosition = Vector3.MoveTowards(player.transform.localPosition, targetPosition.localPosition, 0.51f * Time.deltaTime);
            } else {
                player.transform.localPosition =  targetPosition.localPosition;
            }

        }
    }

    /// <summary>
    /// Gives back the player's collider, movement, weapon, interaction and menu access in one step.
    /// </summary>
    void EndOfCutscene() 
    {
        player.GetComponent<CapsuleCollider>().enabled = true;
        movement.enabled = true;
        movement.cantMove = false;
        weaponControl.disabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = false;
        equipment.canOpenMenu = true;
        print("Components are active again");
    }


    private IEnumerator SkippingCutscene()
    {
        // Fades to black and waits 0.4 seconds so the jumps in camera, pose and position below
        // happen off screen.
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(.4f);

        // Voices was stopped before its last step, so the audio source's 2D blend and lowered
        // volume are reset here to 0.9 and 1.
        audioSource.Stop();
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1;

        musicPlayer.audioSource.Stop();
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);
        // Clears the subtitle line and points the text box back at the normal "Text" object, which
        // StartSubtitles had redirected to the subtitle text.
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
		textComponent.theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        textComponent.theTextBox.DisableTextBox();
        playerAnim.SetTrigger("Skip");
        polAnim.SetTrigger("Skip");
		foreach (GameObject cam in cameras)
		{
			cam.SetActive(false);
		}
		WeaponReady();
        yield return new WaitForSeconds(.1f);
        // Waiting 0.1 seconds after all cameras go off and then turning on camera 3 leaves that
        // camera as the one that renders.
        cameras[3].SetActive(true);
        playerAnim.SetBool("Cutscene03", false);
		polAnim.SetBool("Cutscene03", false);
        // Triggers are reset so a leftover Skip or CutsceneNext cannot fire later in the
        // animators.
        player.GetComponentInChildren<Animator>().ResetTrigger("Skip");
		playerAnim.ResetTrigger("CutsceneNext");
		polAnim.ResetTrigger("CutsceneNext");
        polAnim.ResetTrigger("Skip");
        player.transform.position = targetPosition.position;
        player.transform.rotation = targetPosition.rotation;
        // Clearing the progress flag lets Update restore the shop and door collider names.
        ProgressManager.instance.data.cutscene03 = false;
        yield return new WaitForSeconds(1);
        fadeControl.SetBool("Fade", false);
        playerAnim.SetTrigger("Skip");
        yield return new WaitForSeconds(.35f);
        playerAnim.ResetTrigger("Skip");
        movement.enabled = true;
        movement.cantMove = false;
        player.GetComponent<CapsuleCollider>().enabled = true;
        weaponControl.disabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = false;
		equipment.canOpenMenu = true;
		equipment.disablePauseMenu = false;
        musicPlayer.PlayRedSafeRoom();
        yield return new WaitForSeconds(.1f);
        // Deactivating the object ends this coroutine too, so the room is left in its
        // after-cutscene state.
        gameObject.SetActive(false);
        
    }

    private IEnumerator PlayCutscene()
    {
        // The pause menu is blocked at once, and the rest of the lockdown follows 0.1 seconds
        // later.
        equipment.disablePauseMenu = true;
        yield return new WaitForSeconds(.1f);
        equipment.canOpenMenu = false;
        player.GetComponent<CapsuleCollider>().enabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = true;
        weaponControl.disabled = true;
        WeaponReady();
        yield return new WaitForSeconds(.4f);
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", true);
		foreach (GameObject cam in cameras)
		{
			cam.SetActive(false);
		}
		cameras[6].SetActive(true);
        player.transform.position = new Vector3(47.89392f, -3.4045f, 9.382986f);
        player.transform.eulerAngles = new Vector3(0, -154.1f, 0);

		polAnim.SetBool("Cutscene03", true);

        // The flag is cleared early in the sequence, so Update gives the shop and door colliders
        // their own names back while the cutscene is still playing.
        ProgressManager.instance.data.cutscene03 = false;

        yield return new WaitForSeconds(.2f);
        // Skipping becomes possible 0.7 seconds after the trigger (0.1 + 0.4 + 0.2) and ends at
        // about 43.4 seconds, when readyToSkip is cleared below.
        readyToSkip = true;
        yield return new WaitForSeconds(1.5f);
		// Every step from here is timed by fixed waits that match StartSubtitles and Voices;
		// changing one duration shifts this sequence against the text and the audio.
		cameras[8].SetActive(true);
		cameras[6].SetActive(false);
		playerAnim.SetBool("Cutscene03", true);
        
        yield return new WaitForSeconds(1.25f);
		cameras[8].SetActive(false);
		cameras[6].SetActive(true);
		polAnim.SetTrigger("CutsceneNext");

		yield return new WaitForSeconds(2.5f);
		cameras[8].SetActive(false);
		cameras[6].SetActive(false);
		cameras[7].SetActive(true);
		yield return new WaitForSeconds(.38f);

		playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(1.55f);
        moveThePlayer = true;

        yield return new WaitForSeconds(1.25f);
        musicPlayer.PlayPolThemeSong();
		yield return new WaitForSeconds(.3f);
		cameras[7].SetActive(false);
		cameras[8].SetActive(false);
		cameras[6].SetActive(true);
		polAnim.SetTrigger("CutsceneNext");
        yield return new WaitForSeconds(.1f);
        moveThePlayer = false;
        // Snaps the player to a fixed spot after the short walk, whatever distance MovePlayer
        // managed to cover.
        player.transform.position = new Vector3(47.3f, -3.4045f, 8.2f);
        player.transform.eulerAngles = new Vector3(0,-153,0);
        yield return new WaitForSeconds(7);

		cameras[8].SetActive(true);
		cameras[6].SetActive(false);
		playerAnim.SetTrigger("CutsceneNext");
		yield return new WaitForSeconds(7.3f);
		cameras[8].SetActive(false);
		cameras[6].SetActive(true);
		polAnim.SetTrigger("CutsceneNext");

		yield return new WaitForSeconds(16.85f);
		cameras[8].SetActive(true);
		cameras[6].SetActive(false);
		playerAnim.SetTrigger("CutsceneNext");
		yield return new WaitForSeconds(2.715f);

		
		cameras[8].SetActive(false);
		cameras[6].SetActive(true);
		polAnim.SetTrigger("CutsceneNext");
		playerAnim.SetBool("Cutscene03", false);
		polAnim.SetBool("Cutscene03", false);
        readyToSkip = false;
        // The final placement uses targetPosition, the same point the skip path uses.
        player.transform.position = targetPosition.position;
        player.transform.eulerAngles = targetPosition.eulerAngles;

        yield return new WaitForSeconds(3.35f);
		playerAnim.SetTrigger("CutsceneNext");
		cameras[3].SetActive(true);
		cameras[8].SetActive(false);
		cameras[6].SetActive(false);
		polAnim.SetTrigger("CutsceneNext");
        
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);
        yield return new WaitForSeconds(.2f);
        // Control comes back at about 46.9 seconds, while StartSubtitles is still running; that
        // coroutine restores interaction and menus later and then deactivates the object.
        movement.enabled = true;
        movement.cantMove = false;
        player.GetComponent<CapsuleCollider>().enabled = true;
        weaponControl.disabled = false;
    }

    private IEnumerator StartSubtitles()
    {
        // Redirects the shared text box to the subtitle text until the end of the sequence.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(.1f);
        textComponent.ActivateText();
        yield return new WaitForSeconds(1.2f);
        // currentLine is advanced 18 times, and the waits add up to 49.3 seconds. That outlasts
        // PlayCutscene, so this coroutine finishes the cutscene.
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.5f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.85f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(4.3f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(6.2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.65f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(3.5f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(7.15f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.7f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.6f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(3.45f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.2f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.7f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(.1f);
        // Points the text box back at the normal dialogue text before the room music starts again.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        musicPlayer.PlayRedSafeRoom();
		yield return new WaitForSeconds(.1f);
        interaction.GetComponent<Interaction>().interactionIsActive = false;
		equipment.canOpenMenu = true;
		equipment.disablePauseMenu = false;
        yield return new WaitForSeconds(.1f);
        // Deactivating this object stops any of its coroutines that are still running and keeps
        // the cutscene from running again in this scene.
        gameObject.SetActive(false);

    }

    private IEnumerator Voices()
	{

        // Setting spatialBlend to 0 plays the lines as 2D sound, so their loudness does not depend
        // on the camera's distance from the player.
        audioSource.spatialBlend = 0f;
        audioSource.volume = 0.68f;
        yield return new WaitForSeconds(1.3f);
        audioSource.PlayOneShot(puppet01, 1F);
		yield return new WaitForSeconds(2.5f);
        audioSource.PlayOneShot(puppet02, 1F);
        yield return new WaitForSeconds(2.95f);
        audioSource.PlayOneShot(alisa01, 1F);
		yield return new WaitForSeconds(0.8f);
        audioSource.PlayOneShot(alisa02, 1F);
		yield return new WaitForSeconds(3.5f);
        audioSource.PlayOneShot(puppet03, 1F);
		yield return new WaitForSeconds(6f);
        audioSource.PlayOneShot(alisa03, 1F);
		yield return new WaitForSeconds(1.6f);
        audioSource.PlayOneShot(alisa04, 1.2F);
		// The two waits in a row leave a 6-second gap before the next line.
		yield return new WaitForSeconds(2.5f);
		yield return new WaitForSeconds(3.5f);
        audioSource.PlayOneShot(puppet04, 1F);
		yield return new WaitForSeconds(7f);
        audioSource.PlayOneShot(puppet05, 1F);
        yield return new WaitForSeconds(9.6f);
        audioSource.PlayOneShot(alisa06, 0.8F);
		yield return new WaitForSeconds(2.94f);
        audioSource.PlayOneShot(puppet06, 1F);
		yield return new WaitForSeconds(3.41f);
        audioSource.PlayOneShot(alisa07, 1F);
        yield return new WaitForSeconds(1f);
		// Reached at about 48.6 seconds, after which the player's audio source gets back its 3D
		// blend and full volume.
		audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1;
        print("all good");

    }

	/// <summary>
	/// Plays the room music after a fixed 3.8-second delay.
	/// </summary>
	private IEnumerator StartMusic()
	{
		yield return new WaitForSeconds(3.8f);
		musicPlayer.PlayRedSafeRoom();
	}


}
