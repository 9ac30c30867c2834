using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Drives the scripted spa-room cutscene: a trigger starts camera, subtitle and voice coroutines on
/// fixed timings, and the Select key can skip it while readyToSkip is set.
/// </summary>
public class SpaRoom : MonoBehaviour
{
    //om het thema te wisselen in deze kamer
    private MusicPlayer musicPlayer;
    //alle valabelen die alles aan de praat houden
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
    public Animator polAnim;
    private GameObject weapon01;
    private GameObject weaponSlot01;
    private GameObject holsteredWeapon;
    public Canvas blackBarsCanvas;
    private bool cutsceneIsPlaying;
    public GameObject[] cameras;
    public Transform targetPosition;
    private bool moveThePlayer;
    private Animator fadeControl;
    private bool skipped;
    private bool readyToSkip;
    private AudioSource audioSource;
    public AudioClip alisa01, alisa02, alisa03, alisa04, alisa06, alisa07;
    public AudioClip puppet01, puppet02, puppet03, puppet04, puppet05, puppet06;
    public GameObject shopCollider;
    public GameObject CharlotteDoors;

    /// <summary>
    /// Every lookup here is by tag, name or path, so a renamed or missing object throws a null
    /// reference before any of the checks below run.
    /// </summary>
    void Start()
    {
        //alle waarbales worden toegewezen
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

        //deze regel code is er ter voorkoming om de cutscene te spelen door terugdraaien de ProgressManager
        if (!ProgressManager.instance.data.cutscene03)
        {
            // This check sits inside the block where cutscene03 is already false, so the
            // cutscene03 half of the condition can never be true here.
            if (!ProgressManager.instance.data.boss01Defeated || ProgressManager.instance.data.cutscene03)
            {
                polAnim.SetBool("CutsceneIsDone", true);
            }
            // While cutscene03 is false the trigger stays off, so the cutscene cannot start again.
            myCollision.enabled = false;
        }
    }

