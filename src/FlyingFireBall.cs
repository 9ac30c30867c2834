/*
 * Drives a fire projectile that flies forward until its trigger touches something, then settles
 * into one of three endings. A hit on an enemy or enemy part deals direct damage and starts an
 * afterburn that sticks to that enemy and deals extra damage over time. A hit on a block or an
 * untagged scenery object only burns out in place, and a hit on the Glassmaid deals nothing and
 * fades. Movement and timers advance in FixedUpdate and halt while PauzeGame reports pauzed, and
 * each ending deactivates the GameObject instead of destroying it.
 */
using UnityEngine;

public class FlyingFireBall : MonoBehaviour {
    PauzeGame pauze;
    public ParticleSystem hitEffect;
    public ParticleSystem mainFire;
    public ParticleSystem burnOutEffect;
    public ParticleSystem trailEffect;
    Rigidbody rb;
    /// <summary>
    /// Set by every Explode method; stops forward movement and marks the projectile as spent.
    /// </summary>
    bool hit;
    AudioSource audioSource;
    public AudioClip hitSound;
    public AudioClip burnSound;
    /// <summary>
    /// Seconds since an enemy hit; drives the afterburn damage steps and the deactivation at 5
    /// seconds.
    /// </summary>
    float burnTimer;
    bool burning;
    /// <summary>
    /// Seconds since a non-damaging ending; drives the fade at 1 second and the deactivation at 2.5
    /// seconds.
    /// </summary>
    float burnOutTimer;
    bool burningOut;
    bool followEnemy;
    /// <summary>
    /// Enemy that the afterburn damages and follows; the subtype branches store their JackBox,
    /// Ballerina, GlassHag or Octoqueen here as well, which the assignment requires them to be
    /// EnemyController types.
    /// </summary>
    EnemyController myEnemy;
    public Light fireLight;
    /// <summary>
    /// Counts the afterburn damage steps already applied, from 0 up to 7, so each threshold deals
    /// damage only once.
    /// </summary>
    int damageBuilder;


    /// <summary>
    /// Direct impact damage; head shots use 13 times and upper-body hits 1.5 times this value.
    /// </summary>
    float damage = 7;

	// Use this for initialization
	void Start () {
        // Pause state comes from the PauzeGame on the ProgressManager object, so
        // ProgressManager.instance must exist before this Start runs.
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        rb = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
	}

    void FixedUpdate() {
        if (!pauze.pauzed && !hit) {
            // Moves 5 units per second along the projectile's own forward axis by setting the
            // transform directly rather than through physics.
            transform.Translate(Vector3.forward * 5 * Time.fixedDeltaTime);
        } else {
            transform.Translate(Vector3.forward * 0);
        }
        // Velocity is zeroed every physics step so the Rigidbody adds no motion of its own to the
        // scripted flight.
        rb.velocity = Vector3.zero;
        // Both timers stop while paused, so pausing also freezes the burn damage and the fade.
        if(!pauze.pauzed) {
             BurnOutTimer();
              AfterBurning();
        }
    }

