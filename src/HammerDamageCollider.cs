/*
 * Deals hammer damage when this trigger touches an enemy part. Update keeps myHammer on the
 * WeaponControl hammer for whichever slot holds weapon value 13, and slot 01 wins when both do.
 * OnTriggerEnter reads that hammer's strength, lowers the target's health, plays the hammer's hit
 * sound and calls the target's hit callbacks. Every branch skips targets whose meleeHitActive is
 * already true and then sets it, so one swing lands once per target. When slot03Dress equals 9,
 * each landed hit heals the player by 4, capped at 100.
 */
using UnityEngine;

public class HammerDamageCollider : MonoBehaviour
{
    /// <summary>
    /// The player's WeaponControl, which holds both hammer01 and hammer02.
    /// </summary>
    WeaponControl weapon;
    /// <summary>
    /// Stays null until a slot holds 13. Every damaging branch of OnTriggerEnter reads strength and
    /// sound from it.
    /// </summary>
    HammerWeapon myHammer;

    // Start is called before the first frame update
    void Start()
    {
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (myHammer == null)
        {
            // First assignment: checks slot 01 before slot 02.
            if (ProgressManager.instance.data.slot01Weapon == 13 || ProgressManager.instance.data.slot02Weapon == 13)
            {
                if (ProgressManager.instance.data.slot01Weapon == 13)
                {
                    myHammer = weapon.hammer01;
                }
                else if (ProgressManager.instance.data.slot02Weapon == 13)
                {
                    myHammer = weapon.hammer02;
                }
            }
        }

        // Re-checked every frame so that swapping weapons between slots retargets the hammer. With
        // both slots at 13, the first branch wins and hammer01 is used.
        if (ProgressManager.instance.data.slot01Weapon == 13 && myHammer != weapon.hammer01)
        {
            myHammer = weapon.hammer01;
        }
        else if (ProgressManager.instance.data.slot02Weapon == 13 && myHammer != weapon.hammer02)
        {
            myHammer = weapon.hammer02;
        }


    }

