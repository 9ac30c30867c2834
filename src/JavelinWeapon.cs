/*
 * Drives the player's javelin slot. While a javelin is held, it shows the javelin mesh, opens a
 * short hit window during its melee swing, and can throw it as a projectile. Once the javelin is
 * gone, it falls back to alternating bare-hand punches and blocks, or, with slot-three outfit 10,
 * to fireballs. Each frame Update reads the held count and the super-strength flag from
 * ProgressManager and, unless paused, runs Punch, Block and PunchTimer in that order. The player's
 * Animator is the shared state: triggers and bools are set here, and the current state's tags and
 * normalized time decide which colliders are enabled. OnTriggerEnter then applies damage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JavelinWeapon : MonoBehaviour
{

    /// <summary>
    /// Animator found among the player's children in Start; every attack, block and timing check
    /// reads layer 0 of it.
    /// </summary>
    private Animator anim;
    private WeaponControl weapon;
    private Settings settings;
    private PauzeGame pauze;

    /// <summary>
    /// Base damage per hit. Body hits deal 15, Head deals ten times this, and BodyTop and BossTop
    /// deal 1.5 times this; addon is then added on top of each.
    /// </summary>
    private float weaponStrength = 15.0f;

    private AudioSource audioSource;

    public AudioClip punchHitSound;
    public AudioClip punchSwingSound;

    public AudioClip blockImpactSound;

    private AudioSource voiceSource;

    public AudioClip voice01, voice02, voice03, voice04, voice05;

    public AudioClip bladeSound;

    /// <summary>
    /// Seconds since the last punch or javelin swing, advanced only while cantAttack is set.
    /// </summary>
    private float punchTimer;

    /// <summary>
    /// Cooldown flag set by every punch and javelin swing; PunchTimer clears it after 0.5 s
    /// bare-handed or 0.7 s with the javelin.
    /// </summary>
    private bool cantAttack;

    /// <summary>
    /// Which hand throws the next punch; it is flipped after each punch so left and right
    /// alternate.
    /// </summary>
    public bool punchHand;

    public BoxCollider damageCollider01;
    public BoxCollider damageCollider02;
    /// <summary>
    /// Taken from this object's own BoxCollider in Start; it is the javelin's damage collider and
    /// is only switched on inside the melee hit window.
    /// </summary>
    private BoxCollider damageCollider03;
    public BoxCollider blockCollider;

    /// <summary>
    /// canAttack opens once the Aim state is reached and closes while a block starts; canBlock is
    /// cleared by a swing and restored when the swing ends.
    /// </summary>
    private bool canAttack, canBlock;

    public GameObject leftBlade, rightBlade;

    /// <summary>
    /// Recomputed at the start of every Update from javelin_Holding, so setting it elsewhere only
    /// lasts until the next frame.
    /// </summary>
    private bool javelinGone;

    public AudioClip javelinThrowSound;
    public GameObject flyingJavelinPrefab;

    MeshRenderer graphics;

    /// <summary>
    /// Extra damage added to every hit: 5 with super strength, otherwise 0. For example, a body hit
    /// is 15 + 5 = 20.
    /// </summary>
    float addon;

    public Transform spawnPoint;

    /// <summary>
    /// Aim transform borrowed from WeaponControl; Update casts a ray from it to place throwTarget.
    /// </summary>
    Transform targeter;

    /// <summary>
    /// Point the javelin spawn point faces, moved every frame to what the aim ray hits.
    /// </summary>
    public Transform throwTarget;

    public AudioClip throwSound;

    /// <summary>
    /// timerActive blocks a new fireball throw until timer passes 1.2 s in FireRateTimer.
    /// </summary>
    bool timerActive;
    float timer;

    /// <summary>
    /// Set by SpawnFireBall so that only one fireball appears per throw cycle; FireRateTimer clears
    /// it.
    /// </summary>
    bool threwIt;

    /// <summary>
    /// True only when a fireball may be thrown this cycle; it is written by FireBallCode and read
    /// by ThrowFire on the next frame, because ThrowFire runs first.
    /// </summary>
    bool canAttack2;

    public ParticleSystem handFire;

    public GameObject fireBall;

    /// <summary>
    /// Pivot pitched from the player's vertical aim angle; the fireball aim ray starts here.
    /// </summary>
    public Transform rotPoint;

    /// <summary>
    /// End point of the fireball aim ray; fireSpawn turns to face it each frame.
    /// </summary>
    public Transform aimPoint;

    RaycastHit rayHit;

    public Transform fireSpawn;


    // Start is called before the first frame update

    void Start()
    {
        // The player object is found by its tag, and its WeaponControl supplies the aim state, the
        // voice AudioSource and the Animator used below.
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        // PauzeGame is expected on the same persistent object as Settings.
        pauze = settings.GetComponent<PauzeGame>();
        voiceSource = weapon.GetComponent<AudioSource>();
        anim = weapon.GetComponentInChildren<Animator>();
        audioSource = GetComponent<AudioSource>();
        damageCollider03 = GetComponent<BoxCollider>();
        graphics = GetComponent<MeshRenderer>();
        targeter = weapon.dualPistolsAimTarget;
    }

    // Update is called once per frame
    void Update()
    {

        // A held count above zero means the javelin is in hand; zero or less selects the bare-hand
        // and fireball modes.
        if (ProgressManager.instance.data.javelin_Holding > 0)
        {
            javelinGone = false;
        }
        else
        {
            javelinGone = true;
        }

        if (ProgressManager.instance.data.superStrength)
        {
            addon = 5.0f;
        }
        else
        {
            addon = 0.0f;
        }

        if (javelinGone)
        {
            // With no javelin, all three equip flags are cleared, so the Animator leaves any
            // sword, PPK or M1 pose.
            if (anim.GetBool("equipSword") || anim.GetBool("equipPPK") || anim.GetBool("equipM1"))
            {  
                anim.SetBool("equipSword", false);
                anim.SetBool("equipPPK", false);
                anim.SetBool("equipM1", false);
            }
            if (graphics.enabled)
            {
                graphics.enabled = false;
            }
        }
        else
        {
            // With the javelin held and equipSword already set, only the PPK and M1 flags change
            // here.
            if (anim.GetBool("equipSword"))
            {
                anim.SetBool("equipSword", true);
                anim.SetBool("equipPPK", false);
                anim.SetBool("equipM1", false);
            }
            if (!graphics.enabled)
            {
                graphics.enabled = true;
            }
        }

        // Input handling and timers run only outside both pause modes. The Animator-based
        // canAttack, blade and aiming steps below still run while paused.
        if (!pauze.pauzed && !pauze.softPauzed)
        {
            Punch();
            Block();
            PunchTimer();

            // Bare-hand mode: the mesh is reset to a fixed local rotation, and the fireball pose
            // is turned off.
            if (ProgressManager.instance.data.slot03Dress != 10 && javelinGone)
            {
                transform.localEulerAngles = new Vector3(-90.0f, 0.0f, 0.0f);
                anim.SetBool("FireBalls", false);
            }
            else
            {
                // Fireball mode needs outfit 10 and no javelin. ThrowFire reads canAttack2 from
                // the previous frame's FireBallCode, and FireRateTimer runs before the new
                // canAttack2 is computed.
                if (ProgressManager.instance.data.slot03Dress == 10 && javelinGone)
                {
                    ThrowFire();
                    FireRateTimer();
                    FireBallCode();

                    fireSpawn.LookAt(aimPoint);
                    anim.SetBool("FireBalls", true);
                }
                else if (anim.GetBool("FireBalls"))
                {
                    anim.SetBool("FireBalls", false);
                    handFire.Stop();
                }
            }

        }

        if (weapon.isAiming)
        {
            // Attacks unlock only after the Aim state has been fully entered, not midway through
            // the transition into it.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0))
            {
                canAttack = true;
            }
        }

        if (weapon.isAiming || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
        {
            // Blades appear only when unlocked, with no javelin, and while aiming, attacking or
            // blocking; in every other case both are hidden.
            if (ProgressManager.instance.data.blades && javelinGone)
            {
                leftBlade.SetActive(true);
                rightBlade.SetActive(true);
            }
            else
            {
                leftBlade.SetActive(false);
                rightBlade.SetActive(false);
            }
        }
        else
        {
            leftBlade.SetActive(false);
            rightBlade.SetActive(false);
        }


        RaycastHit hit;

        // Aim ray up to 200 units; with no hit, the target sits 50 units straight ahead, so the
        // javelin always has a point to face.
        if (Physics.Raycast(targeter.position, targeter.forward, out hit, 200.0f))
        {
            throwTarget.position = hit.point;
        }
        else
        {
            throwTarget.position = targeter.position + (targeter.forward * 50.0f);
        }

        spawnPoint.LookAt(throwTarget);

    }

    /// <summary>
    /// Reads attack input and manages the damage colliders. It first tries to start a punch or a
    /// javelin swing, returning at once when one starts. Otherwise it switches colliders off or on
    /// according to the current Animator state.
    /// </summary>
    private void Punch()
    {
        if (weapon.isAiming && canAttack == true)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
            {
                // A new attack needs no block in progress, no Animator transition and an expired
                // cooldown.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0) && cantAttack == false)
                {
                    // Bare-hand punching: no javelin and not the fireball outfit.
                    if (javelinGone && ProgressManager.instance.data.slot03Dress != 10)
                    {
                        if (Input.GetKeyDown(settings.keys["Action"]))
                        {
                            // The hand chosen here picks MeleeAttack 2 with collider 02, while the
                            // other hand uses MeleeAttack 1 with collider 01.
                            if (punchHand)
                            {
                                anim.SetInteger("MeleeAttack", 2);
                                anim.SetTrigger("Punch");

                                cantAttack = true;
                                punchHand = !punchHand;

                                damageCollider02.enabled = true;

                                canBlock = false;

                                audioSource.pitch = Random.Range(0.9f, 1.1f);
                                audioSource.PlayOneShot(punchSwingSound);

                                ProgressManager.instance.data.weaponOfChoice[3]++;

                                // Random.Range(0, 2) gives 0 or 1, so a voice line is tried on
                                // half of these punches.
                                int whichChoice = Random.Range(0, 2);

                                if (whichChoice == 0)
                                {
                                    // Random.Range(0, 6) gives 0 to 5; values 0 to 4 pick one of
                                    // the five clips, and 5 matches none, so no voice plays.
                                    int whichVoice = Random.Range(0, 6);
                                    if (whichVoice == 0)
                                    {
                                        voiceSource.PlayOneShot(voice01);
                                    }
                                    if (whichVoice == 1)
                                    {
                                        voiceSource.PlayOneShot(voice02);
                                    }
                                    if (whichVoice == 2)
                                    {
                                        voiceSource.PlayOneShot(voice03);
                                    }
                                    if (whichVoice == 3)
                                    {
                                        voiceSource.PlayOneShot(voice04);
                                    }
                                    if (whichVoice == 4)
                                    {
                                        voiceSource.PlayOneShot(voice05);
                                    }
                                }

                                // Returning here skips the cleanup below. In this frame the
                                // Animator has not yet left its current state, so that cleanup
                                // would reset the Punch trigger and disable the collider that was
                                // just enabled.
                                return;
                            }
                            else
                            {
                                anim.SetInteger("MeleeAttack", 1);
                                anim.SetTrigger("Punch");

                                cantAttack = true;
                                punchHand = !punchHand;

                                damageCollider01.enabled = true;

                                canBlock = false;

                                audioSource.pitch = Random.Range(0.9f, 1.1f);
                                audioSource.PlayOneShot(punchSwingSound);

                                ProgressManager.instance.data.weaponOfChoice[3]++;


                                // Random.Range(0, 5) gives 0 to 4, so this hand tries a voice line
                                // only on one punch in five.
                                int whichChoice = Random.Range(0, 5);

                                if (whichChoice == 0)
                                {
                                    int whichVoice = Random.Range(0, 6);
                                    if (whichVoice == 0)
                                    {
                                        voiceSource.PlayOneShot(voice01);
                                    }
                                    if (whichVoice == 1)
                                    {
                                        voiceSource.PlayOneShot(voice02);
                                    }
                                    if (whichVoice == 2)
                                    {
                                        voiceSource.PlayOneShot(voice03);
                                    }
                                    if (whichVoice == 3)
                                    {
                                        voiceSource.PlayOneShot(voice04);
                                    }
                                    if (whichVoice == 4)
                                    {
                                        voiceSource.PlayOneShot(voice05);
                                    }
                                }

                                return;
                            }
                        }
                    }
                    else
                    {

                        // Fireball mode handles its own input in ThrowFire, so Punch stops here.
                        if (ProgressManager.instance.data.slot03Dress == 10 && javelinGone)
                        {
                            return;
                        }
                        else
                        {
                            // Javelin in hand: holding Action keeps the shooting pose; releasing
                            // it clears the pose.
                            if (Input.GetKey(settings.keys["Action"]))
                            {
                                anim.SetBool("shooting", true);
                            }
                            else if (!Input.GetKey(settings.keys["Action"]))
                            {
                                anim.SetBool("shooting", false);
                            }

                            // Reload or Sprint starts the javelin melee swing. Clearing canBlock
                            // here means Block, which runs after Punch, does not also start a
                            // block from the same key press.
                            if (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
                            {
                                anim.SetTrigger("Punch");

                                cantAttack = true;
                                canBlock = false;

                                audioSource.pitch = Random.Range(0.9f, 1.1f);
                                audioSource.PlayOneShot(punchSwingSound);

                                ProgressManager.instance.data.weaponOfChoice[17]++;

                                return;
                            }
                        }
                    }
                }

            }
        }
        else
        {
            // When aiming stops or attacks are locked, the shooting pose is dropped, and
            // WeaponControl's reloading flag is cleared with it.
            if (anim.GetBool("shooting"))
            {
                anim.SetBool("shooting", false);
                weapon.isReloading = false;
            }
        }

        // Bare-hand cleanup runs in three cases: past the midpoint of an attack, outside any
        // attack, or when the player is hit. In each case all damage colliders go off, the Punch
        // trigger is reset and blocking is allowed again.
        if (javelinGone)
        {
            if (!anim.IsInTransition(0))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    // Example: at normalized time 0.6 the punch has passed its striking half, so
                    // its collider is disabled for the rest of the swing.
                    if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                    {
                        damageCollider01.enabled = false;
                        damageCollider02.enabled = false;
                        damageCollider03.enabled = false;
                        anim.ResetTrigger("Punch");

                        canBlock = true;
                    }
                }
            }
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.IsInTransition(0))
            {
                damageCollider01.enabled = false;
                damageCollider02.enabled = false;
                damageCollider03.enabled = false;
                anim.ResetTrigger("Punch");

                canBlock = true;
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            {
                damageCollider01.enabled = false;
                damageCollider02.enabled = false;
                damageCollider03.enabled = false;
                anim.ResetTrigger("Punch");

                canBlock = true;
            }
        }
        else
        {

            // With the javelin held, its collider is live only while the Javelin_Melee state is
            // between 0.3 and 0.5 normalized time and not in transition. At 0.4 it is on; at 0.2
            // or 0.6 it is off.
            if (!anim.IsInTransition(0))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Javelin_Melee"))
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
                        {
                            damageCollider03.enabled = true;
                        }
                        else
                        {
                            damageCollider03.enabled = false;
                        }
                    }
                    else
                    {
                        damageCollider03.enabled = false;
                    }
                }
                else
                {
                    damageCollider03.enabled = false;
                }
            }
            else
            {
                damageCollider03.enabled = false;
            }
        }
    }

    /// <summary>
    /// Starts a block on Reload or Sprint, and then keeps the block collider in step with the
    /// Animator. While a block or impact plays, the block collider is on and all damage colliders
    /// are off. A hit or slide state turns the block collider off last, so that state wins.
    /// </summary>
    private void Block()
    {

        // Outfit 10 cannot block. Starting a block also needs canBlock, aiming, and neither an
        // attack nor a block already playing.
        if (canBlock && ProgressManager.instance.data.slot03Dress != 10)
        {
            if (weapon.isAiming)
            {


                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
                    {
                        if (Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"]))
                        {
                            blockCollider.enabled = true;
                            anim.SetTrigger("Blocking");
                            // Attacks stay locked until the block state is almost finished.
                            canAttack = false;
                        }
                    }
                }
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            blockCollider.enabled = true;

            damageCollider01.enabled = false;
            damageCollider02.enabled = false;
            damageCollider03.enabled = false;
        }
        else
        {
            blockCollider.enabled = false;
        }


        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Block"))
        {
            // Past 95% of the block state, outside a transition, the Blocking trigger is reset and
            // attacks are allowed again.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && !anim.IsInTransition(0))
            {
                anim.ResetTrigger("Blocking");
                canAttack = true;
            }
        }

        // A leftover Blocking trigger is reset during hits, attacks and impacts, so a late press
        // does not fire after they end.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact"))
        {
            anim.ResetTrigger("Blocking");
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            blockCollider.enabled = false;
        }

    }

    /// <summary>
    /// Applies damage when an enabled collider of this weapon touches a recognised target. Each
    /// branch checks the target's meleeHitActive flag first and sets it after a hit, so one contact
    /// deals damage once until that flag is cleared. With outfit 9, each landed hit also heals the
    /// player by 4, capped at 100; for example, 98 becomes 100. The name checks are separate ifs,
    /// so one collider can match more than one branch.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {

        // Only trigger BoxColliders count as enemy body parts here.
        if (collision is BoxCollider && collision.GetComponent<BoxCollider>().isTrigger)
        {

            if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
            {

                // The EnemyController may sit on the touched object or on one of its parents.
                EnemyController enemyController = collision.transform.GetComponent<EnemyController>();

                if (enemyController == null)
                {
                    enemyController = collision.transform.GetComponentInParent<EnemyController>();
                }


                if (enemyController != null)
                {
                    if (!enemyController.meleeHitActive)
                    {
                        // No damage while the Animator is between states, so a contact during a
                        // transition is ignored.
                        if (!anim.IsInTransition(0))
                        {
                            enemyController.hitHeight = transform.position.y;

                            enemyController.GotMeleeHit();
                            enemyController.meleeHitActive = true;
                            enemyController.enemyHealth -= (weaponStrength + addon);

                            PlayHitSound();

                            if (ProgressManager.instance.data.slot03Dress == 9)
                            {
                                ProgressManager.instance.data.PlayerHealth += 4.0f;
                                if (ProgressManager.instance.data.PlayerHealth > 100)
                                {
                                    ProgressManager.instance.data.PlayerHealth = 100;
                                }
                            }
                        }
                    }

                    // A Block-tagged part notifies its enemy even when meleeHitActive has already
                    // stopped the damage.
                    if (collision.tag == "Block")
                    {
                        enemyController.BlockHit();
                    }
                }
            }
        }

        // Head hits need headShotPossible and deal 15 × 10 + addon, which is 150, or 155 with
        // super strength.
        if (collision.gameObject.name == "Head")
        {

            EnemyController EnemyController = collision.gameObject.GetComponentInParent<EnemyController>();

            if (!EnemyController.meleeHitActive)
            {
                if (EnemyController.headShotPossible)
                {
                    EnemyController.hitHeight = transform.position.y;
                    EnemyController.enemyHealth -= ((weaponStrength * 10) + addon);
                    EnemyController.HeadShot();

                    EnemyController.meleeHitActive = true;

                    PlayHitSound();

                    if (ProgressManager.instance.data.slot03Dress == 9)
                    {
                        ProgressManager.instance.data.PlayerHealth += 4.0f;
                        if (ProgressManager.instance.data.PlayerHealth > 100)
                        {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                }
            }
        }

        if (collision.gameObject.name == "JackBoxInteract")
        {

            JackBox jackBox = collision.gameObject.GetComponentInParent<JackBox>();

            if (!jackBox.meleeHitActive)
            {
                jackBox.hitHeight = transform.position.y;

                jackBox.enemyHealth -= (weaponStrength + addon);

                PlayHitSound();

                jackBox.GotMeleeHit();

                jackBox.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        // BodyTop and BossTop take 1.5 times the base: 22.5, or 27.5 with super strength.
        if (collision.gameObject.name == "BodyTop")
        {

            Ballerina ballerina = collision.gameObject.GetComponentInParent<Ballerina>();

            if (!ballerina.meleeHitActive)
            {
                ballerina.hitHeight = transform.position.y;

                ballerina.enemyHealth -= ((weaponStrength * 1.5f) + addon);

                ballerina.TopHit();

                PlayHitSound();

                ballerina.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        // The GlassHag keeps separate pools for head, body (Spine01), left arm and right arm; each
        // named part reduces only its own pool by 15 + addon.
        if (collision.gameObject.name == "GlassHead")
        {

            GlassHag glass = collision.gameObject.GetComponentInParent<GlassHag>();

            if (!glass.meleeHitActive)
            {

                glass.hitHeight = transform.position.y;

                glass.headHealth -= (weaponStrength + addon);

                PlayHitSound();

                glass.meleeHitActive = true;

                glass.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        if (collision.gameObject.name == "Spine01")
        {

            GlassHag glass = collision.gameObject.GetComponentInParent<GlassHag>();

            if (!glass.meleeHitActive)
            {

                glass.hitHeight = transform.position.y;

                glass.bodyHealth -= (weaponStrength + addon);

                PlayHitSound();

                glass.meleeHitActive = true;

                glass.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        if (collision.gameObject.name == "UpperArm.L")
        {

            GlassHag glass = collision.gameObject.GetComponentInParent<GlassHag>();

            if (!glass.meleeHitActive)
            {

                glass.hitHeight = transform.position.y;

                glass.leftArmHealth -= (weaponStrength + addon);

                PlayHitSound();

                glass.meleeHitActive = true;

                glass.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        if (collision.gameObject.name == "UpperArm.R")
        {

            GlassHag glass = collision.gameObject.GetComponentInParent<GlassHag>();

            if (!glass.meleeHitActive)
            {

                glass.hitHeight = transform.position.y;

                glass.rightArmHealth -= (weaponStrength + addon);

                PlayHitSound();

                glass.meleeHitActive = true;

                glass.GotHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        if (collision.gameObject.name == "BossTop")
        {

            Octoqueen bossBits = collision.gameObject.GetComponentInParent<Octoqueen>();

            if (!bossBits.meleeHitActive)
            {
                bossBits.hitHeight = transform.position.y;

                bossBits.enemyHealth -= ((weaponStrength * 1.5f) + addon);

                bossBits.TopHit();

                PlayHitSound();

                bossBits.meleeHitActive = true;

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4.0f;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts up while an attack cooldown is running. The limit is 0.5 s bare-handed and 0.7 s with
    /// the javelin, judged by the current javelinGone value. At 60 fps, a bare-hand cooldown ends
    /// after about 31 frames. When it ends, the timer resets and both attacking and blocking are
    /// allowed again.
    /// </summary>
    void PunchTimer()
    {
        if (cantAttack)
        {
            punchTimer += Time.deltaTime;

            if (javelinGone)
            {
                if (punchTimer > 0.5f)
                {
                    punchTimer = 0.0f;
                    cantAttack = false;

                    canBlock = true;
                }
            }
            else
            {
                if (punchTimer > 0.7f)
                {
                    punchTimer = 0.0f;
                    cantAttack = false;

                    canBlock = true;
                }
            }
        }
    }

    /// <summary>
    /// Plays the blade clip whenever the left blade is showing; otherwise it plays the punch clip.
    /// The choice follows Update's blade visibility.
    /// </summary>
    public void PlayHitSound()
    {
        if (!leftBlade.activeSelf)
        {
            audioSource.PlayOneShot(punchHitSound);
        }
        else
        {
            audioSource.PlayOneShot(bladeSound);
        }
    }

    public void PlayBlockSound()
    {
        audioSource.PlayOneShot(blockImpactSound);
    }

    /// <summary>
    /// Throws the javelin only if one is held. It hides the mesh and spawns the projectile at
    /// spawnPoint, using the rotation Update gave it by facing throwTarget. Setting javelin_Holding
    /// to 0 makes the next Update keep javelinGone true. No method in this class calls this, so a
    /// throw happens only when outside code invokes it.
    /// </summary>
    public void SpawnFlyingJavelin()
    {

        if (javelinGone == false)
        {
            graphics.enabled = false;
            javelinGone = true;
            Instantiate(flyingJavelinPrefab, spawnPoint.position, spawnPoint.rotation);
            ProgressManager.instance.data.weaponOfChoice[17]++;
            ProgressManager.instance.data.javelin_Holding = 0;
            weapon.SetScene();
            audioSource.PlayOneShot(javelinThrowSound);
        }
    }

    /// <summary>
    /// Decides whether a fireball can be thrown, keeps the hand flame in step, and aims the
    /// fireball ray from the player's vertical angle.
    /// </summary>
    void FireBallCode()
    {

        // Fireballs are allowed only while aiming in a settled Aim state with the fire-rate timer
        // idle.
        if (weapon.isAiming && anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0) && !timerActive)
        {
            canAttack2 = true;
        }
        else
        {
            canAttack2 = false;
        }

        if (canAttack2)
        {
            if (!handFire.isPlaying)
            {
                handFire.Play();
            }
        }

        if (!weapon.isAiming)
        {
            handFire.Stop();
        }

        // Pitch is the vertical angle times −50, keeping the current yaw and zero roll. For
        // example, a vertical angle of 0.2 gives a pitch of −10 degrees.
        rotPoint.eulerAngles = new Vector3(-weapon.verticalAngle * 50.0f, rotPoint.eulerAngles.y, 0.0f);

        // Aim ray up to 50 units; with no hit, the aim point is 50 units ahead, so the distance is
        // capped the same way in both cases.
        if (Physics.Raycast(rotPoint.position, rotPoint.forward, out rayHit, 50.0f))
        {
            aimPoint.position = rayHit.point;
        }
        else
        {
            aimPoint.position = rotPoint.position + (rotPoint.forward * 50.0f);
        }


    }

    /// <summary>
    /// On Action, starts a fireball throw: it triggers the Punch animation, starts the 1.2 s
    /// fire-rate timer, plays the throw clip and counts the throw. The projectile itself is created
    /// separately by SpawnFireBall.
    /// </summary>
    void ThrowFire()
    {

        if (weapon.isAiming)
        {
            if (canAttack2)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0))
                    {
                        if (Input.GetKeyDown(settings.keys["Action"]))
                        {   
                            if (!timerActive)
                            {
                                anim.SetTrigger("Punch");

                                timerActive = true;

                                audioSource.pitch = Random.Range(0.9f, 1.1f);
                                audioSource.PlayOneShot(throwSound);

                                ProgressManager.instance.data.weaponOfChoice[0]++;
                            }
                        }

                    }
                }

            }
        }
    }

    /// <summary>
    /// Once the timer passes 1.2 s, both timerActive and threwIt reset, allowing the next throw and
    /// the next spawn.
    /// </summary>
    void FireRateTimer()
    {
        if (timerActive)
        {
            timer += Time.deltaTime;

            if (timer > 1.2f)
            {
                timer = 0.0f;
                timerActive = false;

                threwIt = false;
            }
        }
    }

    /// <summary>
    /// Creates at most one fireball per throw cycle: threwIt blocks repeat calls until
    /// FireRateTimer clears it. The fireball spawns at fireSpawn, which Update keeps facing
    /// aimPoint. No method in this class calls this.
    /// </summary>
    public void SpawnFireBall()
    {
        if (!threwIt)
        {
            threwIt = true;
            handFire.Stop();

            Instantiate(fireBall, fireSpawn.position, fireSpawn.rotation);
        }
        
    }

}