    void Update()
    {
        //om au terugkeren keuze naar de kamera toe te wijzen
        blackBarsCanvas.worldCamera = Camera.main;

        //om de speler naar het punt te brengen, wordt er aangegeven wanneer hij voor het eerst aan het bewegen is in de kamer
        MovePlayer();

        //als de speler het ziet en klaar is om te kunnen skippen kan de speler op de knop (ga naar settings om te zien welk knop)
        if (Input.GetKeyDown(settings.keys["Select"]) && skipped == false && readyToSkip == true)
        {
            // skipped keeps the skip routine from being started twice by repeated key presses.
            SkipCutscene();
            skipped = true;
        }

        //als de speler alle antwoorden heeft gegeven op de vragen van Pol wordt de shop ingang en voor charlotte de deur naar het spel op de juiste plek gezet
        if (ProgressManager.instance.data.cutscene03 == true)
        {
            // Other scripts seem to pick interactions by object name, so renaming switches which
            // collider acts as the shop entrance and which as the door. This runs every frame and
            // follows the flag as soon as it changes.
            shopCollider.name = "NothingToFindHere";
            CharlotteDoors.name = "DialogueCollider";
        }
        else
        {
            shopCollider.name = "ShopCollider";
            CharlotteDoors.name = "CharlotteDoors";
        }
        
    }
    void OnTriggerEnter(Collider col)
    {
        //als de speler al niks doet en in een andere animatie zit in de Animator doet het script het overnemen
        if (cutsceneIsPlaying == false && !movement.quickTurning && !weaponControl.isReloading)
        {
            // The player is only taken over when no swap, dodge, quick turn or reload is in
            // progress, so the cutscene never cuts into one of those animations.
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
                {
                    if (ProgressManager.instance.data.cutscene03 == true)
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging"))
                        {
                            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                            {
                                if (col.gameObject.tag == "Player")
                                {
                                    //apart van animaties, maakt het script voor cutscene's ook nog de speler haar uitrusting op het ingestelde waarden
                                    ProgressManager.instance.data.martinAmmoStock = 5;
                                    ProgressManager.instance.data.bobAmmoStock = 2;
                                    ProgressManager.instance.data.healItemStock = 2;

                                    StartCoroutine(PlayCutscene());
                                    StartCoroutine(StartSubtitles());

                                    //als de spraak staat ingesteld in de settings, speelt deze ook de stemmen af
                                    if (settings.voice == 0)
                                    {
                                        StartCoroutine(Voices());
                                    }

                                    // The trigger is turned off and cutsceneIsPlaying is set
                                    // straight away so the player cannot start the cutscene twice
                                    // by staying in the trigger.
                                    myCollision.enabled = false;
                                    cutsceneIsPlaying = true;
                                    movement.cantMove = true;
                                    movement.enabled = false;
                                    weaponControl.weaponSwitched = false;

                                    // Clearing the movement parameters stops the player from
                                    // walking or sprinting in place once movement is disabled.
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
    }

    /// <summary>
    /// StopAllCoroutines ends the cutscene, subtitle and voice coroutines on this component; the
    /// second and third calls have nothing left to stop.
    /// </summary>
    void SkipCutscene()
    {
        //als het spel draait en je het mag skippen
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();
        StartCoroutine(SkippingCutscene());
    }


    /// <summary>
    /// Puts the PPK in the player's hands and hides the holstered copy, so the cutscene and the
    /// skip both end with the weapon drawn.
    /// </summary>
    void WeaponReady()
    {
        //zet de wapen aan en af tijdens de cutscenes
        weaponControl.weaponSwitched = false;
        weapon01.SetActive(true);
        weaponSlot01.SetActive(true);
        playerAnim.SetBool("equipPPK", true);
        holsteredWeapon.SetActive(false);
    }

    /// <summary>
    /// Turns and walks the player toward targetPosition at 0.51 per second while moveThePlayer is
    /// set; for example, 1.55 seconds covers about 0.79 units.
    /// </summary>
    void MovePlayer()
    {
        //alleen als de speler bewogen moet worden
        if (moveThePlayer == true)
        {
            //om Alisa, de speler, draaiend te maken toward de gewenste positie in de View
            if (player.transform.localRotation != targetPosition.localRotation)
            {
                // The test compares local rotations but the step uses world rotations, so it only
                // settles correctly when the player's parent has no rotation of its own.
                player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, targetPosition.rotation, 0.51f * Time.deltaTime);
            }
            else
            {
                player.transform.rotation = targetPosition.localRotation;
            }
            //om Alisa, de speler, te lopen to the gewenste positie in de View (door gebruik van MoveTowards)
            if (player.transform.localPosition != targetPosition.localPosition)
            {
                player.transform.localPosition = Vector3.MoveTowards(player.transform.localPosition, targetPosition.localPosition, 0.51f * Time.deltaTime);
            }
            else
            {
                player.transform.localPosition = targetPosition.localPosition;
            }
        }
    }

    void EndOfCutscene()
    {
        //zorg ervoor dat u weer kunt bewegen en wapens kunt gebruiken
        player.GetComponent<CapsuleCollider>().enabled = true;
        movement.enabled = true;
        movement.cantMove = false;
        weaponControl.disabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = false;
        equipment.canOpenMenu = true;
        print("Components are active again");
    }


    /// <summary>
    /// The skip path fades to black, stops all audio and subtitles, forces both animators to their
    /// end state and returns control to the player.
    /// </summary>
    IEnumerator SkippingCutscene()
    {
        //voer deze code uit wanneer de speler klaar is om te skippen
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.4f);

        //stop alle geluiden in en buiten het spel
        audioSource.Stop();
        // Sets the player's AudioSource back to the 3D blend and volume that Voices would have
        // restored at its end.
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1f;
        musicPlayer.audioSource.Stop();

        //om de zwarte balken buiten beeld te halen en de ondertiteling ook te stoppen
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
        // Hands the text box back to the normal dialogue Text, because StartSubtitles had pointed
        // it at the subtitle Text.
        textComponent.theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        textComponent.theTextBox.DisableTextBox();

        //zorg ervoor dat alle animaties tijdens de cutscene naar de eind resultaat gaan
        playerAnim.SetTrigger("Skip");
        polAnim.SetTrigger("Skip");

        //zet alle camera's uit
        foreach(GameObject cam in cameras)
        {
            cam.SetActive(false);
        }

        WeaponReady();
        // This short wait lets the animators handle the Skip trigger before the cutscene bools are
        // cleared.
        yield return new WaitForSeconds(0.1f);
        cameras[0].SetActive(true);
        playerAnim.SetBool("Cutscene03", false);
        polAnim.SetBool("Cutscene03", false);

        //om ervoor te zorgen dat alle triggers kunnen werken
        player.GetComponentInChildren<Animator>().ResetTrigger("Skip");
        playerAnim.ResetTrigger("CutsceneNext");
        polAnim.ResetTrigger("CutsceneNext");
        polAnim.ResetTrigger("Skip");

        // The world pose of targetPosition is written here, matching where the normal path
        // leaves the player.
        player.transform.position = targetPosition.position;
        player.transform.rotation = targetPosition.rotation;
        // The flag is cleared here as well, so a skip cannot start the cutscene again.
        ProgressManager.instance.data.cutscene03 = false;

        yield return new WaitForSeconds(1f);
        fadeControl.SetBool("Fade", false);
        // A second Skip trigger once the fade has cleared moves the player out of the cutscene
        // pose.
        playerAnim.SetTrigger("Skip");
        yield return new WaitForSeconds(0.35f);
        
        //de triggers allemaal weer uit zetten
        playerAnim.ResetTrigger("Skip");

        //zorg ervoor dat u weer kunt bewegen en wapens kunt gebruiken
        movement.enabled = true;
        movement.cantMove = false;
        player.GetComponent<CapsuleCollider>().enabled = true;
        weaponControl.disabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = false;
        equipment.canOpenMenu = true;
        equipment.disablePauseMenu = false;

        //nadat de speler alles verteld heeft begint de themasong
        musicPlayer.PlayDeepSafeRoomMusic();

        yield return new WaitForSeconds(0.1f);

        //alles wat gebruikt was voor dat de scene afgespeeld word wordt gedisabled. Vooral gedaan met het al afgespeelde deel met gebruik van OnTriggerEnter
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The order below must line up with the delays in StartSubtitles and Voices. Changing one wait
    /// shifts the cameras against the lines being spoken.
    /// </summary>
    IEnumerator PlayCutscene()
    {
        //voer deze code uit om de cutscene af te spelen
        equipment.disablePauseMenu = true;
        yield return new WaitForSeconds(0.1f);

        //Zet en zet weer uit alle bewegingen van de speler en het wapen
        equipment.canOpenMenu = false;
        player.GetComponent<CapsuleCollider>().enabled = false;
        interaction.GetComponent<Interaction>().interactionIsActive = true;
        weaponControl.disabled = true;
        WeaponReady();

        yield return new WaitForSeconds(0.4f);
        //klaar maken om de gehele scene af te spelen
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", true);
        foreach (GameObject cam in cameras)
        {
            cam.SetActive(false);
        }

        //om met de stand te beginnen
        cameras[4].SetActive(true);
        // A hard-coded world start pose; it must be updated by hand if the room is moved.
        player.transform.position = new Vector3(-16.55f, -10.4455f, -4f);
        player.transform.eulerAngles = new Vector3(0f, -180f, 0f);
        polAnim.SetBool("Cutscene03", true);
        // The cutscene is marked as seen at this point, so it does not play again even if the
        // scene is left partway through.
        ProgressManager.instance.data.cutscene03 = false;

        yield return new WaitForSeconds(0.2f);
        // Skipping only becomes possible once the cameras and poses above are in place.
        readyToSkip = true;

        yield return new WaitForSeconds(1.5f);
        cameras[6].SetActive(true);
        cameras[4].SetActive(false);
        playerAnim.SetBool("Cutscene03", true);

        yield return new WaitForSeconds(1.25f);
        cameras[6].SetActive(false);
        cameras[4].SetActive(true);
        polAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(2.5f);
        cameras[6].SetActive(false);
        cameras[4].SetActive(false);
        cameras[5].SetActive(true);

        yield return new WaitForSeconds(0.38f);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(1.55f);
        // The walk runs for about 3.0 seconds (1.25 + 0.3 + 0.1) before the player is snapped onto
        // the target below.
        moveThePlayer = true;

        yield return new WaitForSeconds(1.25f);
        musicPlayer.PlayPolThemeSong();

        yield return new WaitForSeconds(0.3f);
        cameras[5].SetActive(false);
        cameras[6].SetActive(false);
        cameras[4].SetActive(true);
        polAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.1f);
        moveThePlayer = false;
        player.transform.position = targetPosition.position;
        player.transform.eulerAngles = targetPosition.eulerAngles;

        yield return new WaitForSeconds(7f);
        cameras[6].SetActive(true);
        cameras[4].SetActive(false);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(7.3f);
        cameras[6].SetActive(false);
        cameras[4].SetActive(true);
        polAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(16.85f);
        cameras[6].SetActive(true);
        cameras[4].SetActive(false);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(2.715f);
        cameras[6].SetActive(false);
        cameras[4].SetActive(true);
        polAnim.SetTrigger("CutsceneNext");

        //vanaf hier kan de cutscene niet meer geskipt worden
        playerAnim.SetBool("Cutscene03", false);
        polAnim.SetBool("Cutscene03", false);
        // From here the ending is not skippable; the skip routine would reset the animators after
        // they have already finished.
        readyToSkip = false;

        player.transform.position = targetPosition.position;
        player.transform.eulerAngles = targetPosition.eulerAngles;

        yield return new WaitForSeconds(3.35f);
        playerAnim.SetTrigger("CutsceneNext");
        //de camera gaat terug naar de standaardcamera
        cameras[0].SetActive(true);
        cameras[6].SetActive(false);
        cameras[4].SetActive(false);
        polAnim.SetTrigger("CutsceneNext");

        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);

        yield return new WaitForSeconds(0.2f);

        //kan de speler weer bewegen en het wapen gebruiken
        movement.enabled = true;
        movement.cantMove = false;
        player.GetComponent<CapsuleCollider>().enabled = true;
        weaponControl.disabled = false;
    }

    /// <summary>
    /// Moves the subtitles forward one line per wait, pointing the text box at the subtitle Text
    /// until the last line has been shown.
    /// </summary>
    IEnumerator StartSubtitles()
    {
        //Start deze code om de ondertiteling te laten lopen tijdens de cutscene
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(0.1f);
        textComponent.ActivateText();

        yield return new WaitForSeconds(1.2f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(1.5f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(1f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(2.85f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(4.3f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(6.2f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(1.65f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(3.5f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(7.15f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(3f);
        textComponent.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(1.7f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(2.6f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(3.45f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(2.2f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(1.2f);
        textComponent.theTextBox.currentLine += 1;
        yield return new WaitForSeconds(1.7f);
        textComponent.theTextBox.currentLine += 1;


        yield return new WaitForSeconds(0.1f);
        // Hands the text box back to the normal dialogue Text. Disabling this object afterwards
        // also stops any coroutines it is still running.
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        musicPlayer.PlayDeepSafeRoomMusic();

        yield return new WaitForSeconds(0.1f);
        interaction.GetComponent<Interaction>().interactionIsActive = false;
        equipment.canOpenMenu = true;
        equipment.disablePauseMenu = false;
        yield return new WaitForSeconds(0.1f);

        //alles wat gebruikt was voor dat de scene afgespeeld word wordt gedisabled. Vooral gedaan met het al afgespeelde deel met gebruik van OnTriggerEnter
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays all voice lines through the player's AudioSource. Spatial blend 0 makes them 2D, so
    /// they sound the same whatever camera is active.
    /// </summary>
    IEnumerator Voices()
    {
        //start de dialoog tijdens het spelen van de cutscene
        audioSource.spatialBlend = 0f;
        audioSource.volume = 0.68f;
        yield return new WaitForSeconds(1.3f);

        audioSource.PlayOneShot(puppet01, 1f);
        yield return new WaitForSeconds(2.5f);

        audioSource.PlayOneShot(puppet02, 1f);
        yield return new WaitForSeconds(2.95f);

        audioSource.PlayOneShot(alisa01, 1f);
        yield return new WaitForSeconds(0.8f);

        audioSource.PlayOneShot(alisa02, 1f);
        yield return new WaitForSeconds(3.5f);

        audioSource.PlayOneShot(puppet03, 1f);
        yield return new WaitForSeconds(6f);

        audioSource.PlayOneShot(alisa03, 1f);
        yield return new WaitForSeconds(1.6f);

        audioSource.PlayOneShot(alisa04, 1.2f);
        yield return new WaitForSeconds(2.5f);

        // An extra 3.5 second gap left between these lines.
        yield return new WaitForSeconds(3.5f);

        audioSource.PlayOneShot(puppet04, 1f);
        yield return new WaitForSeconds(7f);

        audioSource.PlayOneShot(puppet05, 1f);
        yield return new WaitForSeconds(9.6f);

        audioSource.PlayOneShot(alisa06, 0.8f);
        yield return new WaitForSeconds(2.94f);

        audioSource.PlayOneShot(puppet06, 1f);
        yield return new WaitForSeconds(3.41f);

        audioSource.PlayOneShot(alisa07, 1f);

        yield return new WaitForSeconds(1f);
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1f;

        print("all good");
    }
}