    void OnTriggerEnter(Collider collision) {
        if(collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root") {
                      myEnemy = collision.transform.GetComponent<EnemyController>();
                     if(myEnemy == null) {
                            myEnemy = collision.transform.GetComponentInParent<EnemyController>();
                     }
                        if(myEnemy != null) {
                       
                        // If layer 0 of the enemy's animator is in a state tagged SlowHit this
                        // branch is skipped, and control falls through to the tag and name checks
                        // below.
                        if (!myEnemy.anim.GetCurrentAnimatorStateInfo(0).IsTag("SlowHit")) {
                            // The Glassmaid takes no damage and gets the short fade ending; either
                            // way the method returns here so no later branch also applies.
                            if (myEnemy.name != "Glassmaid") {
                                myEnemy.GotHit();
                                myEnemy.enemyHealth -= damage;
                                myEnemy.hitHeight = transform.position.y;
                                Explode02();
                            }else {
                                Explode03();
                            }
                            return;
                        }
                    }
            }

            if (collision.tag == "Block") {
                myEnemy = collision.transform.GetComponentInParent<EnemyController>();
                myEnemy.BlockHit();
                Explode01();
            }else if(collision.gameObject.name == "Head") {
                myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
                if(myEnemy.headShotPossible == true) {
                    myEnemy.hitHeight = transform.position.y;
                    // A head shot deals 13 × 7 = 91 when allowed; otherwise the fireball just
                    // burns out as on a wall.
                    myEnemy.enemyHealth -= damage*13;
                    myEnemy.HeadShot();
                    Explode02();
                }else {
                    Explode01();
                }
            }else if(collision.gameObject.name == "JackBoxInteract") {
                JackBox enemy = collision.gameObject.GetComponentInParent<JackBox>();

                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= damage;
                enemy.GotHit();
                myEnemy = enemy;
                Explode02();
            }
        else if (collision.gameObject.name == "BodyTop") {
            Ballerina enemy = collision.gameObject.GetComponentInParent<Ballerina>();

            enemy.hitHeight = transform.position.y;
            enemy.enemyHealth -= damage*1.5f;
            enemy.TopHit();
            myEnemy = enemy;
            Explode02();
        } else if (collision.gameObject.name == "GlassHead") {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            enemy.hitHeight = transform.position.y;
            enemy.headHealth -= damage;
            enemy.GotHit();
                myEnemy = enemy;
                Explode02();
        } else if (collision.gameObject.name == "Spine01") {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            enemy.hitHeight = transform.position.y;
            enemy.bodyHealth -= damage;
            enemy.GotHit();
                myEnemy = enemy;
                Explode02();
        } else if (collision.gameObject.name == "UpperArm.L") {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            enemy.hitHeight = transform.position.y;
            enemy.leftArmHealth -= damage;
            enemy.GotHit();
                myEnemy = enemy;
                Explode02();
        } else if (collision.gameObject.name == "UpperArm.R") {
            GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
            enemy.hitHeight = transform.position.y;
            enemy.rightArmHealth -= damage;
            enemy.GotHit();
                myEnemy = enemy;
                Explode02();
        } else if (collision.gameObject.name == "BossTop") {
            Octoqueen enemy = collision.gameObject.GetComponentInParent<Octoqueen>();
            enemy.hitHeight = transform.position.y;
            enemy.enemyHealth -= damage*1.5f;
            enemy.TopHit();
                myEnemy = enemy;
                Explode02();
        } else if (collision.gameObject.tag == "Untagged" && collision.gameObject.layer != 2 && collision.gameObject.tag != "player") {
            print("Fireball hit: " + collision.gameObject.name);
            Explode01();
        }
        
    }

    /// <summary>
    /// Ending for blocks and scenery: stops flight and trail, disables the SphereCollider so no
    /// second trigger fires, bursts 6 to 11 hit particles and starts the burn-out fade.
    /// </summary>
    void Explode01() {
        trailEffect.Stop();
        mainFire.Stop();
        audioSource.PlayOneShot(hitSound);
        hit = true;
        GetComponent<SphereCollider>().enabled = false;
        hitEffect.Emit(Random.Range(6, 12));
        burningOut = true;
        burnOutEffect.Play();
    }

    /// <summary>
    /// Ending for damaged enemies: like Explode01, but narrows the burn-out emitter to radius 0.15,
    /// follows the enemy and starts the afterburn timer instead of the fade timer.
    /// </summary>
    void Explode02() {
        trailEffect.Stop();
        mainFire.Stop();
        audioSource.PlayOneShot(hitSound);
        hit = true;
        GetComponent<SphereCollider>().enabled = false;
        hitEffect.Emit(Random.Range(6, 12));
        followEnemy = true;
        burning = true;
        ParticleSystem.ShapeModule sm = burnOutEffect.shape;
        sm.radius = 0.15f;
        burnOutEffect.Play();
    }

