/*
 * Deals melee damage when a trigger collider on this object enters enemy colliders. Each entry is
 * matched by tag and collider name, and each match deals strength plus an addon of 5 while
 * superStrength is on, refreshed every frame. Most targets are hit only while their meleeHitActive
 * flag is clear; this script then sets the flag, so one contact lands once per target until other
 * code clears it. Heads take strength times 3, and Ballerina and Octoqueen tops take strength
 * times 1.5, with the addon always added unscaled.
 */
using UnityEngine;

public class RammingCollider : MonoBehaviour
{
    public float strength;
    float addon;
    /// <summary>
    /// Rechecking each frame means turning superStrength on or off affects the next contact.
    /// </summary>
    private void Update()
    {
        if (ProgressManager.instance.data.superStrength)
        {
            addon = 5f;
        }
        else
        {
            addon = 0f;
        }
    }
    private void OnTriggerEnter(Collider collision)
    {
        // Every trigger entry prints the collider's name to the console.
        print(collision.name);
        // The body branch counts only BoxColliders not tagged Player or RayCastPoint; the named
        // checks further down accept any collider type.
        if (collision is BoxCollider && collision.gameObject.tag != "Player" && collision.gameObject.tag != "RayCastPoint")
        {
            if (collision.tag == "Enemy" || collision.gameObject.name == "Root")
            {
                // The controller is searched on the collider's transform first, then its parents;
                // if none is found, the body damage is skipped.
                EnemyController enemyController = collision.transform.GetComponent<EnemyController>();
                if(enemyController == null)
                {
                    enemyController = collision.transform.GetComponentInParent<EnemyController>();
                }
                if (enemyController != null)
                {
                    if (!enemyController.meleeHitActive)
                    {
                        enemyController.hitHeight = this.transform.position.y;
                        enemyController.GotMeleeHit();
                        // For example, strength 10 with superStrength deals 15.
                        enemyController.enemyHealth -= strength + addon;
                        // A collider named BigDoll leaves meleeHitActive clear, so it takes damage
                        // again on every new trigger entry.
                        if (collision.name != "BigDoll")
                        {
                            enemyController.meleeHitActive = true;
                        }
                    }
                }
                // Reached only by a Block-tagged collider named Root, which then also passes the
                // Block check below.
                if (collision.tag == "Block")
                {
                    enemyController.BlockHit();
                }
            }
        }
        if (collision.tag == "Block")
        {
            EnemyController enemyController = collision.GetComponentInParent<EnemyController>();
            enemyController.BlockHit();
        }
        // Heads take strength × 3 + addon, so strength 10 with superStrength deals 35; the
        // parent's headShotPossible must be set.
        if (collision.gameObject.name == "Head" && collision.gameObject.GetComponentInParent<EnemyController>().headShotPossible)
        {
            EnemyController enemyController = collision.gameObject.GetComponentInParent<EnemyController>();
            if (!enemyController.meleeHitActive)
            {
                enemyController.hitHeight = this.transform.position.y;
                enemyController.enemyHealth -= strength * 3 + addon;
                enemyController.HeadShot();
                enemyController.meleeHitActive = true;
            }
        }
        if (collision.gameObject.name == "JackBoxInteract")
        {
            JackBox jackBox = collision.gameObject.GetComponentInParent<JackBox>();
            if (!jackBox.meleeHitActive)
            {
                jackBox.hitHeight = this.transform.position.y;
                jackBox.enemyHealth -= strength + addon;
                jackBox.GotMeleeHit();
                jackBox.meleeHitActive = true;
            }
        }
        if (collision.gameObject.name == "BodyTop")
        {
            Ballerina ballerina = collision.gameObject.GetComponentInParent<Ballerina>();
            if (!ballerina.meleeHitActive)
            {
                ballerina.hitHeight = this.transform.position.y;
                // Only strength is scaled: strength 10 gives 15, and 20 with the addon.
                ballerina.enemyHealth -= strength * 1.5f + addon;
                ballerina.TopHit();
                ballerina.meleeHitActive = true;
            }
        }
        // All four GlassHag parts share one meleeHitActive flag, so after the first part is struck
        // the others take no damage until the flag is cleared.
        if (collision.gameObject.name == "GlassHead")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!glassHag.meleeHitActive)
            {
                glassHag.hitHeight = this.transform.position.y;
                glassHag.headHealth -= strength + addon;
                glassHag.meleeHitActive = true;
                glassHag.GotHit();
            }
        }
        if (collision.gameObject.name == "Spine01")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!glassHag.meleeHitActive)
            {
                glassHag.hitHeight = this.transform.position.y;
                glassHag.bodyHealth -= strength + addon;
                glassHag.meleeHitActive = true;
                glassHag.GotHit();
            }
        }
        if (collision.gameObject.name == "UpperArm.L")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();
            if (!glassHag.meleeHitActive)
            {
                glassHag.hitHeight = this.transform.position.y;
                glassHag.leftArmHealth -= strength + addon;
                glassHag.meleeHitActive = true;
                glassHag.GotHit();
            }
        }
        if (collision.gameObject.name == "UpperArm.R")
        {
            GlassHag glassHag = collision.gameObject.GetComponentInParent<GlassHag>();
            if(!glassHag.meleeHitActive)
            {
                glassHag.hitHeight = this.transform.position.y;
                glassHag.rightArmHealth -= strength + addon;
                glassHag.meleeHitActive = true;
                glassHag.GotHit();
            }
            
        }
        if (collision.gameObject.name == "BossTop")
        {
            Octoqueen octo = collision.gameObject.GetComponentInParent<Octoqueen>();
            if (!octo.meleeHitActive)
            {
                octo.hitHeight = this.transform.position.y;
                // Same rule as Ballerina: strength × 1.5 plus the unscaled addon.
                octo.enemyHealth -= strength * 1.5f + addon;
                octo.TopHit();
                octo.meleeHitActive = true;
            }
        }
    }
}
