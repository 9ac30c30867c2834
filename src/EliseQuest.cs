/*
 * Drives a quest character the player can talk to, shoot or strike down. Progress is kept in
 * ProgressManager.instance.data: Start reads eliseQuest (nonzero hides her) and eliseQuestCurrent
 * (1 or 2 preloads one subtitle line and skips the lid animation). ActivateQuestLine picks
 * QuestPart01, 02 or 03 from eliseQuestCurrent. Each part is a timed cutscene that swaps camera01
 * for camera04 and back and steps theTextBox.currentLine, and QuestPart01 moves eliseQuestCurrent
 * to 1. GiveLeg runs QuestEnd, which sets eliseQuest to 1, makes her crawl to exitHole in
 * FixedUpdate and then deactivates her, while GotHit or GotMeleeHit set eliseQuest to 2 instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EliseQuest : EnemyController
{
    /// <summary>
    /// Pause state read every frame; animation speed follows it, and the cutscenes toggle it
    /// through pauzeOff, SoftPauzeOn and SoftPauzeOff.
    /// </summary>
    private PauzeGame pauze;

    public Transform leg;
    /// <summary>
    /// Checked in LateUpdate, after the animator has posed the skeleton, so the zero scale applied
    /// to leg is not overwritten that frame.
    /// </summary>
    public bool brokenLeg;
    public SkinnedMeshRenderer graphics;
    /// <summary>
    /// Needs at least eight entries, because DieMaterialChange assigns indices 0 through 7 in turn.
    /// </summary>
    public Material[] material;

    /// <summary>
    /// Taken from questCollider; its startLine and endLine are set here and in the cutscenes to
    /// choose the subtitle range the next ActivateText shows.
    /// </summary>
    private ActivateTextAtLine textComponent;
    private TextBoxManager theTextBox;

    public GameObject questCollider;
    public Animator holeLid;
    public GameObject ladderCol;

    public Canvas subtitleCanvas;

    private Animator playerAnim;
    public GameObject camera01;
    public GameObject camera04;

    /// <summary>
    /// Set by QuestEnd; while true, FixedUpdate moves her toward exitHole until she passes x 6.2.
    /// </summary>
    private bool runningAway;

    public Transform exitHole;

    public Transform bookItem;
    public Transform hand;
    public Transform noteInteraction;

    public AudioClip dialogue01;
    public AudioClip dialogue02;
    public AudioClip didYouFindIt;
    public AudioClip Illwait;
    public AudioClip dieVoice;

    public AudioClip dialogueEnd;

    private MusicPlayer musicPlayer;

    public AudioSource eliseCrawlingAudio;

    private Settings settings;

    public EnemyWavesGame waveGame;

    private WeaponControl weaponControl;

    private CapsuleCollider capcol;
    private BoxCollider boxcol;

    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        player = GameObject.FindWithTag("Player").transform;

        settings = ProgressManager.instance.gameObject.GetComponent<Settings>();
        weaponControl = player.GetComponent<WeaponControl>();

        // A nonzero eliseQuest means the quest already ended (1 after QuestEnd, 2 after her
        // death), so she is hidden and the book placed where ReleaseBook puts it. Start keeps
        // running after SetActive(false), so the remaining setup still happens.
        if (ProgressManager.instance.data.eliseQuest != 0)
        {
            gameObject.SetActive(false);
            bookItem.position = new Vector3(2.076f, -8.38f, 36.53f);
        }

        textComponent = questCollider.GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();

        playerAnim = player.GetComponentInChildren<Animator>();

        audioSource = GetComponent<AudioSource>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

        // Stages 1 and 2 each preload a single-line range, fire the lid's "Skip" trigger and
        // rename ladderCol to "Ladder", restoring the state QuestPart01 leaves after opening the
        // lid.
        if (ProgressManager.instance.data.eliseQuestCurrent == 1)
        {
            textComponent.startLine = 192;
            textComponent.endLine = 192;
            holeLid.SetTrigger("Skip");
            ladderCol.name = "Ladder";
        }
        if (ProgressManager.instance.data.eliseQuestCurrent == 2)
        {
            textComponent.startLine = 194;
            textComponent.endLine = 194;
            holeLid.SetTrigger("Skip");
            ladderCol.name = "Ladder";
        }

        // centerPoint is only set when graphics is assigned; otherwise it keeps its inherited
        // value.
        if (graphics != null)
        {
            centerPoint = graphics.bounds.center;
        }

        boxcol = GetComponent<BoxCollider>();
        capcol = GetComponent<CapsuleCollider>();
    }

    void Update()
    {
        // Freezes her animator while paused; the rest of Update does not wait on the pause.
        if (pauze.pauzed)
        {
            anim.speed = 0;
        }
        else
        {
            anim.speed = 1;
        }

        if (!enemyIsDead)
        {
            // The talk collider is off while the player aims, and stays off for good once she is
            // dead.
            if (weaponControl.isAiming)
            {
                questCollider.SetActive(false);
            }
            else
            {
                questCollider.SetActive(true);
            }

            // Runs only while she lives, so after death both colliders stay disabled as GotHit or
            // GotMeleeHit left them.
            CheckPlayerPos();
        }
        else
        {
            questCollider.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (runningAway)
        {
            // Flattened to the ground plane so LookRotation turns her only around the vertical
            // axis.
            Vector3 destination = exitHole.position - transform.position;
            destination.y = 0;
            // Slerp by 3.4 times deltaTime eases her heading toward the hole; with a 0.02 s step
            // it closes about 6.8% of the remaining angle each tick.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(destination), 3.4f * Time.deltaTime);
            // Moves 3.2 units per second along her own forward; zeroing rb.velocity afterwards
            // keeps the rigidbody from adding its own motion.
            transform.Translate(Vector3.forward * 3.2f * Time.deltaTime);
            rb.velocity = Vector3.zero;

            // Passing x 6.2 ends the crawl: movement stops, the mesh is hidden and the crawling
            // sound stops. QuestEnd deactivates the object separately on its own timers.
            if (transform.position.x > 6.2f)
            {
                runningAway = false;
                graphics.enabled = false;
                eliseCrawlingAudio.Stop();
            }
        }
    }

    void LateUpdate()
    {
        if (brokenLeg)
        {
            if (leg != null)
            {
                leg.localScale = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// A shot only kills her before the arena starts (waveNumber 0) or once all 17 of its enemies
    /// are down; during the waves the hit is ignored.
    /// </summary>
    public override void GotHit()
    {
        if (!enemyIsDead)
        {
            if (waveGame.waveNumber == 0 || waveGame.enemiesKilled == 17)
            {
                enemyIsDead = true;

                anim.SetTrigger("Die");
                audioSource.PlayOneShot(dieVoice);

                capcol.enabled = false;
                boxcol.enabled = false;

                // eliseQuest 2 marks her as killed; on the next Start a nonzero value hides her.
                ProgressManager.instance.data.eliseQuest = 2;
                questCollider.SetActive(false);

                StartCoroutine(DieMaterialChange());

                StartCoroutine(SpawnToothWheels());
            }
        }
    }

    /// <summary>
    /// Unlike GotHit, this path has no wave check: a melee hit kills her in any wave state, then
    /// runs the same death steps.
    /// </summary>
    public override void GotMeleeHit()
    {
        if (!enemyIsDead)
        {
            enemyIsDead = true;

            anim.SetTrigger("Die");
            audioSource.PlayOneShot(dieVoice);

            capcol.enabled = false;
            boxcol.enabled = false;

            ProgressManager.instance.data.eliseQuest = 2;
            questCollider.SetActive(false);

            StartCoroutine(DieMaterialChange());

            StartCoroutine(SpawnToothWheels());
        }
    }

    /// <summary>
    /// Spawns four toothWheel copies at her position, the first 5.5 s after death and the rest
    /// 0.125 s apart (5.5, 5.625, 5.75, 5.875 s).
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(5.5f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }

    /// <summary>
    /// After a 4 s delay it steps through material[0] to material[7] with gaps growing from 0.35 s
    /// to 1 s, so the last swap lands about 8.57 s after death.
    /// </summary>
    private IEnumerator DieMaterialChange()
    {
        yield return new WaitForSeconds(4);
        graphics.material = material[0];
        yield return new WaitForSeconds(0.35f);
        graphics.material = material[1];
        yield return new WaitForSeconds(0.42f);
        graphics.material = material[2];
        yield return new WaitForSeconds(0.52f);
        graphics.material = material[3];
        yield return new WaitForSeconds(0.64f);
        graphics.material = material[4];
        yield return new WaitForSeconds(0.76f);
        graphics.material = material[5];
        yield return new WaitForSeconds(0.88f);
        graphics.material = material[6];
        yield return new WaitForSeconds(1f);
        graphics.material = material[7];
    }

    /// <summary>
    /// Only one part starts per call, because QuestPart01 changes eliseQuestCurrent only after its
    /// later yields. The player is first placed at a fixed spot and heading, and subtitles are
    /// routed through camera04's canvas before the text starts.
    /// </summary>
    public void ActivateQuestLine()
    {
        player.position = new Vector3(2.091396f, -7.6445f, 36.05f);
        player.eulerAngles = new Vector3(0f, 6.41f, 0f);

        subtitleCanvas.worldCamera = camera04.GetComponent<Camera>();
        // Subtitles go to the "Subtitles" text during the cutscene; each part points theText back
        // at the "Text" object when it ends.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        textComponent.ActivateText();

        if (ProgressManager.instance.data.eliseQuestCurrent == 0)
        {
            StartCoroutine(QuestPart01());
        }
        if (ProgressManager.instance.data.eliseQuestCurrent == 1)
        {
            StartCoroutine(QuestPart02());
        }
        if (ProgressManager.instance.data.eliseQuestCurrent == 2)
        {
            StartCoroutine(QuestPart03());
        }


        camera01.SetActive(false);
        camera04.SetActive(true);
    }

    /// <summary>
    /// Sets the subtitle range 185 to 190, repeats ActivateQuestLine's player placement and camera
    /// switch, then runs QuestEnd instead of a numbered part.
    /// </summary>
    public void GiveLeg()
    {
        textComponent.startLine = 185;
        textComponent.endLine = 190;
        player.position = new Vector3(2.091396f, -7.6445f, 36.05f);
        player.eulerAngles = new Vector3(0f, 6.41f, 0f);

        subtitleCanvas.worldCamera = camera04.GetComponent<Camera>();
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        textComponent.ActivateText();

        camera01.SetActive(false);
        camera04.SetActive(true);

        StartCoroutine(QuestEnd());
    }

    IEnumerator QuestPart01()
    {
        anim.SetBool("Talk", true);
        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(dialogue01);
        }
        yield return new WaitForSeconds(0.1f);
        // Every part runs pauzeOff then SoftPauzeOn 0.1 s apart. After the camera swap back, it
        // calls SoftPauzeOn again and SoftPauzeOff 1.8 s later.
        pauze.pauzeOff();
        yield return new WaitForSeconds(0.1f);
        pauze.SoftPauzeOn();
        yield return new WaitForSeconds(0.1f);
        playerAnim.SetBool("LookDown", true);
        yield return new WaitForSeconds(3.1f);
        // Each increment moves the subtitle one line; this part advances seven times during the
        // talk.
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;
        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(dialogue02);
        }
        yield return new WaitForSeconds(3.5f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(2f);
        // The lid opens and ladderCol takes the name "Ladder", the same state Start restores for
        // stages 1 and 2.
        holeLid.SetTrigger("Open");
        ladderCol.name = "Ladder";
        yield return new WaitForSeconds(2.5f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(4.6f);
        theTextBox.currentLine++;
        anim.SetBool("Talk", false);
        playerAnim.SetBool("LookDown", false);
        camera01.SetActive(true);
        camera04.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        pauze.SoftPauzeOn();
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        // Progress becomes 1 and the range is set to the same single line Start uses for stage 1,
        // so the next ActivateQuestLine runs QuestPart02.
        ProgressManager.instance.data.eliseQuestCurrent = 1;
        textComponent.startLine = 192;
        textComponent.endLine = 192;
        yield return new WaitForSeconds(1.8f);
        pauze.SoftPauzeOff();
    }

    /// <summary>
    /// Short reminder cutscene: one voice clip at volume 0.7, one subtitle step after 3 s, then the
    /// same return to camera01.
    /// </summary>
    IEnumerator QuestPart02()
    {
        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(Illwait, 0.7f);
        }
        playerAnim.SetBool("LookDown", true);
        anim.SetBool("Talk", true);
        yield return new WaitForSeconds(0.1f);
        pauze.pauzeOff();
        yield return new WaitForSeconds(0.1f);
        pauze.SoftPauzeOn();
        yield return new WaitForSeconds(3f);
        anim.SetBool("Talk", false);
        playerAnim.SetBool("LookDown", false);
        theTextBox.currentLine++;
        camera01.SetActive(true);
        camera04.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        pauze.SoftPauzeOn();
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        yield return new WaitForSeconds(1.8f);
        pauze.SoftPauzeOff();
    }

    /// <summary>
    /// Same shape as QuestPart02 with a 2.5 s talk. Neither part changes eliseQuestCurrent, so
    /// repeated talks replay the same part.
    /// </summary>
    IEnumerator QuestPart03()
    {
        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(didYouFindIt);
        }
        playerAnim.SetBool("LookDown", true);
        anim.SetBool("Talk", true);
        yield return new WaitForSeconds(0.1f);
        pauze.pauzeOff();
        yield return new WaitForSeconds(0.1f);
        pauze.SoftPauzeOn();
        yield return new WaitForSeconds(2.5f);
        anim.SetBool("Talk", false);
        playerAnim.SetBool("LookDown", false);
        theTextBox.currentLine++;
        camera01.SetActive(true);
        camera04.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        pauze.SoftPauzeOn();
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        yield return new WaitForSeconds(1.8f);
        pauze.SoftPauzeOff();
    }

    IEnumerator QuestEnd()
    {
        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(dialogueEnd);
        }
        anim.SetBool("Talk", true);
        yield return new WaitForSeconds(0.1f);
        pauze.pauzeOff();
        yield return new WaitForSeconds(0.1f);
        pauze.SoftPauzeOn();
        yield return new WaitForSeconds(0.1f);
        playerAnim.SetBool("LookDown", true);
        yield return new WaitForSeconds(3.1f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(3f);
        anim.SetBool("Talk", false);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(1f);
        theTextBox.currentLine++;
        anim.SetBool("Talk", true);
        yield return new WaitForSeconds(1.5f);
        anim.SetTrigger("Give");
        yield return new WaitForSeconds(2f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(2f);
        theTextBox.currentLine++;
        yield return new WaitForSeconds(0.01f);
        anim.SetBool("Talk", false);
        pauze.SoftPauzeOn();
        // Trigger colliders do not take part in physical collisions, so contacts do not hold her
        // back during the crawl.
        capcol.isTrigger = true;
        boxcol.isTrigger = true;
        yield return new WaitForSeconds(0.6f);
        anim.SetBool("Move", true);
        runningAway = true;
        eliseCrawlingAudio.Play();
        musicPlayer.PlayEliseDisappearMusic();
        yield return new WaitForSeconds(0.2f);
        playerAnim.SetTrigger("MidCutsceneTrigger");
        yield return new WaitForSeconds(2.5f);
        playerAnim.SetBool("LookDown", false);
        yield return new WaitForSeconds(0.5f);
        camera01.SetActive(true);
        camera04.SetActive(false);
        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
        // eliseQuest 1 records that she was helped, so Start hides her on later loads.
        ProgressManager.instance.data.eliseQuest = 1;
        yield return new WaitForSeconds(0.5f);
        pauze.SoftPauzeOff();
        // Deactivating the object stops its coroutines at their next yield. None follows, so the
        // achievement call below still runs.
        gameObject.SetActive(false);

        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.HelpElise();
        }
    }

    /// <summary>
    /// Parents the book to the hand transform with a fixed local offset and rotation; ReleaseBook
    /// unparents it to the world spot Start also uses.
    /// </summary>
    public void SetBook()
    {
        bookItem.SetParent(hand);
        bookItem.localPosition = new Vector3(-0.0001193147f, 0.000781942f, 0.0006408946f);
        bookItem.localEulerAngles = new Vector3(-53.476f, 161.338f, 104.709f);
    }

    public void ReleaseBook()
    {
        bookItem.SetParent(null);
        bookItem.position = new Vector3(2.076f, -8.38f, 36.53f);
    }

    /// <summary>
    /// Puts the note at a fixed spot and moves the book 0.3 on z from ReleaseBook's spot (36.53 to
    /// 36.23), then disables the book's collider.
    /// </summary>
    public void SetNote()
    {
        noteInteraction.position = new Vector3(2.073f, -8.375f, 36.280003f);
        bookItem.position = new Vector3(2.076f, -8.38f, 36.23f);
        bookItem.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Runs every frame while she lives. With the player below y -9 she loses both colliders and
    /// the Enemy tag; above it she becomes an Enemy target again.
    /// </summary>
    private void CheckPlayerPos()
    {
        if(player.position.y < -9f)
        {
            capcol.enabled = false;
            boxcol.enabled = false;
            gameObject.tag = "Untagged";
        }
        else
        {
            capcol.enabled = true;
            boxcol.enabled = true;
            gameObject.tag = "Enemy";
        }
    }
}
