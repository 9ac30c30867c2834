/*
 * Moves a companion character through a scripted walk, using the integer stage as a state machine
 * that advances when she reaches a waypoint or when the player crosses a position line.
 * FixedUpdate runs CheckPlayerProgress, which sets her walk or run speed, handles stage 6 itself
 * and calls NavigateToTarget for the waypoint and search stages, and it runs
 * WalkToPositionInCutscene for stages 18 to 21. Update handles pausing, the ground-search
 * animation, search-point timers, floor-height snapping, chatter near the player and the jump to
 * stage 25 when the prologue is half done. Timed coroutines play voice clips and step the shared
 * text box one line at a time, hiding and restoring the player's weapon and locking and unlocking
 * the equipment menu around them. Stage 9001 lies above the stage<100 navigation gate and matches
 * no handler, so it holds her still until WalkTimer sets stage 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Needs an Animator, Rigidbody, BoxCollider, AudioSource and ActivateTextAtLine on the same
/// GameObject; Start and the stage handlers fetch them with GetComponent.
/// </summary>
public class JeanBehaviour : MonoBehaviour
{
    /// <summary>
    /// Current step of the script: 0 idle, 1 ground search, 2–5 following target01–target04, 6
    /// heading for target05 or target05b, 7 waiting near the houses, 8 during Dialogue02, 9–15
    /// checking searchPoint01–07, 16–17 target06 then target07, 18–21 cutscene moves, 25–30 the
    /// resumed route, and 9001 a hold between steps.
    /// </summary>
    public int stage = 0;
    public bool focusAlisa = false;
    /// <summary>
    /// MoveToStage2 and Dialogue01 clear this flag; nothing in this class sets it back to true.
    /// </summary>
    public bool canTalk = true;

    Animator anim;
    public GameObject jeanHead;
    /// <summary>
    /// All distance and position gates in this class read this Transform of the Player-tagged
    /// object.
    /// </summary>
    Transform player;
    Animator playerAnim;
    ActivateTextAtLine textAtLine;
    /// <summary>
    /// Shared text box; the dialogues point its theText at the Subtitles element while they play
    /// and back at the Text element afterwards.
    /// </summary>
    TextBoxManager theTextBox;

    public Canvas subtitleCanvas;

    EquipmentMenu playerUI;

    PauzeGame pauze;

    Rigidbody rb;

    /// <summary>
    /// Visited as target01–04, then target05 or target05b, target06, target07, target08 and
    /// target09 on the first run; after a skip the route is target07 (by teleport), target06,
    /// target10, target11 and target12.
    /// </summary>
    public Transform target01;
    public Transform target02;
    public Transform target03;
    public Transform target04;
    public Transform target05;
    public Transform target05b;
    public Transform target06;
    public Transform target07;
    public Transform target08;
    public Transform target09;
    public Transform target10;
    public Transform target11;
    public Transform target12;
    /// <summary>
    /// Units per second passed to Translate. CheckPlayerProgress recomputes it every fixed step,
    /// 2.2 while running and 0.9 otherwise, so any other assignment lasts only until the next step.
    /// </summary>
    float walkSpeed = 0.9f;
    /// <summary>
    /// Catch-up flag with hysteresis: it is set when the player is far ahead and cleared when the
    /// gap closes (see CheckPlayerProgress).
    /// </summary>
    bool running = false;
    /// <summary>
    /// True while the player is within 1.2 units of target05. It makes stage 6 head for target05b
    /// instead.
    /// </summary>
    bool closeToTarget05 = false;

    /// <summary>
    /// Each search point stays pending while tagged NavPoint01. Update retags it NavPoint02 after
    /// its search, and the matching stage then moves on.
    /// </summary>
    public Transform searchPoint01;
    public Transform searchPoint02;
    public Transform searchPoint03;
    public Transform searchPoint04;
    public Transform searchPoint05;
    public Transform searchPoint06;
    public Transform searchPoint07;

    /// <summary>
    /// Stays true from her arrival at a search point until Update's 4-second timer ends, so the
    /// Investigate methods are not restarted every step.
    /// </summary>
    bool investigating = false;
    float searchTimer = 0f;
    /// <summary>
    /// Set while she walks to a search point, so that Update knows which object to retag and the
    /// Investigate methods know which rotation to copy.
    /// </summary>
    public GameObject currentSearchPoint;

    RaycastHit currentGround;

    /// <summary>
    /// Number of finished chatter exchanges, from 0 to 3. It picks the next MidDialogue, so they
    /// always play in the order 00, 01, 02 whichever zone they start in.
    /// </summary>
    int midTalkState = 0;
    /// <summary>
    /// Set for the whole of a MidDialogue, so that MidRoadTalk does not start another one over it.
    /// </summary>
    bool dialogueIsActive = false;
    /// <summary>
    /// Taken from the same PlayerUI-tagged object as playerUI, so both fields name the same
    /// EquipmentMenu.
    /// </summary>
    EquipmentMenu equipment;

    /// <summary>
    /// Update refreshes this distance and CheckPlayerProgress reads it during FixedUpdate, which
    /// Unity runs before Update, so there it is one frame old.
    /// </summary>
    float dist;
    AudioSource audioSource;

    /// <summary>
    /// Each of this character's clips plays on her own audioSource, and only when settings.voice is
    /// 0.
    /// </summary>
    public AudioClip freshFootPrints;
    public AudioClip someonePassed;
    public AudioClip letsCheckHousesFurther;
    public AudioClip seeForTracks;
    public AudioClip letsCheckTheseHouses;
    public AudioClip youSmellThat;
    public AudioClip loveSmell;
    public AudioClip afterAll;

    /// <summary>
    /// AudioSource on the player object. Dialogues lower its spatialBlend to 0.6, which is more 2D
    /// and less position-dependent, and set it to 0.9 when they end.
    /// </summary>
    AudioSource alisaAudio;

    public AudioClip whatIsIt;
    public AudioClip yesBurningWood;
    public AudioClip IDontThinkAbandoned;
    public AudioClip feelsCozy;
    public AudioClip iWillGetHungry;

    /// <summary>
    /// 0 means no weapon hidden, 1 the WeaponSlot1 object and 2 the WeaponSlot2 object.
    /// WeaponHolster writes it, and WeaponUnholster reads it and resets it.
    /// </summary>
    public int weapon = 0;
    GameObject weapon01;
    GameObject weapon02;

    Settings settings;

    /// <summary>
    /// Caches components by tag or path. If a tagged object is missing, FindWithTag returns null
    /// and the GetComponent call on it throws here.
    /// </summary>
    private void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        textAtLine = GetComponent<ActivateTextAtLine>();
        theTextBox = GameObject.Find("AlisaController/TextManager").GetComponent<TextBoxManager>();
        playerUI = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        rb = gameObject.GetComponent<Rigidbody>();

        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

        audioSource = GetComponent<AudioSource>();
        playerAnim = player.GetComponentInChildren<Animator>();

        // A half-finished prologue jumps straight to stage 25, and Update then places her on the
        // later route.
        if (ProgressManager.instance.data.prologueHalfDone)
        {
            stage = 25;
           
        }

        alisaAudio = player.GetComponent<AudioSource>();

        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
    }



    private void Update()
    {

        // At stage 0 a pause is ignored, so her idle animation keeps playing. Once the script has
        // started, a pause freezes the animator and skips every check below.
        if(pauze.pauzed && stage > 0)
        {
            anim.speed = 0f;
        }
        else
        {
            anim.speed = 1f;

            dist = Vector3.Distance(player.position, transform.position);

            // Stage 1 requests the ground-search animation and a solid collider until the Animator
            // is in Search_Ground; stage 21 later makes the collider a trigger again.
            if (stage == 1)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Search_Ground"))
                {
                    GetComponent<BoxCollider>().isTrigger = false;
                    anim.SetInteger("Search", 1);
                    textAtLine.enabled = true;
                }
            }

            // When the shared text box's currentLine reaches 35 while she is still at stage 0 or
            // 1, the walk starts. The stage<2 guard stops this firing again once stage is 9001 or
            // 2.
            if (textAtLine.theTextBox != null)
            {
                if (textAtLine.theTextBox.currentLine == 35)
                {
                    if (stage < 2)
                    {
                        MoveToStage2();
                    }
                }
            }

            // After she arrives at a search point, Search is reset to 0 at 3 seconds. At 4 seconds
            // the point is retagged NavPoint02 and the timer is zeroed. At 50 frames per second
            // that is about 200 frames, after which the next NavigateToTarget call sees the new
            // tag and increments stage.
            if (investigating)
            {
                searchTimer += 1 * Time.deltaTime;
                if (searchTimer > 3f)
                {
                    anim.SetInteger("Search", 0);
                }
                if (searchTimer > 4f)
                {
                    investigating = false;
                    currentSearchPoint.tag = "NavPoint02";
                    searchTimer = 0f;
                }
            }

            CheckGroundHeight();

            MidRoadTalk();

            // Runs once, for a skipped prologue. She is placed at target07's x and z at a fixed
            // height, the Skip trigger jumps the animator, her yaw is fixed, and stage 26 hands
            // her to NavigateToTarget.
            if (stage == 25)
            {
                transform.position = new Vector3(target07.position.x, -0.12f, target07.position.z);
                anim.SetTrigger("Skip");
                transform.eulerAngles = new Vector3(0, 283.80f, 0);
                stage = 26;
            }
        }
    }

    /// <summary>
    /// All path movement runs here at the physics rate, behind the same pause gate as Update.
    /// </summary>
    private void FixedUpdate()
    {
        if (pauze.pauzed && stage > 0)
        {
            anim.speed = 0f;
        }
        else
        {
            anim.speed = 1f;
            CheckPlayerProgress();
            WalkToPositionInCutscene();
        }
    }

    /// <summary>
    /// Ends the ground search and sets stage to 9001, which no handler matches and which is above
    /// the navigation gate. WalkTimer sets stage 2 after 0.65 seconds.
    /// </summary>
    public void MoveToStage2()
    {
        anim.SetInteger("Search", 0);
        stage = 9001;
        StartCoroutine(WalkTimer());
        canTalk = false;
    }

    /// <summary>
    /// Public entry point that starts the first scripted conversation.
    /// </summary>
    public void StartDialogue01()
    {
        StartCoroutine(Dialogue01());
    }

    /// <summary>
    /// Decides walk or run speed, handles stage 6 and the soft pause at the houses, and calls
    /// NavigateToTarget for the other moving stages.
    /// </summary>
    void CheckPlayerProgress()
    {

        // Before the walk begins, velocity is cleared each step so that physics cannot push her
        // off her spot.
        if (stage <= 1)
        {
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }


        float closeToTarget05Threshold = Vector3.Distance(player.position, target05.position);

        if(closeToTarget05Threshold < 1.2f)
        {
            closeToTarget05 = true;
        }
        else
        {
            closeToTarget05 = false;
        }

        // NavigateToTarget runs only while the player is more than 1 unit away and stage is
        // between 1 and 99, so she stops whenever the player is right next to her. Stage 6 below
        // and the cutscene stages 18–21 do not pass through this gate.
        if (dist > 1 && stage > 0 && stage < 100)
        {
            NavigateToTarget();
        }
        // Within 1 unit the Walk flag is cleared. The stage 6 handler below can set it again in
        // the same step.
        if (dist < 1)
        {
            anim.SetBool("Walk", false);
        }


        // In stages 2–7 other than 6, she starts running once the player is more than 3.2 away and
        // more than 3 units ahead on x, and stops when that x gap drops below 1. For example, a
        // gap of 3.5 at distance 4 sets running, and a gap of 0.8 clears it. Stage 6 applies the
        // same rule on z, with the player ahead in the negative direction.
        if (stage > 1 && stage < 8)
        {
            if (dist > 3.2f)
            {
                if (player.position.x - transform.position.x > 3f && stage != 6)
                {
                    if (!running)
                    {
                        running = true;
                    }
                }
            }

            if (dist > 3.2f)
            {
                if (player.position.z - transform.position.z < -3f && stage == 6)
                {
                    if (!running)
                    {
                        running = true;
                    }
                }
            }

            if (running)
            {
                if(player.position.x - transform.position.x < 1f && stage != 6)
                {
                    if (running)
                    {
                        running = false;
                    }
                }
            }
            if (running)
            {
                if(player.position.z - transform.position.z > -1f && stage == 6)
                {
                    if (running)
                    {
                        running = false;
                    }
                }
            }
        }

        // Stages 28 and 29 use the same x-axis catch-up rule with no stage 6 exception.
        if(stage > 27 && stage < 30)
        {
            if (dist > 3.2f)
            {
                if (player.position.x - transform.position.x > 3f)
                {
                    if (!running)
                    {
                        running = true;
                    }
                }
            }
            if (player.position.x - transform.position.x < 1f)
            {
                if (running)
                {
                    running = false;
                }
            }
        }

        

        if (running)
        {
            walkSpeed = 2.2f;
        }
        else
        {
            walkSpeed = 0.9f;
        }

        // The exact comparison holds because walkSpeed only ever holds the literals 2.2 and 0.9.
        if (walkSpeed == 2.2f)
        {
            anim.SetBool("Run", true);
        }
        else
        {
            anim.SetBool("Run", false);
        }

        // With the player past x 50 and below z -11.2 and her at stage 7, Dialogue02 starts. Stage
        // becomes 8 at once so that it starts only one time, and the coroutine sets stage 9 when
        // it ends.
        if (player.position.z < -11.2f)
        {
            if (player.position.x > 50)
            {
                if (stage == 7)
                {
                    print("Stage 8 starts");
                    StartCoroutine(Dialogue02());
                    stage = 8;
                }
            }
        }

        // If the player reaches this spot while she is below stage 7, the soft pause is switched
        // on and the menu locked on every step until she catches up. Dialogue02 turns both off
        // again. z below -11.3 implies z below -11.2, so this region lies inside the trigger
        // region above.
        if (player.position.z < -11.3f)
        {
            if (player.position.x > 50)
            {
                if (stage < 7)
                {
                    pauze.SoftPauzeOn();
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                }
            }
        }

        // Stage 6 moves only while the player is below z 2. The closeToTarget05 flag decides
        // between target05 and target05b, so only one of the two blocks runs per step. Either
        // arrival, or passing z -10.04 further down, ends stage 6 at 7 with the walk and run flags
        // cleared.
        if (player.transform.position.z < 2f && stage == 6 && !closeToTarget05)
        {
            Vector3 direction = (target05.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 7;
            }

        }
        else if (player.transform.position.z > 2f && stage == 6)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }
        

        if(player.transform.position.z < 2f && stage == 6 && closeToTarget05)
        {
            Vector3 direction = (target05b.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 7;
            }

        }
        else if (player.transform.position.z > 2f && stage == 6)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }

        // A backstop for the end of stage 6: once her own z is below -10.04 she stops and stage 7
        // begins, even if she has not reached the chosen waypoint.
        if (stage == 6)
        {
            if (transform.position.z < -10.04f)
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                stage = 7;
            }
        }

        
            
    }

    /// <summary>
    /// Every block follows one pattern: flatten the direction to the target, turn part of the way,
    /// translate forward by walkSpeed, and set the next stage on arrival. Blocks are tested in
    /// rising stage order, so a stage changed by one block can be handled by a later block in the
    /// same call.
    /// </summary>
    void NavigateToTarget()
    {
        // A player past x 20 also ends the stage 1 search, as a second route next to the
        // currentLine trigger in Update.
        if (player.transform.position.x > 20 && stage == 1)
        {
            MoveToStage2();
        }

        // Stages 2–5 are tied to the player: she heads for target01–04 only once the player is
        // past x 18, 22, 38 and 52, and she stands still while the player is behind that line.
        if (player.transform.position.x > 18 && stage == 2)
        {
            Vector3 direction = (target01.position - transform.position);
            direction.y = 0;
            // Slerp by 1·deltaTime turns her through a fraction of the remaining angle each step,
            // about 2% at a 0.02 s step, so the turn eases out rather than snapping.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                // Only Translate moves her; clearing the velocity drops anything the physics step
                // added to the body.
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                anim.SetBool("Walk", false);
                stage = 3;
            }

        }
        else if (player.transform.position.x < 18f && stage == 2)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }


        if (player.transform.position.x > 22 && stage == 3)
        {
            Vector3 direction = (target02.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                anim.SetBool("Walk", false);
                stage = 4;
            }

        }
        else if (player.transform.position.x < 22f && stage == 3)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }


        if (player.transform.position.x > 38 && stage == 4)
        {
            Vector3 direction = (target03.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                anim.SetBool("Walk", false);
                stage = 5;
            }

        }
        else if (player.transform.position.x < 38f && stage == 4)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }


        if (player.transform.position.x > 52 && stage == 5)
        {
            Vector3 direction = (target04.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                anim.SetBool("Walk", false);
                stage = 6;
            }

        }
        else if (player.transform.position.x < 52f && stage == 5)
        {
            anim.SetBool("Walk", false);
            transform.Translate(Vector3.forward * 0 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }

        

        // A point no longer tagged NavPoint01 is skipped by incrementing stage, so checked points
        // are passed over within the same call. The first point uses an arrival radius of 0.01 and
        // the others 0.05, and turns use 2·deltaTime.
        if (stage == 9)
        {
            if (searchPoint01.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint01.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.01f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint01.gameObject;
                }
                else
                {
                    // On arrival the investigation starts once, and Update's timer takes over from
                    // there.
                    if (!investigating)
                    {
                        InvestigateDoor01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint01.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        // Points 1, 3 and 6 play the door search and points 2, 4, 5 and 7 the window search.
        if (stage == 10)
        {
            if (searchPoint02.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint02.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint02.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateWindow01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint02.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        if (stage == 11)
        {
            if (searchPoint03.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint03.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint03.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateDoor01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint03.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        if (stage == 12)
        {
            if (searchPoint04.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint04.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint04.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateWindow01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint04.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        if (stage == 13)
        {
            if (searchPoint05.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint05.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint05.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateWindow01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint05.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        if (stage == 14)
        {
            if (searchPoint06.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint06.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint06.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateDoor01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint06.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        if (stage == 15)
        {
            if (searchPoint07.tag == "NavPoint01")
            {
                Vector3 direction = (searchPoint07.position - transform.position);
                direction.y = 0;
                if (direction.magnitude > 0.05f)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 2f * Time.deltaTime);
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                    currentSearchPoint = searchPoint07.gameObject;
                }
                else
                {
                    if (!investigating)
                    {
                        InvestigateWindow01();
                        investigating = true;
                    }
                }
            }
            else if (searchPoint07.tag != "NavPoint01")
            {
                stage += 1;
            }
        }

        // After the last search point she walks to target06 and then target07, with no player
        // position line, and stage 18 starts the cutscene moves.
        if (stage == 16)
        {
            Vector3 direction = (target06.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 1f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 17;
            }
        }


        if (stage == 17)
        {
            Vector3 direction = (target07.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 18;
            }
        }

        // Stages 26–29 are the route after the stage 25 teleport: target06, target10, target11 and
        // target12, ending at stage 30.
        if(stage == 26)
        {
            Vector3 direction = (target06.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 27;
            }
        }

        if (stage == 27)
        {
            Vector3 direction = (target10.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 28;
            }
        }

        if(stage == 28)
        {
            Vector3 direction = (target11.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 29;
            }
        }

        if(stage == 29)
        {
            Vector3 direction = (target12.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 30;
            }
        }
    }

    /// <summary>
    /// Copies the search point's own rotation rather than keeping her approach direction, and sets
    /// Search to 2. InvestigateWindow01 is the same with Search 3. Update resets Search to 0 after
    /// 3 seconds.
    /// </summary>
    void InvestigateDoor01()
    {
        transform.rotation = currentSearchPoint.transform.rotation;
        anim.SetBool("Walk", false);
        print("Start Investigating Door");
        anim.SetInteger("Search", 2);
    }

    void InvestigateWindow01()
    {
        transform.rotation = currentSearchPoint.transform.rotation;
        anim.SetBool("Walk", false);
        print("Start Investigating Window");
        anim.SetInteger("Search", 3);
    }

    /// <summary>
    /// Casts 5 units straight down. Only a collider named GroundHeightCollision counts, and then,
    /// whenever her y differs from that floor's Height, y is set to Height minus 0.746.
    /// </summary>
    void CheckGroundHeight()
    {
        if(Physics.Raycast(transform.position, Vector3.down, out currentGround, 5f) && currentGround.collider.name == "GroundHeightCollision")
        {
            if(transform.position.y != currentGround.collider.GetComponent<FloorHeight>().Height)
            {
                transform.position = new Vector3(transform.position.x, currentGround.collider.GetComponent<FloorHeight>().Height - 0.746f, transform.position.z);
            }
        }
    }

    /// <summary>
    /// Stages 18–21 run here on every unpaused physics step, whatever the player's distance,
    /// because this call lies outside the dist gate in CheckPlayerProgress.
    /// </summary>
    void WalkToPositionInCutscene()
    {
        if(stage == 18)
        {
            anim.SetInteger("Search", 0);
            Vector3 direction = (target08.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 19;
            }
        }

        // She turns toward yaw 179.6 and snaps to it once eulerAngles.y minus 179.6 is above
        // -0.01. For example, a yaw of 179.595 gives -0.005 and snaps, while any yaw above 179.6
        // snaps at once. Stage 20 has no handler here, so she holds that pose until stage is set
        // to 21.
        if(stage == 19)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 179.6f, 0), 3f * Time.deltaTime);
            if (transform.eulerAngles.y - 179.6f > -0.01f)
            {
                transform.eulerAngles = new Vector3(0, 179.6f, 0);
                stage = 20;
            }
        }

        if (stage == 21)
        {
            anim.SetInteger("Search", 0);
            Vector3 direction = (target09.position - transform.position);
            direction.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), 3f * Time.deltaTime);
            // Stage 21 makes her collider a trigger, undoing the solid collider set at stage 1,
            // while she walks to target09.
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
            if (direction.magnitude > 0.1f)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            }
            else
            {
                running = false;
                walkSpeed = 0.9f;
                anim.SetBool("Walk", false);
                anim.SetBool("Run", false);
                stage = 22;
            }
        }
    }

    /// <summary>
    /// Chatter while walking: each exchange needs the player within 1.85 units, no dialogue running
    /// and her not running. The zone on x caps how many may play: x 28–36 allows only the first, x
    /// 38–45 the first two, and x 50–60 all three.
    /// </summary>
    void MidRoadTalk()
    {
        float midTalkThreshold = Vector3.Distance(player.position, transform.position);

        // Reassigned every frame so that the subtitle canvas follows whichever camera is currently
        // tagged main.
        subtitleCanvas.worldCamera = Camera.main;


        if (midTalkThreshold < 1.85f)
        {
            if(!dialogueIsActive)
            {
                if (walkSpeed < 1f)
                {
                    if (player.position.x > 28f)
                    {
                        if (player.position.x < 36f)
                        {
                            // Only one coroutine starts per call. The MidDialogue sets
                            // dialogueIsActive before its first yield, and midTalkState changes
                            // only when it finishes, so the later checks in the same call see the
                            // old state.
                            if (midTalkState == 0)
                            {
                                StartCoroutine(MidDialogue00());
                            }
                        }
                    }

                    if (player.position.x > 38f)
                    {
                        if (player.position.x < 45f)
                        {
                            if (midTalkState == 0)
                            {
                                StartCoroutine(MidDialogue00());
                            }
                            if (midTalkState == 1)
                            {
                                StartCoroutine(MidDialogue01());
                            }
                        }
                    }

                    if (player.position.x > 50f)
                    {
                        if (player.position.x < 60f)
                        {
                            if (midTalkState == 0)
                            {
                                StartCoroutine(MidDialogue00());
                            }
                            if (midTalkState == 1)
                            {
                                StartCoroutine(MidDialogue01());
                            }
                            if (midTalkState == 2)
                            {
                                StartCoroutine(MidDialogue02());
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides whichever weapon the player has out for the cutscene and remembers it in weapon: 1 is
    /// the WeaponSlot1 object, 2 the WeaponSlot2 object. FindWithTag only returns active objects,
    /// so slot 2 is looked up whenever slot 1 is not found, and 0 is kept when neither is.
    /// </summary>
    void WeaponHolster()
    {
        if(GameObject.FindWithTag("WeaponSlot1") == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
                playerAnim.SetBool("equipSword", false);
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01 = GameObject.FindWithTag("WeaponSlot1");
            weapon01.SetActive(false);
            weapon = 1;
            playerAnim.SetBool("equipPPK", false);
        }
    }

    /// <summary>
    /// Restores the weapon through the references WeaponHolster kept, because inactive objects
    /// cannot be found again by tag, and then forgets them. When weapon is 0 it only resets the
    /// fields.
    /// </summary>
    void WeaponUnholster()
    {
        if(weapon == 1)
        {
            weapon01.SetActive(true);
            playerAnim.SetBool("equipPPK", true);
        }
        if (weapon == 2)
        {
            weapon02.SetActive(true);
            playerAnim.SetBool("equipSword", true);
        }
        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }

    /// <summary>
    /// Waits out the 9001 hold, then sets stage 2 so that NavigateToTarget starts following
    /// target01.
    /// </summary>
    IEnumerator WalkTimer()
    {
        yield return new WaitForSeconds(0.65f);
        stage = 2;
    }

    /// <summary>
    /// Timeline of about 9.6 seconds: hide the weapon and look down, show the range chosen in
    /// textAtLine, and step one line per voice clip. When voice is not 0, only the text advances,
    /// on the same timing.
    /// </summary>
    IEnumerator Dialogue01()
    {
        alisaAudio.spatialBlend = 0.6f;

        WeaponHolster();

        playerAnim.SetBool("LookDown", true);

        canTalk = false;

        subtitleCanvas.worldCamera = Camera.main;

        // Points the shared text box at the Subtitles element for the length of the conversation.
        // The end of the coroutine points it back at the Text element.
        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(0.01f);

        textAtLine.ActivateText();

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(whatIsIt);
        }

        yield return new WaitForSeconds(2.35f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(freshFootPrints, 1f);
        }
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.2f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(someonePassed, 1f);
        }
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.9f);

        playerAnim.SetBool("LookDown", false);

        // About 8.46 seconds in, Search is cleared and stage set to 9001, so Update stops
        // requesting the stage 1 search animation and no navigation runs during the last lines.
        yield return new WaitForSeconds(1f);
        anim.SetInteger("Search", 0);
        stage = 9001;

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(letsCheckHousesFurther, 1f);
        }
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.8f);

        // Gives the player's weapon back before the last line, so it is active again before the
        // menu unlocks.
        WeaponUnholster();

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(seeForTracks, 1f);
        }
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2f);
        textAtLine.theTextBox.currentLine += 1;


        yield return new WaitForSeconds(0.1f);

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        theTextBox.DisableTextBox();

        yield return new WaitForSeconds(0.1f);

        // The soft pause is released before the menu is unlocked and the walk begins.
        pauze.SoftPauzeOff();

        yield return new WaitForSeconds(0.2f);

        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        yield return new WaitForSeconds(0.3f);

        // Sets 9001 again and starts WalkTimer, so stage 2 begins 0.65 seconds later.
        MoveToStage2();

        alisaAudio.spatialBlend = 0.9f;
    }

    /// <summary>
    /// Started from CheckPlayerProgress at stage 7. It runs for about 5.7 seconds with the soft
    /// pause on, then releases it, unlocks the menu and sets stage 9 to begin the house search.
    /// </summary>
    IEnumerator Dialogue02()
    {
        pauze.SoftPauzeOn();

        alisaAudio.spatialBlend = 0.6f;

        // The range is set before ActivateText, so that call shows these lines and not those left
        // from the previous conversation.
        textAtLine.startLine = 46;
        textAtLine.endLine = 48;

        yield return new WaitForSeconds(0.2f);

        subtitleCanvas.worldCamera = Camera.main;

        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        yield return new WaitForSeconds(0.01f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(letsCheckTheseHouses, 1f);
        }

        textAtLine.ActivateText();

        yield return new WaitForSeconds(2f);
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.2f);
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(0.8f);

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        theTextBox.DisableTextBox();

        yield return new WaitForSeconds(0.1f);

        pauze.SoftPauzeOff();

        yield return new WaitForSeconds(0.2f);

        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        yield return new WaitForSeconds(0.1f);
        stage = 9;
        print("stage 9");

        alisaAudio.spatialBlend = 0.9f;
    }

    /// <summary>
    /// First chatter exchange. It locks the menu, shows its own line range on the subtitles,
    /// alternates her clip and the player's clip, then clears the subtitles and restores the
    /// default text target.
    /// </summary>
    IEnumerator MidDialogue00()
    {
        alisaAudio.spatialBlend = 0.6f;
        print("mid dialogue 00");
        dialogueIsActive = true;
        equipment.canOpenMenu = false;

        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        textAtLine.startLine = 83;
        textAtLine.endLine = 85;

        yield return new WaitForSeconds(0.01f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(youSmellThat, 1f);
        }

        textAtLine.ActivateText();

        yield return new WaitForSeconds(2.2f);
        textAtLine.theTextBox.currentLine += 1;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(yesBurningWood, 1.6f);
        }

        yield return new WaitForSeconds(2.2f);
        textAtLine.theTextBox.currentLine += 1;


        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(IDontThinkAbandoned);
        }

        yield return new WaitForSeconds(3f);
        textAtLine.theTextBox.currentLine += 1;

        // The subtitle element is blanked to a single space before the text box is pointed away
        // from it, so that no line stays visible.
        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = " ";

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        theTextBox.DisableTextBox();

        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        // dialogueIsActive stays set for 0.5 seconds after the box closes, which leaves a gap
        // before the next exchange can start.
        yield return new WaitForSeconds(0.5f);

        dialogueIsActive = false;

        alisaAudio.spatialBlend = 0.9f;

        // Advances the shared counter from whatever value it had, so the next exchange is the next
        // in order no matter which coroutine ran.
        if (midTalkState == 0)
        {
            midTalkState = 1;
        }
        else if (midTalkState == 1)
        {
            midTalkState = 2;
        }
        else if (midTalkState == 2)
        {
            midTalkState = 3;
        }
    }

    /// <summary>
    /// Second chatter exchange, with the same steps as MidDialogue00 but its own line range and
    /// clips.
    /// </summary>
    IEnumerator MidDialogue01()
    {
        alisaAudio.spatialBlend = 0.6f;
        print("mid dialogue 01");
        dialogueIsActive = true;
        equipment.canOpenMenu = false;

        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        textAtLine.startLine = 36;
        textAtLine.endLine = 38;

        yield return new WaitForSeconds(0.01f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(loveSmell, 1f);
        }

        textAtLine.ActivateText();

        yield return new WaitForSeconds(2.8f);
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.5f);
        textAtLine.theTextBox.currentLine += 1;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(feelsCozy, 0.9f);
        }

        yield return new WaitForSeconds(2f);
        textAtLine.theTextBox.currentLine += 1;

        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = " ";

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        theTextBox.DisableTextBox();

        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        yield return new WaitForSeconds(0.5f);

        dialogueIsActive = false;

        alisaAudio.spatialBlend = 0.9f;

        if (midTalkState == 0)
        {
            midTalkState = 1;
        }
        else if (midTalkState == 1)
        {
            midTalkState = 2;
        }
        else if (midTalkState == 2)
        {
            midTalkState = 3;
        }
    }

    /// <summary>
    /// Last chatter exchange. It sets midTalkState to 3 outright, which matches no case in
    /// MidRoadTalk, so no further chatter starts.
    /// </summary>
    IEnumerator MidDialogue02()
    {
        alisaAudio.spatialBlend = 0.6f;
        print("mid dialogue 02");
        dialogueIsActive = true;
        equipment.canOpenMenu = false;

        theTextBox.theText = GameObject.FindWithTag("Subtitles").GetComponent<Text>();

        textAtLine.startLine = 41;
        textAtLine.endLine = 43;

        yield return new WaitForSeconds(0.01f);

        if (settings.voice == 0)
        {
            audioSource.PlayOneShot(afterAll, 1f);
        }

        textAtLine.ActivateText();

        yield return new WaitForSeconds(3f);
        textAtLine.theTextBox.currentLine += 1;

        yield return new WaitForSeconds(2.5f);
        textAtLine.theTextBox.currentLine += 1;

        if (settings.voice == 0)
        {
            alisaAudio.PlayOneShot(iWillGetHungry, 0.8f);
        }

        yield return new WaitForSeconds(2f);
        textAtLine.theTextBox.currentLine += 1;

        GameObject.FindWithTag("Subtitles").GetComponent<Text>().text = " ";

        theTextBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();

        yield return new WaitForSeconds(0.1f);

        theTextBox.DisableTextBox();

        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = true;

        yield return new WaitForSeconds(0.5f);

        dialogueIsActive = false;

        alisaAudio.spatialBlend = 0.9f;

        midTalkState = 3;

    }
}
