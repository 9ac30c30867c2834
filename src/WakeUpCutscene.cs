using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WakeUpCutscene : MonoBehaviour
{

    private GameObject player, rayPoint, blopshadow;
    public Canvas blackBarsCanvas;
    public GameObject camera01, camera02, camera03;
    private Interaction interaction;
    private Settings settings;
    private bool skipped, readyToSkip;
    private ActivateTextAtLine textComponent;
    private EquipmentMenu playerUI;
    private Animator fadeControl;
    public GameObject spawnPoint;
    AudioSource audioSource;
    public AudioClip alisa01, alisa02, alisa04;


    // Start is called before the first frame update
    void Start()
    {

        player = GameObject.FindWithTag("Player");
        rayPoint = GameObject.FindWithTag("RayCastPoint");

        textComponent = gameObject.GetComponent<ActivateTextAtLine>();
        playerUI = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        interaction = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();

        audioSource = player.GetComponent<AudioSource>();

        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        blopshadow = GameObject.Find("AlisaController/Blobshadow").gameObject;


        if (ProgressManager.instance.data.cutscene_WakeUp == true)
        {
            player.transform.position = new Vector3(2.594f, .82f, -0.502f);
            player.transform.eulerAngles = new Vector3(0, -90f, 0);
            SetEquipment();
            fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
            interaction.interactionIsActive = true;
            player.GetComponentInChildren<Animator>().SetBool("WakeUpCutscene", true);
            StartCoroutine(StartCutsceneWakeUp());
            StartCoroutine(StartSubtitles());
            if(settings.voice == 0)
            {
                StartCoroutine(VoicesAndSounds());
            }
            StartCoroutine(PlayMysterySong());
            ProgressManager.instance.SaveGame();
            ProgressManager.instance.data.currentFloorScroller = 1;
            
        } else {
            spawnPoint.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(settings.keys["Select"]))
        {
            if (!skipped && readyToSkip)
            {
                SkipCutscene();
                skipped = true;
            }

        }
    }

    void FixedUpdate()
    {
        blackBarsCanvas.worldCamera = Camera.main;

        if (ProgressManager.instance.data.cutscene_WakeUp == true){TurnThatShitOff();}
        
    }

    void TurnThatShitOff()
    {
        playerUI.canOpenMenu = false;
    }

    void SkipCutscene()
    {
        
        StopAllCoroutines();
        StopAllCoroutines();
        StopAllCoroutines();
        StartCoroutine(SkippingCutscene());
    }


    public IEnumerator StartCutsceneWakeUp()
    {
        camera01.SetActive(false);
        camera02.SetActive(false);
        camera03.SetActive(true);

        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", true);

        blopshadow.SetActive(false);
        player.GetComponentInChildren<Animator>().SetBool("WakeUpCutscene", true);
        player.GetComponent<AlisaMovement>().enabled = false;
        player.GetComponent<WeaponControl>().enabled = false;
        rayPoint.GetComponent<Interaction>().interactionIsActive = true;
        player.GetComponent<Collider>().enabled = false;
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(.3f);
        readyToSkip = true;

        yield return new WaitForSeconds(11f);
        camera03.SetActive(false);
        camera01.SetActive(true);
        yield return new WaitForSeconds(8f);
        readyToSkip = false;
        yield return new WaitForSeconds(.3f);
        player.GetComponentInChildren<Animator>().SetBool("WakeUpCutscene", false);
        blopshadow.SetActive(true);
        player.GetComponent<Collider>().enabled = true;
        player.GetComponent<AlisaMovement>().enabled = true;
        player.GetComponent<WeaponControl>().enabled = true;
        rayPoint.GetComponent<Interaction>().interactionIsActive = false;
        blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);
        ProgressManager.instance.data.cutscene_WakeUp = false;
        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().enabled = true;
        interaction.GetComponent<Interaction>().interactionIsActive = false;
        playerUI.canOpenMenu = true;
        blopshadow.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);

    }

        private IEnumerator StartSubtitles()
    {
        textComponent.ActivateText();
        textComponent.theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();
        yield return new WaitForSeconds(9.430f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(6.12f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(2.1f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(1.81f);
        textComponent.theTextBox.currentLine++;
        yield return new WaitForSeconds(.05f);
        textComponent.theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        textComponent.theTextBox.DisableTextBox();
    }

    private IEnumerator VoicesAndSounds()
	{

        audioSource.spatialBlend = 0f;
        audioSource.volume = 0.7f;

		yield return new WaitForSeconds(9.430f);
        audioSource.PlayOneShot(alisa01, 0.7F);
		yield return new WaitForSeconds(6.25f);
        audioSource.PlayOneShot(alisa02, 0.5F);
		yield return new WaitForSeconds(0.920f);
		yield return new WaitForSeconds(1.2f);
		audioSource.PlayOneShot(alisa04, 0.35F);
		yield return new WaitForSeconds(2.5f);
		audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1;
        print("all good");

    }

    private IEnumerator PlayMysterySong()
    {
        yield return new WaitForSeconds(.3f);
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlayMysteryRoom();
    }

    private IEnumerator SkippingCutscene()
    {
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(.4f);

        audioSource.Stop();
        audioSource.spatialBlend = 0.9f;
        audioSource.volume = 1;

		blackBarsCanvas.GetComponentInChildren<Animator>().SetBool("Fade", false);
		GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = string.Empty;
		textComponent.theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
		textComponent.theTextBox.DisableTextBox();
        ProgressManager.instance.data.cutscene_WakeUp = false;
        player.GetComponentInChildren<Animator>().SetTrigger("Skip");
		player.GetComponentInChildren<Animator>().SetBool("WakeUpCutscene", false);
		blopshadow.SetActive(true);
		player.GetComponent<Collider>().enabled = true;
        yield return new WaitForSeconds(1);
        fadeControl.SetBool("Fade", false);
        player.GetComponentInChildren<Animator>().SetTrigger("Skip");
        yield return new WaitForSeconds(.35f);
        player.GetComponentInChildren<Animator>().ResetTrigger("Skip");
        player.GetComponent<AlisaMovement>().enabled = true;
        player.GetComponent<WeaponControl>().enabled = true;
        rayPoint.GetComponent<Interaction>().interactionIsActive = false;
        GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().enabled = true;
        playerUI.canOpenMenu = true;
        yield return new WaitForSeconds(.5f);
        blopshadow.SetActive(true);
        gameObject.SetActive(false);
    }

    private void SetEquipment()
    {

        KeyItemList playerItems = GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>();


        foreach (GameObject itemsStatus in playerItems.itemsTotal)
        {
            itemsStatus.SetActive(false);
        }

        playerItems.itemsTotal[0].SetActive(true);
        playerItems.itemsTotal[21].SetActive(true);

        ProgressManager.instance.data.slot01Weapon = 0;
        ProgressManager.instance.data.slot02Weapon = 0;
        ProgressManager.instance.data.slot03Dress = 1;
        ProgressManager.instance.data.martinShots_Total = 9;
        ProgressManager.instance.data.PPK_CurrentAmmo = 9;
        ProgressManager.instance.data.isPrologueMap = false;

        player.GetComponent<WeaponControl>().Holsters();


    }


}
