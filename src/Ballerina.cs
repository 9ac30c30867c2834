/*
 * Drives a melee enemy that wakes when the player comes within its detection range. Once awake it
 * turns toward its current target, walks there, and starts one of four timed attack coroutines
 * when the player is close ahead or in reach of its rays. Attack and stagger coroutines set the
 * shared CR_Running flag to freeze movement, and attackWait blocks further attacks until a stagger
 * or AttackEnding clears it. Health lost since the last reset is pooled, and more than 50 of it
 * triggers a hit reaction. At zero health the enemy disables its colliders, spawns nine toothWheel
 * objects and steps its renderer through eight materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ballerina : EnemyController {



    public SkinnedMeshRenderer graphics;
    public Material[] material;

    public AudioClip footstepSound;
    public AudioClip hitGound;

    /// <summary>
    /// Health lost since previousHealth was last reset; DamageCalculation compares it with 50 on
    /// every physics step.
    /// </summary>
    float damageStockUp;
    /// <summary>
    /// Baseline for pooled damage, reset when a hit reaction fires or when DamageRecalculate is
    /// called.
    /// </summary>
    float previousHealth;
    /// <summary>
    /// Cached in Start so CollisionSwap can toggle both body colliders together.
    /// </summary>
    BoxCollider BoxCol;
    CapsuleCollider CapCol;
    public BoxCollider topBoxCol;

    /// <summary>
    /// True while animator layer 0 is in a state tagged "Hit". It is refreshed every Update and
    /// blocks turning, walking and new attacks.
    /// </summary>
    bool inStagger;
    /// <summary>
    /// Set when Attack02 or Attack03 starts so no further attack begins; AttackEnding, HitStagger
    /// and MeleeHitStagger clear it.
    /// </summary>
    bool attackWait;

    /// <summary>
    /// Found with GetComponentInChildren in Start; FootStep and GroundHitSound play through it.
    /// </summary>
    AudioSource extraAudio;


    public AudioClip attack01Sound;
    public AudioClip attack02Sound;
    public AudioClip dieSound;
    public AudioClip laughSound;

    public AudioClip pain01Sound;
    public AudioClip pain02Sound;
    public AudioClip pain03Sound;


    KnockEffect knockEffect;

    Transform currentCam;	

	// Use this for initialization
	void Start () {

        Init();
        BoxCol = GetComponent<BoxCollider>();
        CapCol = GetComponent<CapsuleCollider>();
        enemyWalkSpeed = 1.2f;
        attackDistance = 1.4f;
        // This first roll is replaced by a fresh roll before each attack in FixedUpdate.
        attackType = Random.Range(0, 3);
		// Detection reaches 15 units beyond detectionAttribute.
		detectDistance = detectionAttribute + 15;
        enemyHealth = 320;
		// Each New Game Plus level adds a fifth of base health, rounded up; at level 2 this gives
		// 320 + ceil(640 / 5) = 448.
		enemyHealth += Mathf.Ceil((enemyHealth * ProgressManager.instance.data.newGamePlus) / 5);
        // Starting equal to health means damage pooling counts from full health.
        previousHealth = enemyHealth;
        audioSource = GetComponent<AudioSource>();
        extraAudio = GetComponentInChildren<AudioSource>();
        knockEffect = GetComponent<KnockEffect>();

	}

    void Update()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            inStagger = true;
        }
        else
        {
            inStagger = false;
        }

        if (!pauzed)
        {
            MeleeHitTimer();
        }

		// The mesh is hidden when the main camera is within 1 unit on x and z, ignoring height.
		// For example, a camera at (0.5, 3, 0.5) with the enemy at the origin gives about 0.71, so
		// the mesh is hidden.
		currentCam = Camera.main.transform;
		Vector2 camPos = new Vector2(currentCam.position.x, currentCam.position.z);
		Vector2 objPos = new Vector2(transform.position.x, transform.position.z);
		float dist = Vector2.Distance(camPos, objPos);

		if (dist < 1f)
		{
			meshRenderer.enabled = false;
		} 
		else
		{
			meshRenderer.enabled = true;
		}

    }

     void FixedUpdate () {
		GeneralAI();
        DamageCalculation();
        
       	// An attack leaves CR_Running set; here it is released only once the animator is back in
       	// an Idle-tagged state, not in transition and past half of that state's playback.
       	if (CR_Running == true)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && !anim.IsInTransition(0))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f)
                {
                    CR_Running = false;
                }
            }
        }


        // Movement logic runs only while no action coroutine holds CR_Running and no trap is
        // active.
        if (CR_Running == false && !trapActive)
        {

            // Because awake then stays true, the laugh plays only on this first wake-up.
            if (Vector3.Distance(player.position, transform.position) < detectDistance && target == player && awake == false)
            {
                awake = true;
                audioSource.PlayOneShot(laughSound);
            }

            if (awake == true && !enemyIsDead)
            {

                
                // A path-finding target, when present, replaces the direct target.
                if (pathFinding.target != null)
                {
                    target = pathFinding.target;
                }

                Vector3 moveDirection = target.position - transform.position;
                // Flattening the direction keeps LookRotation on the horizontal plane.
                moveDirection.y = 0;

                // The Slerp fraction is 1.3 × deltaTime per step, so with a 0.02 s step the enemy
                // turns 2.6 % of the remaining angle each step; while paused or staggered the
                // fraction is zero and rotation holds.
                if (!pauzed && !inStagger)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveDirection), 1.3f * Time.deltaTime);
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(moveDirection), 0 * Time.deltaTime);
                }
              
                
                // Against the player the enemy stops inside 0.7 units; toward any other target it
                // keeps walking until the flat distance is exactly zero.
                if (target == player.transform)
                {

                    if (moveDirection.magnitude > 0.7 && CR_Running == false && pauzed == false && !inStagger)
                    {
                        // Motion comes from Translate, and velocity is zeroed each step so physics
                        // forces do not add drift.
                        transform.Translate((Vector3.forward * enemyWalkSpeed) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", true);
                    }

                    else
                    {
                        transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", false);
                    }

                    if (moveDirection.magnitude < 0.7)
                    {
                        transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", false);
                    }
                }
                else
                {
                    if (moveDirection.magnitude > 0 && CR_Running == false && pauzed == false && !inStagger)
                    {
                        transform.Translate((Vector3.forward * enemyWalkSpeed) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", true);
                    }
                    else
                    {
                        transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", false);
                    }

                    if (moveDirection.magnitude == 0)
                    {
                        transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walking", false);
                    }
                }
            }
            else
            {
                transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
                rb.velocity = Vector3.zero;
                anim.SetBool("Walking", false);
            }
        }
        else if (enemyIsDead == false)
        {
            transform.Translate((Vector3.forward * 0) * 1 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            anim.SetBool("Walking", false);
        }



        // An attack starts when the player's ground point is within 10 degrees of facing and the
        // player is closer than attackDistance + 0.75, which is 2.15 units.
        lookangle = Vector3.Angle(transform.forward, playerGroundPoint.position - transform.position);
        if (lookangle < 10 && !inStagger && !attackWait && Vector3.Distance(player.position, transform.position) < attackDistance + 0.75f)
        {

            playerLookDirection = player.eulerAngles.y;

            if (CR_Running == false)
            {
                anim.SetBool("Walking", false);
                // The integer Random.Range excludes its maximum, so this rolls 0, 1 or 2: 0 starts
                // Attack01, 1 starts Attack04 and 2 starts Attack02. Only the last of these sets
                // attackWait.
                attackType = Random.Range(0, 3);
                print("Attack");
                if (attackType == 0)
                {
                    StartCoroutine(Attack01());
                }
                if (attackType == 1)
                {
                    StartCoroutine(Attack04());

                }

                if (attackType == 2)
                {

                    StartCoroutine(Attack02());
                    attackWait = true;
                }

            }

        }

        // A player struck by the 2.5-unit forward ray triggers Attack02 even outside the 10-degree
        // cone.
        if (Physics.Raycast(rayPoint.transform.position, rayPoint.transform.forward, out rayHit, 2.5f) && !inStagger && !attackWait)
        {

            if (rayHit.collider.gameObject.tag == "Player")
            {
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                if (CR_Running == false)
                {
                    anim.SetBool("Walking", false);
                    print("Attack");
                    StartCoroutine(Attack02());
                    attackWait = true;
                }
            }
        }
        else if ( Physics.Raycast(rayPoint.transform.position, rayPoint.transform.right, out rayHit, 2.5f) || Physics.Raycast(rayPoint.transform.position, -rayPoint.transform.right, out rayHit, 2.5f) && !inStagger && !attackWait)
        {

            if (rayHit.collider.gameObject.tag == "Player")
            {
                playerLookDirection = rayHit.collider.transform.eulerAngles.y;
                if (CR_Running == false)
                {
                    anim.SetBool("Walking", false);
                    print("Attack");
                    StartCoroutine(Attack03());
                    attackWait = true;
                }
            }
        }

        playerLookDirectionReturnValue = playerFacingDirection.transform.localEulerAngles.y;
        // hitDirection is re-read every physics step from the GetPlayerDirection component on
        // playerDetector.
        hitDirection = playerDetector.GetComponent<GetPlayerDirection>().theDirection;


        // The enemyIsDead guard makes the death sequence run only once.
        if (enemyHealth <= 0 && enemyIsDead == false)
        {

            // Stopping coroutines first keeps a pending attack or stagger from resetting Attack or
            // CR_Running later, and the death coroutines are started after this call so they
            // survive it. CR_Running stays true so the movement branch stays off.
            StopAllCoroutines();
            anim.SetInteger("Attack", 0);
            CR_Running = true;
            anim.SetTrigger("Die");
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            topBoxCol.enabled = false;
            enemyIsDead = true;
            rb.velocity = transform.forward * 0;
			StartCoroutine(SpawnToothWheels());
            audioSource.PlayOneShot(dieSound);
            StartCoroutine(DieMaterialChange());
            HitEffect();
            ProgressManager.instance.GetComponent<KillCounter>().Count();

        }

    }

    /// <summary>
    /// Damage is pooled until it exceeds 50. For example, health going 320 → 290 → 260 gives 30
    /// with no reaction, then 60, which fires GetHit and a pain voice and moves the baseline to
    /// 260.
    /// </summary>
    void DamageCalculation()
    {
        damageStockUp = previousHealth - enemyHealth;

        if (damageStockUp > 50)
        {

            anim.SetTrigger("GetHit");
            previousHealth = enemyHealth;
            damageStockUp = 0;
            PainVoice();

        }
    }

    /// <summary>
    /// Discards any pooled damage, so the next reaction counts from current health.
    /// </summary>
    public void DamageRecalculate()
    {
        previousHealth = enemyHealth;
    }

    /// <summary>
    /// Pitch varies between 0.9 and 1.1 on each step so repeated footsteps sound different.
    /// </summary>
    public void FootStep()
    {
        extraAudio.pitch = Random.Range(0.9f, 1.1f);
        extraAudio.PlayOneShot(footstepSound);
    }


    /// <summary>
    /// A hit while already in a Hit-tagged state does not restart the stagger. Otherwise any
    /// running attack coroutine is cancelled, and the enemy is woken even at zero health.
    /// </summary>
    public override void GotHit()
    {

        if (enemyHealth > 0)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            {
                StopAllCoroutines();
                StartCoroutine(HitStagger());
                HitEffect();
            }
        }
        if (awake == false)
        {
            awake = true;
        }
    }

    /// <summary>
    /// Works like GotHit but uses the longer MeleeHitStagger.
    /// </summary>
    public override void GotMeleeHit()
    {
        if (enemyHealth > 0)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
            {
                StopAllCoroutines();
                StartCoroutine(MeleeHitStagger());
                HitEffect();
            }
        }
        if (awake == false)
        {
            awake = true;
        }
    }

    /// <summary>
    /// Unlike GotHit, this cancels coroutines without checking the Hit state, so it can restart a
    /// stagger already in progress; it also knocks the enemy back.
    /// </summary>
    public void TopHit()
    {

        StopAllCoroutines();
        if (enemyHealth > 0)
        {
                StartCoroutine(TopHitStagger());
                knockEffect.KnockBack();
                HitEffect();

        }
        if (awake == false)
        {
            awake = true;
        }

    }
    /// <summary>
    /// Cancels any running action and replaces it with ShortThink, a short random pause.
    /// </summary>
    public override void BlockReflect()
    {

        StopAllCoroutines();
        if (enemyHealth > 0)
        {
                
				StopAllCoroutines();
                ShortThinkStart();

               
        }
        if (awake == false)
        {
            awake = true;
        }
    }

    public void PlayHitSound()
    {
        
            audioSource.PlayOneShot(hitSound, 1);
        
       
       
    }

    public void ShortThinkStart()
    {
        StartCoroutine(ShortThink());
    }

    /// <summary>
    /// Lets callers start the death material sequence on its own.
    /// </summary>
    public void MaterialChange()
    {
        StartCoroutine(DieMaterialChange());
    }
    public void RightWeaponOn()
    {
        rightWeapon.SetActive(true);
    }

    public void LeftWeaponOn()
    {
        leftWeapon.SetActive(true);
    }

    /// <summary>
    /// Turns off both weapon objects; HitStagger and MeleeHitStagger also switch them off directly.
    /// </summary>
    public void WeaponOff()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
    }

    public void AttackEnd()
    {
        StartCoroutine(AttackEnding());
    }

    /// <summary>
    /// Turns the body colliders on and off, and switches the top box between trigger and solid.
    /// </summary>
    public void CollisionSwap()
    {
        // BoxCol alone decides which way the swap goes, and CapCol and topBoxCol follow it.
        if(BoxCol.enabled == true)
        {
            BoxCol.enabled = false;
            CapCol.enabled = false;
            topBoxCol.isTrigger = false;
        }
        else
        {
            BoxCol.enabled = true;
            CapCol.enabled = true;
            topBoxCol.isTrigger = true;
        }
    }

    /// <summary>
    /// Movement is released after 0.15 s, and new attacks are allowed 0.4 s after that, at 0.55 s
    /// in total.
    /// </summary>
    IEnumerator AttackEnding()
    {
        yield return new WaitForSeconds(0.15f);
        CR_Running = false;        
        yield return new WaitForSeconds(0.4f);
        attackWait = false; 
    }

    /// <summary>
    /// CR_Running stops movement while a random 0.1–0.5 s delay passes before Attack is set. Attack
    /// is reset to 0 after 0.4 s so the animator does not re-enter the attack. CR_Running stays set
    /// until the Idle check in FixedUpdate or AttackEnding clears it.
    /// </summary>
    public IEnumerator Attack01()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetInteger("Attack", 1);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("Attack", 0);
    }

    /// <summary>
    /// Attack02, Attack03 and Attack04 follow Attack01 step for step and differ only in the Attack
    /// value.
    /// </summary>
    public IEnumerator Attack02()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetInteger("Attack", 2);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("Attack", 0);
    }

    public IEnumerator Attack03()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetInteger("Attack", 3);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("Attack", 0);
    }

    public IEnumerator Attack04()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        anim.SetInteger("Attack", 4);
        yield return new WaitForSeconds(0.4f);
        anim.SetInteger("Attack", 0);
    }

    /// <summary>
    /// Holds CR_Running for a random 0.1–0.5 s, then releases it.
    /// </summary>
    public IEnumerator ShortThink()
    {
        CR_Running = true;
        rb.velocity = transform.forward * 0;
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		CR_Running = false;
    }

    /// <summary>
    /// CR_Running is set 0.05 s in and cleared 0.3 s later, together with attackWait.
    /// </summary>
    public IEnumerator HitStagger()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        anim.SetInteger("Attack", 0);
        audioSource.pitch = 1;

        PlayHitSound();
        audioSource.PlayOneShot(hitSound);

        anim.SetTrigger("GetHit");
        yield return new WaitForSeconds(0.05f);
        
        CR_Running = true;

        yield return new WaitForSeconds(0.3f);
		CR_Running = false;
		attackWait = false;
    }

    /// <summary>
    /// After 0.7 s control passes to ShortThink, which keeps CR_Running for another 0.1–0.5 s
    /// before releasing it.
    /// </summary>
    public IEnumerator MeleeHitStagger()
    {
        rightWeapon.SetActive(false);
        leftWeapon.SetActive(false);
        anim.SetInteger("Attack", 0);

        audioSource.pitch = 1;
        PlayHitSound();
        audioSource.PlayOneShot(hitSound);

        anim.SetTrigger("GetHit");
        yield return new WaitForSeconds(0.05f);

        CR_Running = true;

        yield return new WaitForSeconds(0.7f);
        ShortThinkStart();
        attackWait = false;
        
    }

    /// <summary>
    /// Unlike the other staggers, this does not disarm the weapons or fire GetHit.
    /// </summary>
    public IEnumerator TopHitStagger()
    {
       
        audioSource.pitch = 1;
        PlayHitSound();
        audioSource.PlayOneShot(hitSound);

        yield return new WaitForSeconds(0.05f);

        CR_Running = true;

        yield return new WaitForSeconds(0.3f);
        CR_Running = false;
        
    }

    /// <summary>
    /// Spawns nine toothWheel objects: the first at 1.2 s, then one every 0.125 s, with the last at
    /// 1.2 + 8 × 0.125 = 2.2 s.
    /// </summary>
    public IEnumerator SpawnToothWheels()
    {
        yield return new WaitForSeconds(1.2f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
    }

    /// <summary>
    /// The material array needs at least eight entries. Delays grow between swaps, and the last
    /// swap lands at 1.3 + 0.35 + 0.42 + 0.52 + 0.64 + 0.76 + 0.88 + 1 = 5.87 s.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
        yield return new WaitForSeconds(1.3f);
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
        yield return new WaitForSeconds(1);
        graphics.material = material[7];
    }

    /// <summary>
    /// Nothing plays while audioSource is busy, so pain sounds do not stack; otherwise each of the
    /// three clips has an equal chance.
    /// </summary>
    public void PainVoice()
    {
        if(!audioSource.isPlaying)
        {
            int sound = Random.Range(0, 3);
            if (sound == 0)
            {
                audioSource.PlayOneShot(pain01Sound);
            }
            else if (sound == 1)
            {
                audioSource.PlayOneShot(pain02Sound);
            }
            else if (sound == 2)
            {
                audioSource.PlayOneShot(pain03Sound);
            }
        }
    }

    /// <summary>
    /// Picks one of two attack clips with equal chance, whether or not other audio is playing.
    /// </summary>
    public void AttackVoice()
    {
        
        int sound = Random.Range(0, 2);
        if (sound == 0)
        {
            audioSource.PlayOneShot(attack01Sound);
        }
        else if (sound == 1)
        {
            audioSource.PlayOneShot(attack02Sound);
        }
        
    }

    public void GroundHitSound()
    {
        extraAudio.PlayOneShot(hitGound);
    }
}
