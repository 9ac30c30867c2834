/*
 * Applies melee damage from a fist or hand-held weapon hitbox. Update rebuilds the damage value
 * from the saved progress flags each frame. OnTriggerEnter matches the touched collider by tag or
 * object name to an enemy type and body part, then subtracts that damage with a per-part
 * multiplier. Most branches skip an enemy whose meleeHitActive is already set and set it after the
 * hit, and the method ends by switching off this object's own BoxCollider. PlayHitSound and
 * PlayBlockSound pick which equipped weapon plays the sound from the slot in hand and that slot's
 * saved weapon id.
 */
using UnityEngine;
using UnityEngine.UI;

public class FistCollider : MonoBehaviour {
    /// <summary>
    /// Empty-hand weapons for slot one and slot two; a sound method uses one only when its
    /// GameObject is active and that slot's saved weapon id is 0.
    /// </summary>
    public NoWeapon weapon01;
    public NoWeapon weapon02;
    /// <summary>
    /// Damage for an ordinary hit, recomputed every frame in Update; the body-part branches
    /// multiply it.
    /// </summary>
    float strength;
    float addon;
    /// <summary>
    /// When true the hitbox follows the view's vertical angle and OnTriggerEnter ignores every
    /// contact, so it acts only as a blocking collider.
    /// </summary>
    public bool blockCol;

    /// <summary>
    /// Parent WeaponControl, whose weaponSwitched flag tells the sound methods which slot is in
    /// hand.
    /// </summary>
    WeaponControl weapon;

    /// <summary>
    /// Javelin weapons for slot one and slot two, chosen by the sound methods when that slot's
    /// saved weapon id is 14.
    /// </summary>
    public JavelinWeapon javelin01, javelin02;

   


	// Use this for initialization
	void Start () {
        // Searches this object and then its parents, so the hitbox must sit under a WeaponControl;
        // otherwise weapon stays null and the blocking positioning and both sound methods would
        // throw when they read it.
        weapon = GetComponentInParent<WeaponControl>();
        
	}
	
