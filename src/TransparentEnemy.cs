/*
 * Each frame, casts from the main camera toward the player against EnemyLayer colliders. It sets
 * trans on the first two HeadWalkers when one of their capsule colliders lies in between, and
 * clears it otherwise.
 */
using UnityEngine;

public class TransparentEnemy : MonoBehaviour
{
    Transform player;

    int layerMask = 0;

    public Transform[] headWalkers;

    public RaycastHit[] hits;

    public bool okay01;
    public bool okay02;

    public float dist;

    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        layerMask = LayerMask.GetMask("EnemyLayer");
    }


    void Update()
    {
        transform.position = Camera.main.transform.position;
        transform.LookAt(player);

        dist = Vector3.Distance(transform.position, player.position);

        hits = Physics.RaycastAll(transform.position, transform.forward, dist, layerMask);

        for (int i = 0; i < hits.Length; i++)
        {
          RaycastHit hit = hits[i];

            if (hit.collider is CapsuleCollider)
            {

                // headWalkers needs at least two entries, each carrying a HeadWalker component.
                if (hit.transform == headWalkers[0])
                {
                    okay01 = true;
                }

                if (hit.transform == headWalkers[1])
                {
                    okay02 = true;
                }
            }
        }

        if (okay01 == true)
        {
            headWalkers[0].GetComponent<HeadWalker>().trans = true;
        }
        else
        {
            headWalkers[0].GetComponent<HeadWalker>().trans = false;
        }

        if (okay02 == true)
        {
            headWalkers[1].GetComponent<HeadWalker>().trans = true;
        }
        else
        {
            headWalkers[1].GetComponent<HeadWalker>().trans = false;
        }

        // The flags reset every frame, so a HeadWalker turns opaque again as soon as it leaves the
        // line.
        okay01 = false;
        okay02 = false;
        System.Array.Clear(hits, 0, hits.Length);
    }
}
