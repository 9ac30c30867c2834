/*
 * Pushes the player, an object named DollMaster, and Enemy-tagged objects out of this trigger by
 * moving them to fixed world coordinates. Only non-trigger colliders count. Start needs a
 * Player-tagged object, a DollMaster object and a ProgressManager instance in the scene.
 */
using UnityEngine;

public class PushOutZone : MonoBehaviour
{

    Transform player;
    Animator playerAnim;
    Transform dollMaster;
    Animator dollMasterAnim;
    PauzeGame pauze;
    // Use this for initialization
    void Start()
    {

        player = GameObject.FindWithTag("Player").transform;
        playerAnim = player.GetComponentInChildren<Animator>();
        dollMaster = GameObject.Find("DollMaster").transform;
        dollMasterAnim = dollMaster.GetComponent<Animator>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.isTrigger)
        {
            // The collider must be on the Player-tagged object itself, and nothing happens while
            // the game is paused or soft-paused.
            if(other.transform == player && !pauze.pauzed && !pauze.softPauzed)
            {
                // Past x 16.86, the player is moved out through the nearer side by z: below -8.2
                // goes to z -10.781, above 0.5 to 2.55, and between them to x 18.95. Values
                // exactly on a bound, such as x of 16.86 or z of -8.2, are not moved.
                if (player.transform.position.x > 16.86f)
                {
                    if (player.transform.position.z < -8.20f)
                    {
                        player.position = new Vector3(player.position.x, player.position.y, -10.781f);
                    }
                    else if (player.transform.position.z > 0.5f)
                    {
                        player.position = new Vector3(player.position.x, player.position.y, 2.55f);
                    }
                    else if (player.transform.position.z > -8.2f && player.transform.position.z < 0.5f)
                    {
                        player.position = new Vector3(18.95f, player.position.y, player.position.z);
                    }
                }
                else if(player.transform.position.x < 16.86f)
                {
                    player.position = new Vector3(17.05f, player.position.y, player.position.z);
                }

            }

            if (other.transform.name == "DollMaster")
            {
                // DollMaster is left in place only while an Attack state plays outside a
                // transition.
                if (!dollMasterAnim.GetCurrentAnimatorStateInfo(0).IsName("Attack") || dollMasterAnim.IsInTransition(0))
                {
                    dollMaster.position = new Vector3(19.5f, dollMaster.position.y, dollMaster.position.z);
                }
                print("dollmaster is in");
            }

            // Excludes DollMaster so the x 19.5 set just above isn't overwritten with 19.25.
            if (other.tag == "Enemy" && other.transform != dollMaster)
            {
                other.transform.position = new Vector3(19.25f, other.transform.position.y, other.transform.position.z);
            }
        }
    }
}