	// Update is called once per frame
	void Update () {
	    if(blockCol) {
            // Height tracks the vertical angle linearly: y = 0.315 + 0.257 × verticalAngle, so 1
            // gives 0.572 and -1 gives 0.058, while x and z keep their local values.
            transform.localPosition = new Vector3(transform.localPosition.x, 0.315f + ((0.257f * weapon.verticalAngle)), transform.localPosition.z);
        }
        // Damage is rebuilt from the saved flags every frame, so a newly unlocked upgrade applies
        // on the next frame: base 5, or 12 with blades, plus 5 with superStrength, giving 5, 10,
        // 12 or 17.
        if(ProgressManager.instance.data.superStrength) {
            addon = 5;
        } else {
            addon = 0;
        }
        if(ProgressManager.instance.data.blades) {
            strength = 12 + addon;
        } else {
            strength = 5 + addon;
        }


    }
    void OnTriggerEnter(Collider collision) {
        // A blocking hitbox never deals damage; everything below, including the collider shut-off
        // at the end, runs only for an attacking hitbox.
        if(!blockCol) {
        print(collision.name);

       
        // Only BoxCollider contacts reach this generic enemy branch; the named body-part branches
        // further down accept any collider type.
        if(collision is BoxCollider) {
            if(collision.gameObject.tag != "Player" && collision.gameObject.tag != "RayCastPoint") {
               
               // Matches by the Enemy tag or a collider named Root, then looks for EnemyController
               // on the object itself and falls back to its parents, so a hit on a child collider
               // still reaches the owning enemy.
               if (collision.tag == "Enemy" || collision.gameObject.name == "Root") {
                     EnemyController enemy = collision.transform.GetComponent<EnemyController>();
                     if(enemy == null) {
                            enemy = collision.transform.GetComponentInParent<EnemyController>();
                     }
                        // meleeHitActive works as a one-hit latch: an enemy already marked is
                        // skipped, which keeps one swing from damaging it again through a second
                        // overlapping collider.
                        if(enemy != null && enemy.meleeHitActive == false) {
                            enemy.hitHeight = transform.position.y;
                            enemy.GotMeleeHit();
                            enemy.enemyHealth -= strength;
                                // With slot03Dress id 9 each landed hit heals the player by 4,
                                // clamped to 100, so 98 becomes 100 rather than 102; the same
                                // block repeats in every damaging branch.
                                if (ProgressManager.instance.data.slot03Dress == 9) {
                                    ProgressManager.instance.data.PlayerHealth += 4;
                                    if (ProgressManager.instance.data.PlayerHealth > 100) {
                                        ProgressManager.instance.data.PlayerHealth = 100;
                                    }
                                }
                            // A collider named BigDoll is not latched here, so it can take
                            // repeated hits while meleeHitActive stays false.
                            if (collision.name != "BigDoll") {
                                enemy.meleeHitActive = true;
                            }
                            enemy.hitHeight = transform.position.y;
                            PlayHitSound();
                         }
                           if (collision.tag == "Block") {
                               enemy.BlockHit();
                               PlayHitSound();
                           }
                    }
            }
        }

        // Runs for any collider tagged Block, whether or not it is a BoxCollider, and plays the
        // impact sound without changing the enemy's health.
        if (collision.tag == "Block") {
            collision.GetComponentInParent<EnemyController>().BlockHit();
            PlayHitSound();
        }

            // The branches from here are independent ifs rather than else-ifs, so a collider whose
            // name and tag match more than one of them is processed by each match in order.
            if (collision.gameObject.name == "Head") {
                EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();
                if(enemy.meleeHitActive == false && enemy.headShotPossible == true) {
                    enemy.hitHeight = transform.position.y;
                    // A head shot deals triple damage, for example 12 × 3 = 36 with blades, and
                    // only when the enemy reports headShotPossible.
                    enemy.enemyHealth -= strength * 3;

                    enemy.HeadShot();
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                    enemy.meleeHitActive = true;
                    PlayHitSound();

                }
            }

        // The jack-in-the-box takes normal damage through the JackBox component found on a parent
        // of its interaction collider.
        if (collision.gameObject.name == "JackBoxInteract") {
            JackBox enemy = collision.gameObject.GetComponentInParent<JackBox>();
 
            if (enemy.meleeHitActive == false) {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= strength;
                    enemy.GotMeleeHit();
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }

                enemy.meleeHitActive = true;
                PlayHitSound();

            }
        }


            if (collision.gameObject.name == "BodyTop") {
                Ballerina enemy = collision.gameObject.GetComponentInParent<Ballerina>();
                if (enemy.meleeHitActive == false) {
                    enemy.hitHeight = transform.position.y;
                    // The upper body takes one and a half times the damage, for example 12 × 1.5 =
                    // 18.
                    enemy.enemyHealth -= strength*1.5f;
                     enemy.TopHit();
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                    enemy.meleeHitActive = true;
                    PlayHitSound();
                }
            }

            // GlassHag keeps separate health pools for head, body and each upper arm; this and the
            // next three branches subtract normal damage from the pool named by the collider and
            // then call GotHit.
            if (collision.gameObject.name == "GlassHead") {
                GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                if (enemy.meleeHitActive == false) {
                    enemy.headHealth -= strength;
                    enemy.meleeHitActive = true;
                    enemy.hitHeight = transform.position.y;
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                        PlayHitSound();
                    enemy.GotHit();
                }
            }

            if (collision.gameObject.name == "Spine01") {
                GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                if (enemy.meleeHitActive == false) {
                    enemy.bodyHealth -= strength;
                    enemy.meleeHitActive = true;
                    enemy.hitHeight = transform.position.y;
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                        PlayHitSound();
                    enemy.GotHit();
                }
            }

            if (collision.gameObject.name == "UpperArm.L") {
                GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                if (enemy.meleeHitActive == false) {
                    enemy.leftArmHealth -= strength;
                    enemy.meleeHitActive = true;
                    enemy.hitHeight = transform.position.y;
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                         PlayHitSound();
                    enemy.GotHit();
                }
            }

            if (collision.gameObject.name == "UpperArm.R") {
                GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
                if (enemy.meleeHitActive == false) {
                    enemy.rightArmHealth -= strength;
                    enemy.meleeHitActive = true;
                    enemy.hitHeight = transform.position.y;
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                    PlayHitSound();
                    enemy.GotHit();
                }
            }


            // The boss's upper body also takes 1.5 × damage, reported through Octoqueen.TopHit.
            if (collision.gameObject.name == "BossTop") {
            Octoqueen enemy = collision.gameObject.GetComponentInParent<Octoqueen>();
                if (enemy.meleeHitActive == false) {
                enemy.hitHeight = transform.position.y;
                enemy.enemyHealth -= strength*1.5f;
                    enemy.TopHit();
                    enemy.meleeHitActive = true;
                    if (ProgressManager.instance.data.slot03Dress == 9) {
                        ProgressManager.instance.data.PlayerHealth += 4;
                        if (ProgressManager.instance.data.PlayerHealth > 100) {
                            ProgressManager.instance.data.PlayerHealth = 100;
                        }
                    }
                        PlayHitSound();
                }
            }

            // This branch calls GotMeleeHit and subtracts damage without first checking
            // meleeHitActive, then latches the enemy.
            if (collision.gameObject.name == "Elise" && collision.tag == "Enemy" ) {
                EnemyController enemy = collision.transform.GetComponent<EnemyController>();
                enemy.hitHeight = transform.position.y;
                enemy.GotMeleeHit();
                enemy.enemyHealth -= strength;
                PlayHitSound();
                if (ProgressManager.instance.data.slot03Dress == 9) {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100) {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
                if (collision.name != "BigDoll") {
                    enemy.meleeHitActive = true;
                }
            }
               // Disables this hitbox's own BoxCollider after the first attacking contact, whether
               // or not anything was damaged; this class never turns it back on, so later contacts
               // are ignored until other code does.
               GetComponent<BoxCollider>().enabled = false;
            print("I punched: " + collision.name);
        }
        
    }


