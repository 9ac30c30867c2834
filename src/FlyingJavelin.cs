/*
 * Moves a thrown javelin forward every physics step until a trigger contact stops it, damages
 * whatever enemy part it touched, and then turns it into a pickup. OnTriggerEnter chooses a target
 * by tag or object name, lowers that target's health and calls HitEnemy or EnvironmentHit. Those
 * set state, which ends the forward motion in FixedUpdate, and enable the pickup colliders. After
 * an enemy hit, checkDown drops the javelin nose-down until a short raycast finds the ground.
 * TakeJavelin runs the pickup coroutine, and a later Action or Cancel press in Update ends it and
 * deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingJavelin : MonoBehaviour
{
    /// <summary>
    /// First MeshRenderer found in the children; JavelinPickup hides it once the pickup animation
    /// has had time to reach the javelin.
    /// </summary>
    MeshRenderer graphics;

    PauzeGame pauze;
    Settings settings;

    public ParticleSystem shatter;
    public ParticleSystem sparks;

    Rigidbody rb;

    AudioSource audioSource;

    public AudioClip hookSound;
    public AudioClip hitSound;
    public AudioClip myPickUpSound;

    private int state; // 0 = flying, 1 = stuck in enemy, 2 = Hit Environment

    public BoxCollider[] pickUpCol; // 0 = ground level, 1 = Stuck

    bool checkDown;

    /// <summary>
    /// Base damage per hit. Head shots multiply it by 13 (50 × 13 = 650), and Ballerina and
    /// Octoqueen top hits multiply it by 1.5 (75).
    /// </summary>
    private float damage = 50;

    /// <summary>
    /// Set true only at the end of JavelinPickup, so Update listens for the closing key press only
    /// after the pickup text has been shown.
    /// </summary>
    bool pickUpIsActive;
    Animator anim;
    BoxCollider damageCollider;

    // Start is called before the first frame update
    void Start()
    {
        // Start expects ProgressManager.instance to carry a PauzeGame, with Settings on the same
        // object; FixedUpdate reads pauze on every step.
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        settings = pauze.GetComponent<Settings>();

        rb = GetComponent<Rigidbody>();

        audioSource = GetComponent<AudioSource>();
        graphics = GetComponentInChildren<MeshRenderer>();

        // Replaces any array assigned in the inspector with every BoxCollider on this object and
        // its children. HitEnemy, EnvironmentHit and JavelinPickup switch the whole array
        // together.
        pickUpCol = GetComponentsInChildren<BoxCollider>();

        // The player's Animator. OnTriggerEnter uses it to ignore enemy-body contacts during layer
        // 0 transitions, and the pickup coroutines use it to set interaction bools.
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        damageCollider = GetComponent<BoxCollider>();        
    }

    // Update is called once per frame
    void Update()
    {
        // Keys are polled only while a pickup is open, so Action presses during normal play do not
        // reach this object.
        if (pickUpIsActive)
        {
            if(Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                StartCoroutine(EndPickUp());
                // Clearing the flag straight away means a second press cannot start EndPickUp
                // again while its 0.2 s wait runs.
                pickUpIsActive = false;
            }
        }

    }

    private void FixedUpdate()
    {
        

        if (!pauze.pauzed && state == 0)
        {
            // Flight speed is 12 units per second. With a 0.02 s fixed step that is 0.24 units per
            // step. Velocity is zeroed so Rigidbody forces such as gravity never build up on top
            // of the scripted motion.
            transform.Translate(Vector3.forward * 12 * Time.fixedDeltaTime);
            rb.velocity = Vector3.zero;
        }
        else
        {
            // A zero translation moves nothing. Once paused or no longer in state 0, the only
            // effect here is holding velocity at zero.
            transform.Translate(Vector3.forward * 0);
            rb.velocity = Vector3.zero;
        }

        // The fall ignores both pause and state. It runs at 7.5 units per second along forward,
        // which HitEnemy has turned to point down.
        if (checkDown)
        {
            transform.Translate(Vector3.forward * 7.5f * Time.fixedDeltaTime);
            rb.velocity = Vector3.zero;

            // A 0.5-unit ray along the downward forward on the Default layer stops the fall once
            // ground is within half a unit.
            if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, 0.5f, LayerMask.GetMask("Default")))
            {
                checkDown = false;

                HitSparks();
            }
        }
        
    }

    /// <summary>
    /// The first enemy-body check is a separate if. Every check after it forms one else-if chain,
    /// so only one of those targets is handled per contact.
    /// </summary>
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
        {
            EnemyController enemy = collision.transform.GetComponent<EnemyController>();

            if (enemy == null)
            {
                enemy = collision.transform.GetComponentInParent<EnemyController>();
                
            }

            // meleeHitActive stops the same enemy taking repeated damage while it is set. The
            // transition check skips contacts made while the player's animator is blending states
            // on layer 0.
            if (enemy != null && enemy.meleeHitActive == false && anim.IsInTransition(0) == false)
            {
                enemy.GotMeleeHit();
                enemy.meleeHitActive = true;

                HitEnemy();

                // Turning the damage collider off ends further hits. It also blocks the
                // environment branch below, which requires the collider to be enabled.
                damageCollider.enabled = false;

                enemy.hitHeight = transform.position.y;
                // For example, an enemy at 120 health drops to 70.
                enemy.enemyHealth -= damage;
            }
        }
        //  Block
        if (collision.tag == "Block")
        {
            // Block hits deal no damage. They only notify the parent EnemyController and stop the
            // javelin.
            EnemyController enemy = collision.transform.GetComponentInParent<EnemyController>();
            enemy.BlockHit();

            HitEnemy();

            damageCollider.enabled = false;
        }
        //  Head Shot

        else if (collision.gameObject.name == "Head")
        {
            EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();

            // Needs both a clear meleeHitActive and headShotPossible. Otherwise the contact passes
            // with no effect and the javelin keeps flying.
            if (enemy.meleeHitActive == false && enemy.headShotPossible == true)
            {
                enemy.enemyHealth -= damage * 13;
                enemy.hitHeight = transform.position.y;
                enemy.HeadShot();
                enemy.meleeHitActive = true;

                HitEnemy();

                damageCollider.enabled = false;
            }
        }

        //  Jackbox

        else if (collision.gameObject.name == "JackBoxInteract")
        {
            JackBox jackBox = collision.gameObject.GetComponentInParent<JackBox>();

            if (jackBox.meleeHitActive == false)
            {
                jackBox.meleeHitActive = true;
                jackBox.hitHeight = transform.position.y;
                jackBox.enemyHealth -= damage;

                HitEnemy();
                jackBox.GotHit();

                damageCollider.enabled = false;
            }
        }

        //  Ballerina

        else if (collision.gameObject.name == "BodyTop")
        {
            Ballerina ballerina = collision.gameObject.GetComponentInParent<Ballerina>();

            if(ballerina.meleeHitActive == false)
            {
                ballerina.hitHeight = transform.position.y;
                ballerina.enemyHealth -= damage * 1.5f;
                ballerina.meleeHitActive = true;

                ballerina.TopHit();

                HitEnemy();

                damageCollider.enabled = false;
            }
        }

        //  Glass Hag

        else if (collision.gameObject.name == "GlassHead")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                glassHag.hitHeight = transform.position.y;
                // Each GlassHag part has its own pool (head, body, left arm, right arm), each
                // reduced by 50 in its branch.
                glassHag.headHealth -= damage;
                glassHag.meleeHitActive = true;

                HitEnemy();

                glassHag.GotHit();

                damageCollider.enabled = false;
            }
        }
        else if (collision.gameObject.name == "Spine01")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                glassHag.hitHeight = transform.position.y;
                glassHag.bodyHealth -= damage;
                glassHag.meleeHitActive = true;

                HitEnemy();

                glassHag.GotHit();

                damageCollider.enabled = false;
            }
        }
        else if (collision.gameObject.name == "UpperArm.L")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                glassHag.hitHeight = transform.position.y;
                glassHag.leftArmHealth -= damage;
                glassHag.meleeHitActive = true;

                HitEnemy();

                glassHag.GotHit();

                damageCollider.enabled = false;
            }
        }
        else if (collision.gameObject.name == "UpperArm.R")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                glassHag.hitHeight = transform.position.y;
                glassHag.rightArmHealth -= damage;
                glassHag.meleeHitActive = true;

                HitEnemy();

                glassHag.GotHit();

                damageCollider.enabled = false;
            }
        }
        // octoqueen

        else if (collision.gameObject.name == "BossTop")
        {
            Octoqueen octo = collision.gameObject.GetComponentInParent<Octoqueen>();

            if (octo.meleeHitActive == false)
            {
                octo.hitHeight = transform.position.y;
                octo.enemyHealth -= damage * 1.5f;
                octo.meleeHitActive = true;

                octo.TopHit();

                HitEnemy();

                damageCollider.enabled = false;
            }
        }
        //  Elise
        else if (collision.gameObject.name == "Elise")
        {
            // Elise takes no damage and has no meleeHitActive guard. Every contact while the
            // collider is enabled triggers GotHit.
            EliseQuest elise = collision.gameObject.GetComponent<EliseQuest>();

            elise.hitHeight = transform.position.y;
            elise.GotHit();

            HitEnemy();

            damageCollider.enabled = false;
        }
        else if (collision.gameObject.tag == "Untagged" && collision.gameObject.layer != 2 && collision.tag != "Player" && damageCollider.enabled == true)
        {
            EnvironmentHit();
            // Logs the struck object's name to the console.
            print("Javelin hit: " + collision.name);
            damageCollider.enabled = false;
        }
    }

    private void HitEnemy()
    {
        // Any state other than 0 stops forward flight in FixedUpdate.
        state = 1;

        // A pitch of 90° makes transform.forward point straight down, so the checkDown translation
        // and the raycast both work downward.
        transform.eulerAngles = new Vector3(90, 0, 0);
        checkDown = true;

        audioSource.PlayOneShot(hitSound);

        foreach (BoxCollider b in pickUpCol)
        {
            b.enabled = true;
        }
    }

    private void EnvironmentHit()
    {
        // State 2 leaves checkDown false, so the javelin stays where it struck instead of falling.
        state = 2;

        HitSparks();

        audioSource.PlayOneShot(hookSound);

        foreach (BoxCollider b in pickUpCol)
        {
            b.enabled = true;
        }
    }

    void HitSparks()
    {
        // The integer Random.Range excludes its maximum, so 3 to 9 sparks are emitted.
        sparks.Emit(Random.Range(3, 10));
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }


    public void TakeJavelin()
    {
        StartCoroutine(JavelinPickup());
        // Runs immediately, while the coroutine is still waiting out its 0.45 s before hiding the
        // mesh.
        pauze.pauzeOn();
    }

    IEnumerator JavelinPickup()
    {
        // State 3 is not one of the values listed on the field. Being non-zero, it still keeps
        // FixedUpdate from moving the javelin.
        state = 3;

        anim.SetBool("isInteracting", true);
        

        yield return new WaitForSeconds(0.45f);

        graphics.enabled = false;              

        audioSource.PlayOneShot(myPickUpSound);

        gameObject.GetComponent<ActivateTextAtLine>().ActivateText();

        pickUpIsActive = true;

        // Adds one to the saved count of javelins held.
        ProgressManager.instance.data.javelin_Holding += 1;

        // Disabling the pickup colliders prevents the same javelin being taken twice.
        foreach (BoxCollider b in pickUpCol)
        {
            b.enabled = false;
        }
    }

    IEnumerator EndPickUp()
    {
        anim.SetBool("PickingUp", false);
        anim.SetBool("isInteracting", false);

        // The 0.2 s delay lets the animator leave the interaction state before the object is
        // switched off.
        yield return new WaitForSeconds(0.2f);

        gameObject.SetActive(false);
    }
}
