using UnityEngine;

// this script checks if the player is visible. to help the enemies navigate in a weird 2.5 D managed roombased game.
// an enemy will only be able to see a nav point if it has this script and the tag navpoint01
// only the closest point to its target may have said tag and other points in the same scene (layer?) need to be in the nav points array.
// all but the most efficient point is tag 'default', the most efficient point will always have the tag navPoint01 to help the ai figure out its route.

// if this point can see the player, it doesn't call checknavpoints, otherwise it does.
// checknavpoints will set a point to navpoint01 if no other points have that tag.
// the other points have tags navpoint02, 03, 04 and default to help define which one to use first.
// checknavpoints is called on a loop by the player hitting the raycast trigger layer, times the amount of navpoints. 
// this is the backup solution to avoid skipping over navpoints wich will happen regularly.

public class NavPoint : MonoBehaviour
{
    public GameObject[] NavPoints;
    public GameObject player;
    RaycastHit hit;
    int layerMask;
    void Start()
    {
        player = GameObject.FindWithTag("Player");

        // Only the Default layer is cast against, so the player and walls must be on it to be seen
        // or to block sight.
        layerMask = LayerMask.GetMask("Default");
    }
    private void LateUpdate()
    {
        if (player != null)
        {
            if (Physics.Raycast(this.transform.position, player.transform.position - this.transform.position, out hit, Mathf.Infinity, layerMask))
            {
                if (hit.collider.gameObject == player)
                {
                    this.gameObject.tag = "NavPoint01";
                }
                else if (hit.collider.gameObject != player || hit.collider == null)
                {
                    CheckNavPoints();
                }
            }
        }
    }
    /// <summary>
    /// Takes the rank one below the first listed point that already holds a NavPoint01 to 04 tag,
    /// in array order; if none does, the tag stays as it is.
    /// </summary>
    void CheckNavPoints()
    {
        foreach (GameObject point in NavPoints)
        {
            if (point.tag == "NavPoint01")
            {
                this.gameObject.tag = "NavPoint02";

                break;
            }
            else if (point.tag == "NavPoint02")
            {
                this.gameObject.tag = "NavPoint03";

                break;
            }
            else if (point.tag == "NavPoint03")
            {
                this.gameObject.tag = "NavPoint04";

                break;
            }
            else if (point.tag == "NavPoint04")
            {
                this.gameObject.tag = "NavPoint05";

                break;
            }
        }
    }
}
