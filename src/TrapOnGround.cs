/*
 * Runs a ground trap as a one-way state machine. It stays shut until the player is more than 1.1
 * units away, then opens. While its animator shows OpenIdle, the first suitable enemy collider
 * that stays inside it is damaged and usually held in place. Caught moves that enemy onto the trap
 * and links it through myTrap. Update closes the trap once a trapped enemy reaches zero health.
 * Some enemies, matched by name, are only damaged and released as the trap closes.
 */
using UnityEngine;

public class TrapOnGround : MonoBehaviour
{
    Animator anim;
    /* 0 = gesloten, nog niet geopend
     * 1 = idle staring animation
     * 2 = caught
     * 3 = closed
     */
    int state = 0;

    Transform player;
    PauzeGame pauze;

    /// <summary>
    /// JackBox and GlassHag instances are assigned to this EnemyController field, so both derive
    /// from it. It is assigned as soon as a matching collider is touched, even when no catch
    /// follows.
    /// </summary>
    EnemyController enemy;

    AudioSource audioSource;
    public AudioClip openSound;
    public AudioClip biteSound;

    /// <summary>
    /// Damage dealt once per catch. For example, 10 is subtracted from the GlassHag pool of
    /// whichever part was touched.
    /// </summary>
    float strength = 10f;

    // Start is called before the first frame update
    void Start()
    {
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        anim = GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").transform;
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (pauze.pauzed || pauze.softPauzed) // stoppen werkende code sinds update draait anders nonstop
            return;

        // Dit deel checkt of de speler ver genoeg weg is. Zo ja, dan gaat de val open
        float playerDistance = Vector3.Distance(transform.position, player.position);

        // The state == 0 condition makes the open trigger and sound fire only once, the first
        // frame the player is far enough away.
        if (playerDistance > 1.1f && state == 0)
        {
            state = 1;
            anim.SetTrigger("Open");
            audioSource.PlayOneShot(openSound, 2);
        }

        // Closes the trap when the tracked enemy is still marked as trapped and its health has
        // reached 0 or below, releasing it through DeactivateTrap first.
        if(enemy != null) // if thing to check is in
        {
            if(enemy.trapActive && enemy.enemyHealth <= 0f)
            {
                enemy.DeactivateTrap();
                Close();
            }
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        // Catches happen only once the open animation has reached OpenIdle, so an enemy standing
        // on the trap while it opens is caught only after that.
        if(state == 1)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("OpenIdle"))
            {
                // voor prefab zonder extra UnityEngine collider

                if (collision is BoxCollider)
                {
                    if (collision.GetComponent<BoxCollider>().isTrigger)
                    {
                        if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
                        {
                            enemy = collision.transform.GetComponent<EnemyController>();
                            if (enemy == null)
                                enemy = collision.transform.GetComponentInParent<EnemyController>();

                            if(enemy != null)
                            {
                                // Enemies with these names take damage and close the trap without
                                // being held.
                                if (enemy.name != "DollMaster" && enemy.name != "Octoqueen" && enemy.name != "Arms" &&
                                    enemy.name != "Baba" && enemy.name != "EdmistonMachine" && enemy.name != "Gunner")
                                {
                                    if (!enemy.meleeHitActive)
                                    {
                                        // An enemy named Elise closes the trap and takes no trap
                                        // damage. The early return skips the part-specific checks
                                        // below.
                                        if (enemy.name == "Elise")
                                        {
                                            enemy.GotHit();
                                            enemy.HitEffect();
                                            Close();
                                            return;
                                        }

                                        // ActivateTrap runs before the damage, and Caught runs
                                        // last, after the enemy field is set.
                                        enemy.ActivateTrap();

                                        enemy.enemyHealth -= strength;

                                        enemy.hitHeight = transform.position.y;

                                        enemy.HitEffect();

                                        Caught();
                                    }
                                }
                                else
                                {
                                    // deze vijanden worden niet gevangen
                                    enemy.enemyHealth -= strength;
                                    enemy.GotHit();

                                    Close();
                                }
                            }
                        }
                    }
                }

                // The JackBox case uses the same catch sequence as a normal enemy.
                if (collision.gameObject.name == "JackBoxInteract")
                {
                    enemy = collision.gameObject.GetComponentInParent<JackBox>();
                    if (!enemy.meleeHitActive)
                    {
                        enemy.enemyHealth -= strength;
                        enemy.ActivateTrap();
                        enemy.hitHeight = transform.position.y;
                        enemy.HitEffect();

                        Caught();
                    }
                }

                // Each GlassHag part subtracts from its own health pool, but the catch and snap
                // act on the whole GlassHag.
                if (collision.gameObject.name == "GlassHead")
                {
                    enemy = collision.gameObject.GetComponentInParent<GlassHag>();

                    if (!enemy.meleeHitActive)
                    {
                       GlassHag attacker = collision.gameObject.GetComponentInParent<GlassHag>();

                        attacker.headHealth -= strength;
                        enemy.ActivateTrap();

                        attacker.hitHeight = transform.position.y;
                        enemy.HitEffect();

                        Caught();
                    }
                }

                if (collision.gameObject.name == "Spine01")
                {
                    enemy = collision.gameObject.GetComponentInParent<GlassHag>();

                    if (!enemy.meleeHitActive)
                    {
                        GlassHag attacker = collision.gameObject.GetComponentInParent<GlassHag>();

                        attacker.bodyHealth -= strength;
                        enemy.meleeHitActive = true;
                        enemy.ActivateTrap();

                        enemy.hitHeight = transform.position.y;
                        enemy.HitEffect();

                        Caught();
                    }
                }

                if (collision.gameObject.name == "UpperArm.L")
                {
                    enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                    if (!enemy.meleeHitActive)
                    {
                        GlassHag attacker = collision.gameObject.GetComponentInParent<GlassHag>();

                        attacker.leftArmHealth -= strength;
                        enemy.ActivateTrap();

                        enemy.hitHeight = transform.position.y;
                        enemy.HitEffect();

                        Caught();
                    }
                }

                if (collision.gameObject.name == "UpperArm.R")
                {
                    enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                    if (!enemy.meleeHitActive)
                    {
                        GlassHag attacker = collision.gameObject.GetComponentInParent<GlassHag>();

                        attacker.rightArmHealth -= strength;
                        enemy.ActivateTrap();

                        enemy.hitHeight = transform.position.y;
                        enemy.HitEffect();

                        Caught();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Public, so whatever holds the trap can close it. The close trigger fires whatever the
    /// current state is.
    /// </summary>
    public void Close()
    {
        state = 3;
        anim.SetTrigger("Close");
        print("Trap closed");
    }

    /// <summary>
    /// Moves the held enemy to the trap's x and z while keeping its own height. It then sets the
    /// enemy's myTrap back to this trap.
    /// </summary>
    void Caught()
    {
        state = 2;
        anim.SetTrigger("Caught");
        enemy.transform.position = new Vector3(transform.position.x, enemy.transform.position.y, transform.position.z);
        enemy.myTrap = this;
        audioSource.PlayOneShot(biteSound);
    }
}
