/*
 * Applies melee blade damage when this trigger touches an enemy's trigger box collider, then
 * deactivates the blade object so it stops registering contacts. The gardenBoss flag picks the
 * branch. When it is off, any EnemyController takes 12 and an Octoqueen also gets a melee reaction
 * and 12 agro. When it is on, KnightFlora gets the same 12-damage treatment and any other enemy
 * takes 16. A hit on the knight's "Blocking" object calls BlockHit instead and deals no damage.
 */
using UnityEngine;

public class EliseBladeCollider : MonoBehaviour
{
     public bool gardenBoss;


     void Start()
     {
          
     }

     void Update()
     {
          
     }

     void OnTriggerEnter(Collider collision)
     {
          // Only trigger box colliders tagged Enemy count as hurtboxes, so solid body colliders on
          // the same enemy are ignored.
          if (collision is BoxCollider && collision.GetComponent<BoxCollider>().isTrigger && collision.gameObject.tag == "Enemy")
          {
               EnemyController target = collision.transform.GetComponent<EnemyController>();
               // The hurtbox may sit on a child object, so the controller is searched upward
               // through the parents when it is not on the hit object.
               if (target == null){
                    target = collision.transform.GetComponentInParent<EnemyController>();
               }
               if (!gardenBoss) {
                    if (target != null)
                    {
                         target.enemyHealth -= 12;
                         Octoqueen queen = target.GetComponent<Octoqueen>();
                         if (queen != null) queen.EliseGotMeleeHit();
                         gameObject.SetActive(false);
                         if (queen != null) queen.agro += 12;
                    }
               }
               else
               {
                    // Enemies are told apart by object name, so a renamed KnightFlora object falls
                    // into the 16-damage branch.
                    if (target.name == "KnightFlora")
                    {
                         target.enemyHealth -= 12;
                         target.GetComponent<KnightFlora>().EliseGotMeleeHit();
                         gameObject.SetActive(false);
                         target.GetComponent<KnightFlora>().agro += 12;
                    }
                    else
                    {
                         target.enemyHealth -= 16;
                         target.GotMeleeHit();
                         gameObject.SetActive(false);
                    }
               }

          }
          // Checked separately from the enemy branch, so a single contact can be both tested as a
          // hurtbox and as a block.
          if (collision.gameObject.tag == "Block")
          {
               if (collision.gameObject.name == "Blocking")
               {
                    collision.GetComponentInParent<KnightFlora>().BlockHit();
                    gameObject.SetActive(false);
               }
          }
     }
}