    /// <summary>
    /// Ending for the Glassmaid: fewer particles (4 to 7), no burn-out emitter, and only the fade
    /// timer, which deactivates the object 2.5 seconds later.
    /// </summary>
    void Explode03() {
        trailEffect.Stop();
        mainFire.Stop();
        audioSource.PlayOneShot(hitSound);
        hit = true;
        GetComponent<SphereCollider>().enabled = false;
        hitEffect.Emit(Random.Range(4, 8));
        burnTimer = 1.01f;
        burningOut = true;
    }

    /// <summary>
    /// After 1 second the emitter, light and audio are stopped once; after 2.5 seconds the object
    /// is deactivated.
    /// </summary>
    void BurnOutTimer() {
        if (burningOut) {
            burnOutTimer += 1 * Time.fixedDeltaTime;
            if (burnOutTimer > 1) {
                if (burnOutEffect.isPlaying) {
                    burnOutEffect.Stop();
                    fireLight.enabled = false;
                    audioSource.Stop();
                }
            }
            if (burnOutTimer > 2.5f) {
                gameObject.SetActive(false);
            }
        }
    }

    void AfterBurning() {
        if (burning) {
            // The looping burn sound starts only after the one-shot hit sound has finished playing
            // on the same source.
            if (audioSource.isPlaying == false) {
                audioSource.loop = true;
                audioSource.clip = burnSound;
                audioSource.Play();
            }
            


            burnTimer += 1 * Time.fixedDeltaTime;
            // At 3.5 seconds the flames and light go out and, only if all six earlier steps have
            // run and the emitter was still playing, a seventh tick of 3 is dealt; a fully run
            // afterburn thus adds 6 × 3 + 3 = 21 to the 7 impact damage.
            if(burnTimer>3.5f) {
                if (burnOutEffect.isPlaying) {
                    burnOutEffect.Stop();
                    fireLight.enabled = false;
                    if (damageBuilder == 6) {
                        if(myEnemy!=null) {
                            myEnemy.enemyHealth -= 3;
                        }
                        damageBuilder = 7;
                    }
                }
                }

            // The object is deactivated 5 seconds after the hit.
            if(burnTimer>5) {
                gameObject.SetActive(false);
            }  


            // Six steps of 3 damage at 0.5, 1, 1.5, 2, 2.5 and 3 seconds; each needs the previous
            // step's counter value and they run in sequence within one call, so a step that jumps
            // past two thresholds applies both.
            if(burnTimer>0.5f && damageBuilder == 0) {
                damageBuilder = 1;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }

            if (burnTimer > 1f && damageBuilder == 1) {
                damageBuilder = 2;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }

            if (burnTimer > 1.5f && damageBuilder == 2) {
                damageBuilder = 3;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }

            if (burnTimer > 2f && damageBuilder == 3) {
                damageBuilder = 4;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }

            if (burnTimer > 2.5f && damageBuilder == 4) {
                damageBuilder = 5;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }

            if (burnTimer > 3f && damageBuilder == 5) {
                damageBuilder = 6;
                if (myEnemy != null) {
                    myEnemy.enemyHealth -= 3;
                }
            }
        }

        if(followEnemy) {
            // Keeps the fireball on the enemy's centerPoint in x and z while keeping its own
            // height, so the afterburn moves with the enemy.
            transform.position = new Vector3(myEnemy.centerPoint.x, transform.position.y, myEnemy.centerPoint.z);
        }

           

            // Once the hit enemy's health reaches 0 or less, the burn effect and sound are
            // stopped.
            if(myEnemy !=null) {
                if(hit == true && myEnemy.enemyHealth <=0) {
                    burnOutEffect.Stop();
                    audioSource.Stop();
                }
            }
     }
}