    private void OnTriggerEnter(Collider collision)
    {
        // Only trigger BoxColliders count for the enemy-body branch; the exact-type comparison
        // excludes any other collider type. The named-part branches below sit outside this test.
        if (collision.GetType() == typeof(BoxCollider) && collision.GetComponent<BoxCollider>().isTrigger)
        {
            if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root")
            {
                EnemyController enemy = collision.transform.GetComponent<EnemyController>();

                if (enemy == null)
                {
                    enemy = collision.transform.GetComponentInParent<EnemyController>();
                }

                if (enemy != null)
                {
                    // meleeHitActive lets one contact count once. Any further colliders of the
                    // same enemy touched during that swing are ignored while the flag is set.
                    if (enemy.meleeHitActive == false)
                    {
                        enemy.hitHeight = transform.position.y;

                        enemy.GotMeleeHit();
                        enemy.meleeHitActive = true;

                        // currentStrength comes from HammerWeapon: 15 by default, 20 with super
                        // strength, 25 or 30 after a charge, and 30 for a counter.
                        enemy.enemyHealth -= myHammer.currentStrength;

                        myHammer.PlayHitSound();

                        enemy.GotHammerHit();

                        // Healing example: 98 + 4 = 102, which the check below clamps to 100.
                        if (ProgressManager.instance.data.slot03Dress == 9)
                        {
                            ProgressManager.instance.data.PlayerHealth += 4;
                            if (ProgressManager.instance.data.PlayerHealth > 100)
                            {
                                ProgressManager.instance.data.PlayerHealth = 100;
                            }
                        }
                    }
                }

                //  Block
                if (collision.tag == "Block")
                {
                    // Reachable only when the collider is named Root, because the enclosing test
                    // needs tag Enemy or name Root and this one needs tag Block.
                    enemy.BlockHit();
                }
            }
            
        }

        //  Head Shot

        if (collision.gameObject.name == "Head")
        {
            EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();

            if (enemy.meleeHitActive == false && enemy.headShotPossible == true)
            {
                enemy.hitHeight = transform.position.y;

                // Head shots multiply current strength by 13. At the default 15 that is 195; with
                // super strength it is 260.
                enemy.enemyHealth -= myHammer.currentStrength * 13;
                enemy.HeadShot();
                enemy.meleeHitActive = true;

                myHammer.PlayHitSound();

                enemy.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        //  Jackbox

        if (collision.gameObject.name == "JackBoxInteract")
        {
            JackBox jackBox = collision.gameObject.GetComponentInParent<JackBox>();

            if (jackBox.meleeHitActive == false)
            {
                jackBox.hitHeight = transform.position.y;

                // JackBox uses currentStrength, so charge and counter bonuses apply here as they
                // do for plain enemies.
                jackBox.enemyHealth -= myHammer.currentStrength;

                myHammer.PlayHitSound();
                jackBox.GotMeleeHit();
                jackBox.meleeHitActive = true;

                jackBox.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        //  Ballerina

        if (collision.gameObject.name == "BodyTop")
        {
            Ballerina ballerina = collision.gameObject.GetComponentInParent<Ballerina>();

            if (ballerina.meleeHitActive == false)
            {
                ballerina.hitHeight = transform.position.y;

                // This branch uses weaponStrength rather than currentStrength, so charge and
                // super-strength bonuses do not apply. The default 15 × 1.5 gives 22.5.
                ballerina.enemyHealth -= myHammer.weaponStrength * 1.5f;
                ballerina.TopHit();

                myHammer.PlayHitSound();

                ballerina.meleeHitActive = true;

                ballerina.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        //  Glass Hag

        if (collision.gameObject.name == "GlassHead")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                // Each GlassHag part has its own health pool and loses the base weaponStrength, 15
                // by default, regardless of charge.
                glassHag.headHealth -= myHammer.weaponStrength;

                myHammer.PlayHitSound();

                glassHag.meleeHitActive = true;
                glassHag.hitHeight = transform.position.y;
                // Both GotHit and GotHammerHit are called; the hammer-specific callback comes
                // second.
                glassHag.GotHit();

                glassHag.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }
        if (collision.gameObject.name == "Spine01")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                // Same flow as the head branch, applied to the body pool.
                glassHag.bodyHealth -= myHammer.weaponStrength;

                myHammer.PlayHitSound();

                glassHag.meleeHitActive = true;
                glassHag.hitHeight = transform.position.y;
                glassHag.GotHit();

                glassHag.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }
        if (collision.gameObject.name == "UpperArm.L")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                // Same flow, applied to the left-arm pool.
                glassHag.leftArmHealth -= myHammer.weaponStrength;

                myHammer.PlayHitSound();

                glassHag.meleeHitActive = true;
                glassHag.hitHeight = transform.position.y;
                glassHag.GotHit();

                glassHag.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }
        if (collision.gameObject.name == "UpperArm.R")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();

            if (glassHag.meleeHitActive == false)
            {
                // Same flow, applied to the right-arm pool.
                glassHag.rightArmHealth -= myHammer.weaponStrength;

                myHammer.PlayHitSound();

                glassHag.meleeHitActive = true;
                glassHag.hitHeight = transform.position.y;
                glassHag.GotHit();

                glassHag.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }

        //  octoqueen

        if (collision.gameObject.name == "BossTop")
        {
            Octoqueen octo = collision.gameObject.GetComponentInParent<Octoqueen>();

            if (octo.meleeHitActive == false)
            {
                octo.hitHeight = transform.position.y;

                // Octoqueen takes the same 1.5 × base strength as Ballerina: 22.5 at the default
                // 15.
                octo.enemyHealth -= myHammer.weaponStrength * 1.5f;
                octo.TopHit();

                myHammer.PlayHitSound();

                octo.meleeHitActive = true;

                octo.GotHammerHit();

                if (ProgressManager.instance.data.slot03Dress == 9)
                {
                    ProgressManager.instance.data.PlayerHealth += 4;
                    if (ProgressManager.instance.data.PlayerHealth > 100)
                    {
                        ProgressManager.instance.data.PlayerHealth = 100;
                    }
                }
            }
        }
    }
}