    /// <summary>
    /// Chooses the sound source from the slot in hand: slot one when weaponSwitched is false, slot
    /// two when true. Id 0 plays through the matching NoWeapon if its object is active, id 14
    /// through the matching javelin, and any other id plays nothing.
    /// </summary>
    public void PlayBlockSound() {
        if (weapon01.gameObject.activeSelf == true && ProgressManager.instance.data.slot01Weapon == 0 && weapon.weaponSwitched == false ) {
            weapon01.PlayBlockSound();

        } else if (weapon02.gameObject.activeSelf == true && ProgressManager.instance.data.slot02Weapon == 0 && weapon.weaponSwitched == true) {
            weapon02.PlayBlockSound();
        } else if (weapon.weaponSwitched == false && ProgressManager.instance.data.slot01Weapon == 14) {
            javelin01.PlayBlockSound();

        } else if (weapon.weaponSwitched == true && ProgressManager.instance.data.slot02Weapon == 14) {
            javelin02.PlayBlockSound();

        }
    }


    /// <summary>
    /// Same slot and id selection as PlayBlockSound, but plays the hit sound; every damaging branch
    /// of OnTriggerEnter calls it.
    /// </summary>
    public void PlayHitSound() {
        if (weapon01.gameObject.activeSelf == true && ProgressManager.instance.data.slot01Weapon == 0 && weapon.weaponSwitched == false) {
            weapon01.PlayHitSound();

        } else if (weapon02.gameObject.activeSelf == true && ProgressManager.instance.data.slot02Weapon == 0 && weapon.weaponSwitched == true) {
            weapon02.PlayHitSound();
        } else if (weapon.weaponSwitched == false && ProgressManager.instance.data.slot01Weapon == 14) {
            javelin01.PlayHitSound();

            } else if (weapon.weaponSwitched == true && ProgressManager.instance.data.slot02Weapon == 14) {
                javelin02.PlayHitSound();

            }
    }


}
