/*
 * Runs a short-lived fishing variant of the creature that starts at a fixed depth with a random
 * heading and drifts using the facing of the nearest point holder. After 9 unpaused seconds alive
 * it triggers a jump back and moves toward that holder. It deactivates itself when the Jump In
 * animation finishes, when deadAndGone is set, or when its death animation plays while the fishing
 * rod is active. Update reads the animator's state tags to set speed and colliders, while
 * FixedUpdate handles pause, drift and death.
 */
using UnityEngine;
using System.Collections;

public class GlassmaidFishing : EnemyController {

    public ParticleSystem splash01;
    public ParticleSystem splash02;

    /// <summary>
    /// If left unassigned, Start picks the nearest of the three point holders within 10 units.
    /// </summary>
    public Transform moveTarget;

    public SkinnedMeshRenderer graphics;
    public Material[] material;

    CapsuleCollider capcol;
    BoxCollider boxcol;

    /// <summary>
    /// Counts unpaused live time; once past 9 seconds jumpBack is set and the JumpBack trigger
    /// fires, only once.
    /// </summary>
    float jumpBackTimer;
    bool jumpBack;

    public Transform[] pointHolders;

    float dist;

    public AudioClip jumpOutWater;

    FishingGame fishingGame;


    //Start
    void Start () {
        //call initiate for parent class * must be called
        Init();
        //set speed
        enemyWalkSpeed = 1f;
        //set health
        enemyHealth = 10;

        audioSource = GetComponent<AudioSource>();

        // Random yaw gives each spawned creature a different heading.
        transform.eulerAngles = new Vector3(0,Random.Range(0,360), 0);

        boxcol = GetComponent<BoxCollider>();
        capcol = GetComponent<CapsuleCollider>();

        //Find pointHolders
        pointHolders[0] = GameObject.Find("PointHolder01").transform;
        pointHolders[1] = GameObject.Find("PointHolder02").transform;
        // pointHolders must already have at least three slots, because Start fills them by index.
        pointHolders[2] = GameObject.Find("PointHolder03").transform;

        fishingGame = GameObject.Find("FishingCanvas").GetComponent<FishingGame>();

        if (moveTarget == null)
        {
            // The 10-unit starting distance means holders farther away are never chosen. With
            // distances 12, 7 and 4, the third holder wins.
            dist = 10f;

            foreach(Transform obj in pointHolders)
            {
                float dist2 = Vector3.Distance(transform.position, obj.transform.position);

                if (dist2 < dist)
                {
                    dist = dist2;
                    moveTarget = obj;
                }
            }
        }

        // Forces a fixed spawn depth whatever height it was placed at.
        transform.position = new Vector3(transform.position.x, -11.19f, transform.position.z);

        //Darkness
        AmbientLight light = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

        Color materialColor = light.materialColor;

        Color black = new Color(0, 0, 0, 0);

        // As in the main creature, an all-zero ambient colour keeps this original tint on every
        // death material.
        Color originalColor = graphics.material.GetColor("_Tint");

        foreach (Material mat in material)
        {
            if (materialColor != black)
            {
                mat.SetColor("_Tint", materialColor);
            }
            else
            {
                mat.SetColor("_Tint", originalColor);
            }
        }

    }
	
	// Update is called once per frame
	void Update () {
        //Speed manager
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jumping"))
        {
            // Jumping moves at 0.9 with no colliders, Die stops it with no colliders, and any
            // other state drifts at 0.1 with solid colliders on.
            enemyWalkSpeed = 0.9f;
            boxcol.enabled = false;
            capcol.enabled = false;
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Die"))
        {
            enemyWalkSpeed = 0f;
            boxcol.enabled = false;
            capcol.enabled = false;

            // When dying while the fishing rod is active, the creature is hidden at once.
            if (fishingGame.fishingRod.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            capcol.isTrigger = false;
            enemyWalkSpeed = 0.1f;
            boxcol.enabled = true;
            capcol.enabled = true;
        }

        // The ray point tracks moveTarget every frame.
        rayPoint.transform.LookAt(moveTarget);

        if (pauzed == false)
        {
            if (enemyIsDead == false)
            {
                if (jumpBack == false)
                {
                    jumpBackTimer += Time.deltaTime;

                    if(jumpBackTimer > 9f)
                    {
                        jumpBack = true;
                        anim.SetTrigger("JumpBack");
                    }
                }
            }

          
        }

        //Destroy
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jump In") == true)
        {
            // A normalizedTime above 1 with no transition means the Jump In clip has played
            // through once.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !anim.IsInTransition(0))
            {
                gameObject.SetActive(false);
            }
        }

        if(jumpBack == true)
        {
            Vector3 targetDirection = moveTarget.position - transform.position;
            targetDirection.y = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetDirection), 2.3f * Time.deltaTime);

            // MoveTowards at 2 units per second never overshoots the holder.
            transform.position = Vector3.MoveTowards(transform.position, moveTarget.position, 2f * Time.deltaTime);
        }
    }

    //Fixed Update
    void FixedUpdate()
    {


        if(pauzed == true)
        {

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Jumping") == false)
            {
                // Pause freezes the animator and skips movement, except mid-jump so a jump already
                // in progress is not stopped.
                anim.speed = 0;
                return;
            }
        }

        anim.speed = 1;


        if (deadAndGone == true)
        {
            gameObject.SetActive(false);
            return;
        }

        //Move to position
        rb.velocity = Vector3.zero;
        // Translate works in local space by default, so moveTarget.forward is applied relative to
        // the creature's own rotation.
        transform.Translate(moveTarget.forward * enemyWalkSpeed * Time.deltaTime);

        //Death
        if (enemyHealth <= 0 && enemyIsDead == false)
        {
            anim.SetTrigger("Die");
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            hitParticles.Emit(10);
            enemyIsDead = true;
            rb.velocity = transform.forward * 0f;
            StartCoroutine(SpawnToothWheels());
            StartCoroutine(DieMaterialChange());
        }
    }

    //Spawn Tooth Wheels
    public IEnumerator SpawnToothWheels()
    {


        // After 1.3 s, four tooth wheels spawn at the pivot, 0.125 s apart.
        yield return new WaitForSeconds(1.3f);

        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);
        yield return new WaitForSeconds(0.125f);
        Instantiate(toothWheel, transform.position, transform.rotation);


    }

    //Die materials
    IEnumerator DieMaterialChange()
    {
        // Same timeline as the main creature's fade, so the material array needs at least eight
        // entries.
        yield return new WaitForSeconds(1.5f);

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

    public void SplashEffect()
    {
        // The int range is exclusive at the top, so each splash emits 5 to 8 particles.
        splash01.Emit(Random.Range(5, 9));
        splash02.Emit(Random.Range(5, 9));

        audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(jumpOutWater, 0.25f);
    }
}
