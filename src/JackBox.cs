/*
 * Runs a box enemy with two states. While state is 0 it sits kinematic, turning only rotPoint
 * toward its target while the spine copies that yaw, and it closes up again if the player stays
 * away. A hit in that state gives it legs and moves state to 1, where it walks after its target as
 * a dynamic body. FixedUpdate handles motion, attack choice and death. Update handles the
 * kinematic switch, seated turning and random laughs. Coroutines share CR_Running as a lock that
 * blocks motion and attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JackBox : EnemyController
{
    public SkinnedMeshRenderer graphics;
    public Material[] material;

    /// <summary>
    /// 0 means seated in the box and 1 means walking. Only GetLegs sets it, to 1, and nothing sets
    /// it back.
    /// </summary>
    int state = 0;

    public Transform spine;
    public Transform rotPoint;

    /// <summary>
    /// Seconds spent idle and seated with the player beyond 4 units. It resets only when it passes
    /// 2.75, not when the player comes back, so separate waits add up.
    /// </summary>
    float closeTimer = 0;

    public AudioClip attackSound;
    public AudioClip dieSound;
    public AudioClip getLegs;
    public AudioClip jumpOut;
    public AudioClip retreat;
    public AudioClip fallDown;
    public AudioClip laugh;
    public AudioClip footstepSound;

    /// <summary>
    /// Seconds since the last laugh, compared against laughTimerMax, the randomly chosen gap before
    /// the next one.
    /// </summary>
    float laughTimer;
    float laughTimerMax;

    KnockEffect knockEffect;

    void Start()
    {
        
        base.Init();

        enemyWalkSpeed = 2.0f;
        attackDistance = 2.0f;


        enemyHealth = 80;
        // Health grows by a fifth per new-game-plus level, rounded up. At level 2 it is 80 +
        // Ceil(80 * 2 / 5) = 112.
        enemyHealth += Mathf.Ceil(enemyHealth * ProgressManager.instance.data.newGamePlus / 5);


        // Random.Range with int arguments excludes the maximum, so the gap is a whole 5 to 11
        // seconds.
        laughTimerMax = Random.Range(5, 12);

        player = GameObject.FindWithTag("Player").transform;

        knockEffect = GetComponent<KnockEffect>();
    }


    void Update()
    {
        // Seated, the body is kinematic so physics can't move the box; with legs it turns dynamic.
        // The flag is written only when it differs from the state.
        if (state == 0 && rb.isKinematic == false)
        {
            rb.isKinematic = true;
        }
        else if (state == 1 && rb.isKinematic == true)
        {
            rb.isKinematic = false;
        }

        if (awake == true)
        {
            if(state == 0)
            {
                if (enemyIsDead == false)
                {
                    if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && pauzed == false)
                    {
                        //look at target (& make it follow the player when seated, while still being intelligent
                        Vector3 rotPos = target.position - rotPoint.position;
                        rotPos.y = 0;
                        // Slerps by 1.8 * deltaTime, about 3 percent of the remaining angle per
                        // frame at 60 frames per second.
                        rotPoint.rotation = Quaternion.Slerp(rotPoint.rotation, Quaternion.LookRotation(rotPos), 1.8f * Time.deltaTime);
                    }
                }
            }
        }



        if (awake == true)
        {
            if (enemyIsDead == false)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && pauzed == false)
                {


                    // Laughs only while awake, alive, unpaused and in an Idle-tagged state.
                    // Otherwise the timer pauses rather than resetting.
                    laughTimer += 1f * Time.deltaTime;


                    if (laughTimer > laughTimerMax)
                    {
                        laughTimer = 0;

                        laughTimerMax = Random.Range(5, 12);

                        audioSource.PlayOneShot(laugh);


                    }
                }
            }
        }



        if (pauzed == false)
        {
            MeleeHitTimer();
        }


    }
    void FixedUpdate()
    {
        GeneralAI();

        if (CR_Running == false)
        {
            if (trapActive == false)
            {

                // In FixedUpdate, Time.deltaTime returns the fixed step, so closeTimer counts real
                // seconds.
                if (Vector3.Distance(player.position, transform.position) > 4)
                {
                    if (awake == true)
                    {
                        if (state == 0)
                        {
                            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                            {

                                closeTimer += 1f * Time.deltaTime;

                                if(closeTimer > 2.75f)
                                {
                                    closeTimer = 0;
                                    // After 2.75 s of accumulated idle waiting, Close puts the box
                                    // back to sleep and disables its box collider.
                                    Close();
                                }

                             
                            }
                        }
                    }
                }

                if (awake == true)
                {
                    if (enemyIsDead == false)
                    {
                        if (state == 1)
                        {
                            // Stands still while a Jumping-tagged state plays or the animator is
                            // mid-transition.
                            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jumping") == false && anim.IsInTransition(0) == false)
                            {

                                // Keeps the previous target when pathFinding has none.
                                if (pathFinding.target != null)
                                {
                                    target = pathFinding.target;
                                }
                               


                                //look at target
                                Vector3 lookPos = target.position - transform.position;
                                lookPos.y = 0;


                                if (pauzed == false)
                                {
                                    // Turns 1.5 * deltaTime of the remaining angle per step. A
                                    // factor of 0 while paused leaves the rotation as it is.
                                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPos), 1.5f * Time.deltaTime);

                                }
                                else
                                {
                                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookPos), 0f * Time.deltaTime);
                                }


                                // fighting motion
                                if (target == player)
                                {

                                    // The target is compared to the player by reference. It walks
                                    // while the horizontal gap is over 1.3 units and stops inside
                                    // it. Velocity is zeroed every step, so only Translate moves
                                    // the body.
                                    if (lookPos.magnitude > 1.3f && CR_Running == false && pauzed == false)
                                    {
                                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", true);
                                    }
                                    else
                                    {
                                        transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", false);
                                    }

                                    if (lookPos.magnitude < 0.6)
                                    {
                                        transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", false);
                                    }
                                }
                                else //exploring & no line of sight motion
                                {

                                    // Following a non-player target, it walks until it stands
                                    // exactly on that target's horizontal position.
                                    if (lookPos.magnitude > 0 && CR_Running == false && pauzed == false)
                                    {
                                        transform.Translate(Vector3.forward * enemyWalkSpeed * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", true);
                                    }
                                    else
                                    {
                                        transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", false);
                                    }

                                    if (lookPos.magnitude == 0)
                                    {
                                        transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                                        rb.velocity = Vector3.zero;
                                        anim.SetBool("isWalking", false);
                                    }
                                }
                            }
                            else
                            {
                                transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                                rb.velocity = Vector3.zero;
                                anim.SetBool("isWalking", false);

                            }
                        }
                        else
                        {
                            transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("isWalking", false);
                        }
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("isWalking", false);
                    }
                }
                else
                {
                    transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("isWalking", false);

                }
            }
            else
            {
                // While locked or trapped, a living body is held still. Once dead, velocity is
                // left alone, and isWalking isn't changed here.
                if (enemyIsDead == false)
                {
                    transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                }

            }
        }
        else
        {
            if (enemyIsDead == false)
            {
                transform.Translate(Vector3.forward * 0f * Time.deltaTime);
                rb.velocity = Vector3.zero;
            }
        }

        // light attack when close to player, lookAngle shows how close the player is

        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);

        // With legs, it attacks when the player's ground point is within 10 degrees of the body's
        // forward and the player is under attackDistance + 0.75 = 2.75 units away.
        if (lookangle < 10 && Vector3.Distance(player.position, transform.position) < attackDistance+0.75f && awake == true && state == 1)
        {
       
            playerLookDirection = player.eulerAngles.y;
            if (CR_Running == false)
            {
                anim.SetBool("isWalking", false);
                StartCoroutine(Attack02());
            }

        }

        // Seated, the angle uses the body's forward, which this class turns only in state 1. So
        // Attack01 fires only when the player stands within 12 degrees of the box's fixed facing.
        if (lookangle < 12 && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f && awake == true && state == 0)
        {

            playerLookDirection = player.eulerAngles.y;
            if (CR_Running == false)
            {
                anim.SetBool("isWalking", false);
                StartCoroutine(Attack01());
            }

        }

         

        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;

        // Runs once, guarded by enemyIsDead. Pending attack triggers are cleared so no swing plays
        // over the death animation, and CR_Running is set to block the motion and attack checks.
        if (enemyHealth <= 0)
        {
            if (enemyIsDead == false)
            {
                StopAllCoroutines();

                anim.ResetTrigger("Attack01");
                anim.ResetTrigger("Attack02");

                CR_Running = true;


                // All three body colliders go off.
                collider01.enabled = false;
                collider02.enabled = false;
                GetComponent<BoxCollider>().enabled = false;

                rb.velocity = transform.forward * 0f;
                StartCoroutine(SpawnToothWheels());
                mainWeapon.SetActive(false);

                HitEffect();
                ProgressManager.instance.GetComponent<KillCounter>().Count();

                // The death animation matches the posture: Die01 when seated, Die02 with legs.
                // Since state is only ever 0 or 1, exactly one branch marks it dead.
                if(state == 0)
                {
                    anim.SetBool("Die01", true);
                    enemyIsDead = true;
                }

                if (state == 1)
                {
                    anim.SetBool("Die02", true);
                    enemyIsDead = true;
                }
                  

                    

            }

        }
      
    }

    /// <summary>
    /// LateUpdate runs after the animator has posed the skeleton, so the copied yaw overrides the
    /// animated spine while seated.
    /// </summary>
    void LateUpdate()
    {

        if (state == 0)
        {
            RotateSpine();
        }
    }


    void RotateSpine()
    {
        // Only the y angle is copied; the spine keeps its own x and z.
        spine.eulerAngles = new Vector3(spine.eulerAngles.x, rotPoint.eulerAngles.y, spine.eulerAngles.z);
    }

    public void JumpOutInteract()
    {
        StartCoroutine(JumpOutInteraction());

    }

    /// <summary>
    /// Opens the lid, wakes the enemy and enables collider01. state is untouched here; legs come
    /// only from GetLegs.
    /// </summary>
    public void JumpOut()
    {
        audioSource.PlayOneShot(jumpOut);
        anim.SetBool("Open", true);
        if(awake == false)
        {
            awake = true;
        }
        collider01.enabled = true;
    }

    public void Close()
    {
        anim.SetBool("Open", false);
        // Within this class, Close is the only place awake goes back to false.
        awake = false;
        GetComponent<BoxCollider>().enabled = false;
        audioSource.PlayOneShot(retreat);
    }

    void GetLegs()
    {
        state = 1;
        anim.SetBool("CanWalk", true);
        audioSource.PlayOneShot(getLegs);
    }


    public void FootStep()
    {
        audioSource.PlayOneShot(footstepSound);
    }
    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }

    public void WeaponOn()
    {

        mainWeapon.SetActive(true);

    }
    public void WeaponOff()
    {

        mainWeapon.SetActive(false);
        StartCoroutine(AttackEnding());

    }

    public void AttackSwing()
    {
        audioSource.PlayOneShot(attackSound);
    }
    public void GroundHit()
    {
        audioSource.PlayOneShot(fallDown);
    }

    /// <summary>
    /// A hit on a closed box only makes it jump out, with no knockback or hit effect; otherwise
    /// knockback and the effect play. Either way, pending attack triggers are cleared, a seated box
    /// gets legs, and CR_Running is released so it can move or attack on the next step.
    /// </summary>
    public override void GotHit()
    {


        if (awake == false)
        {
            awake = true;
        }
       
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Closed"))
        {
            JumpOut();
        }
        else
        {
            
            audioSource.PlayOneShot(hitSound);
            knockEffect.KnockBack();
            HitEffect();
        }

        anim.ResetTrigger("Attack02");
        anim.ResetTrigger("Attack01");

        if (state == 0)
        {
            GetLegs();
        }

        CR_Running = false;
    }

    /// <summary>
    /// Handled the same way as GotHit.
    /// </summary>
    public override void GotMeleeHit()
    {
       
        if (awake == false)
        {
            awake = true;
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Closed"))
        {
            JumpOut();
        }
        else
        {

            audioSource.PlayOneShot(hitSound);
            knockEffect.KnockBack();
            HitEffect();
        }

        anim.ResetTrigger("Attack02");
        anim.ResetTrigger("Attack01");

        if (state == 0)
        {
            GetLegs();
        }

        CR_Running = false;
    }
    /// <summary>
    /// Scripted opening: after 0.5 s the box jumps out and the player's animator falls and slides
    /// back. 0.1 s later the player's isInteracting flag is cleared and the lock is released.
    /// </summary>
    IEnumerator JumpOutInteraction()
    {
        yield return new WaitForSeconds(0.5f);
        JumpOut();
        player.GetComponentInChildren<Animator>().SetTrigger("Fall");
        player.GetComponentInChildren<AlisaAnimationEvents>().ImpactSlideBack();

        yield return new WaitForSeconds(0.1f);
        player.GetComponentInChildren<Animator>().SetBool("isInteracting", false);

        CR_Running = false;
    }

    /// <summary>
    /// Unlocks CR_Running 0.5 s after WeaponOff, ending the attack.
    /// </summary>
    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(0.5f);

        CR_Running = false;
    }

    /// <summary>
    /// Locks CR_Running and waits a random 0.05 to 0.5 s before the seated attack. The lock is
    /// released by AttackEnding after WeaponOff, or by a hit.
    /// </summary>
    public IEnumerator Attack01()
    {
        CR_Running = true;

        rb.velocity = transform.forward * 0f;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);

        anim.SetTrigger("Attack01");
    }
    /// <summary>
    /// Same as Attack01 but fires the walking attack.
    /// </summary>
    public IEnumerator Attack02()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0f;
        shortThinkTimer = Random.Range(0.05f, 0.5f);
        yield return new WaitForSeconds(shortThinkTimer);

        anim.SetTrigger("Attack02");
    }

    public IEnumerator SpawnToothWheels()
    {
        //spawn wheels after 1.2 seconds
        //shorter than headwalker because fall animation is shorter
        //slow down between wheel spawns

        yield return new WaitForSeconds(1.2f);
        // Spawns four wheels, at 1.2, 1.325, 1.45 and 1.575 s after death.
        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);

        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);

    }
    /// <summary>
    /// Steps graphics through material[0] to material[7], the last 4.57 s after the first, so the
    /// array needs at least eight entries.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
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
}
