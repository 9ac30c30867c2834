/*
 * Animates one spike that grows out of the ground, holds, then sinks and turns itself off, and
 * applies damage to enemy parts its trigger touches. Update runs a small state machine on the Y
 * scale (0 rising, 1 holding, 2 sinking, 3 done) and stops while the game is paused.
 * OnTriggerEnter chooses a target type from the touched collider's tag or object name and
 * subtracts a multiple of strength. Each target's meleeHitActive flag guards that subtraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class IronThornsSpike : MonoBehaviour {

    /// <summary>
    /// Base damage per hit: head hits use ten times it and Ballerina top hits use one and a half
    /// times it.
    /// </summary>
    private float strength = 25.0f;
    /// <summary>
    /// Starts at zero, so the spike begins flat and grows from the first unpaused frame.
    /// </summary>
    private float scaleY;
    private int state;
    private float timer = 0.0f;
	private PauzeGame pauze;
    private Transform graphics;
    private ParticleSystem sparks;
    private bool particlesPlayed = false;
    private BoxCollider boxCol;
    private AudioSource audioSource;
    public AudioClip spikeSound;

	// Use this for initialization
	void Start () {
		pauze = ProgressManager.instance.GetComponent<PauzeGame> ();
        graphics = GetComponentInChildren<MeshRenderer>().transform;
        sparks = GetComponentInChildren<ParticleSystem>();
        boxCol = GetComponent<BoxCollider>();
        audioSource = GetComponent<AudioSource>();
        // Gives the mesh renderer's transform a random yaw and the sound a random pitch, so
        // neighbouring spikes look and sound different.
        graphics.eulerAngles = new Vector3(-90.0f, Random.Range(0, 360), 0);
        audioSource.pitch = Random.Range(0.9f, 1.1f);
    }
	
	// Update is called once per frame
	void Update () {
		if (pauze.pauzed || pauze.softPauzed) {
			return;
		}

        if (state == 0)
        {
            //RISE UP!                
            scaleY += 4.0f * Time.deltaTime;
            transform.localScale = new Vector3(1.0f, scaleY, 1.0f);

            // The sparks and the sound play only once, on the first rising frame.
            if (!particlesPlayed)
            {
                particlesPlayed = true;
                sparks.Emit(14);
                audioSource.PlayOneShot(spikeSound);
            }
            

            if (scaleY >= 1.0f)
            {
                state = 1;
                scaleY = 1.0f;
            }
        }
        //SINK DOWN!
        else if (state == 2)
        {
            // The collider goes off as soon as sinking starts, so a retreating spike causes no new
            // trigger hits.
            if (boxCol.enabled)
            {
                boxCol.enabled = false;
            }
            // At 1.3 per second, sinking from full height takes about 0.77 seconds.
            scaleY -= 1.3f * Time.deltaTime;
            transform.localScale = new Vector3(1.0f, scaleY, 1.0f);

            if (scaleY <= 0.0f)
            {
                state = 3;
                gameObject.SetActive(false);
            }
        }

        //Wait a bit before going back down...
        if(state == 1)
        {
            timer += Time.deltaTime;
            if (timer >= 1.0f)
            {
                state = 2;
                timer = 0.0f;
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Only trigger box colliders on objects tagged Enemy or named Root count here. The
        // EnemyController may sit on the collider's own object or on a parent.
        if (collision is BoxCollider && collision.GetComponent<BoxCollider>().isTrigger)
        {
            if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
            {
                EnemyController enemy;
                enemy = collision.transform.GetComponent<EnemyController>();
                if (enemy == null)
                {
                    enemy = collision.transform.GetComponentInParent<EnemyController>();
                }

                if (enemy != null)
                {
                    // While meleeHitActive stays set, further damage is blocked, so overlapping
                    // spikes or several touched parts count only once.
                    if (!enemy.meleeHitActive)
                    {
                        enemy.hitHeight = transform.position.y;
                        enemy.GotMeleeHit();
                        enemy.meleeHitActive = true;
                        enemy.enemyHealth -= strength;
                        enemy.hammerHit = true;
                    }
                }
                // Because of the tag test above, this matches only a collider named Root that is
                // also tagged Block.
                if (collision.tag == "Block")
                {
                    enemy.BlockHit();
                }
            }

        }//headshots
        // A head hit deals 250 damage, and only when the enemy reports that a headshot is
        // possible.
        if (collision.gameObject.name == "Head")
        {
            EnemyController enemy;
            enemy = collision.gameObject.GetComponentInParent<EnemyController>();
            if (!enemy.meleeHitActive && enemy.headShotPossible)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= strength * 10.0f;
                enemy.HeadShot();
                enemy.meleeHitActive = true;
                enemy.hammerHit = true;
            }
        }
        //JackBox
        if (collision.gameObject.name == "JackBoxInteract")
        {
            JackBox enemy;
            enemy = collision.gameObject.GetComponentInParent<JackBox>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= strength;
                enemy.GotMeleeHit();
                enemy.meleeHitActive = true;
                enemy.hammerHit = true;
            }
        }
        // A Ballerina top hit deals 37.5 damage.
        if (collision.gameObject.name == "BodyTop")
        {
            Ballerina enemy;
            enemy = collision.gameObject.GetComponentInParent<Ballerina>();
            if (!enemy.meleeHitActive)
            {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= strength * 1.5f;
                enemy.TopHit();
                enemy.meleeHitActive = true;
                enemy.hammerHit = true;
            }
        }
        //deal damage to GlassHag
        if (collision.gameObject.name == "GlassHead")
        {
            // Each GlassHag part drains its own health pool by strength, but all parts share one
            // meleeHitActive flag, so only the first part touched while the flag is clear takes
            // damage.
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                // Here the part's health drops before GotHit runs, whereas the EnemyController
                // path calls GotMeleeHit before it lowers enemyHealth.
                enemy.headHealth -= strength;
                enemy.meleeHitActive = true;

                enemy.hitHeight = transform.position.y;
                enemy.GotHit();
                enemy.hammerHit = true;
            }
        }
        if (collision.gameObject.name == "Spine01")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.bodyHealth -= strength;
                enemy.meleeHitActive = true;

                enemy.hitHeight = transform.position.y;
                enemy.GotHit();
                enemy.hammerHit = true;
            }
        }
        if (collision.gameObject.name == "UpperArm.L")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.leftArmHealth -= strength;
                enemy.meleeHitActive = true;

                enemy.hitHeight = transform.position.y;
                enemy.GotHit();
                enemy.hammerHit = true;
            }
        }
        if (collision.gameObject.name == "UpperArm.R")
        {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!enemy.meleeHitActive)
            {
                enemy.rightArmHealth -= strength;
                enemy.meleeHitActive = true;

                enemy.hitHeight = transform.position.y;
                enemy.GotHit();
                enemy.hammerHit = true;
            }
        }
    }
}
