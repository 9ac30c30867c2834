/*
 * Reacts to the player entering a trigger. An ordinary trigger wakes every listed enemy and
 * disables itself, so it fires once. A safe-zone trigger makes listed active enemies drop player
 * focus.
 */
using UnityEngine;

public class WakeUpCollision : MonoBehaviour
{
    public EnemyController[] enemies;


    public bool isSafeZoneCol;

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            if(isSafeZoneCol == false)
            {
                foreach (EnemyController enemy in enemies)
                {
                    enemy.awake = true;
                }

                gameObject.SetActive(false);
            }

            if (isSafeZoneCol == true)
            {

                foreach (EnemyController enemy in enemies)
                {
                    if (enemy.gameObject.activeSelf == true)
                    {
                        // Every listed enemy must carry a HeadWalker for this call.
                        if(enemy.playerFocus == true)
                        enemy.gameObject.GetComponent<HeadWalker>().TurnOffPlayerFocus();
                    }
                }

            }

        }

    }

    void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            if (isSafeZoneCol == true)
            {

                foreach (EnemyController enemy in enemies)
                {
                    if (enemy.gameObject.activeSelf == true)
                    {

                        // Renews the 2.5 s block only while cantFocus is still set. Once a
                        // FocusTimer clears it, staying inside no longer renews it.
                        if (enemy.cantFocus == true)
                            enemy.gameObject.GetComponent<HeadWalker>().TurnOffPlayerFocus();
                    }
                }

            }
        }
    }
}
