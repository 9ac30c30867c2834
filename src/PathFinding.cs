/*
 * Chooses a target Transform for an enemy each LateUpdate: the player when a ray from rayPoint
 * reaches them, otherwise the nearest visible navigation point, searched in tiers through the tags
 * NavPoint01 to NavPoint05. Nothing is moved here; the component only sets the public target and
 * checkStop fields. Beyond 50 units from the player it does nothing that frame. Reaching a
 * NavPoint01 target hands the target back to the player and suspends ray checks for 0.4 s through
 * CheckPauze.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathFinding : MonoBehaviour
{
    public GameObject player;
    /// <summary>
    /// The result of this component; it starts as the player and keeps its last value whenever no
    /// search finds anything.
    /// </summary>
    public Transform target;
    public Transform rayPoint;
    RaycastHit hit;
    /// <summary>
    /// Rays hit only the Default layer, so the player and nav points count as seen only through
    /// colliders on that layer.
    /// </summary>
    int layerMask;
    /// <summary>
    /// While true the visibility checks are skipped and target stays on the player.
    /// </summary>
    public bool checkStop;

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        target = player.transform;
        layerMask = LayerMask.GetMask("Default");
    }

    void LateUpdate()
    {
        // At 60 units from the player, for example, the method returns before any raycast and
        // target is unchanged.
        if (Vector3.Distance(transform.position, player.transform.position) > 50)
        {
            return;
        }

        // Only NavPoint01 targets are handed back this way once within 1 unit of rayPoint; targets
        // from other tiers change only through a later ray check.
        if (Vector3.Distance(target.position, rayPoint.position) < 1 && target.tag == "NavPoint01")
        {
            target = player.transform;
            checkStop = true;
            StartCoroutine(CheckPauze());
        }

        if (!checkStop)
        {
            // The ray has no length limit; if it hits nothing, target is left as it was.
            if (Physics.Raycast(rayPoint.position, player.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    target = player.transform;
                }
                else
                if (hit.collider != player || hit.collider == null)
                {
                    // Any first hit that is not tagged Player counts as blocked sight and starts
                    // the nav-point search.
                    CheckTarget01();
                }
            }
        }
    }

    /// <summary>
    /// Gathers NavPoint01 objects whose ray from rayPoint hits them first and sets target to the
    /// nearest, measured from this object's position rather than rayPoint. For each hidden point
    /// CheckTarget02 runs again, so three hidden points run it three times; whatever it sets is
    /// overwritten here when at least one NavPoint01 is visible and kept otherwise.
    /// </summary>
    void CheckTarget01()
    {
        var navPoints = GameObject.FindGameObjectsWithTag("NavPoint01");

        List<GameObject> availablePoint = new List<GameObject>();

        foreach (GameObject navPoint in navPoints)
        {
            RaycastHit hit;
            // The return value is not used; a miss leaves hit with a null collider, which fails
            // the check below.
            Physics.Raycast(rayPoint.position, navPoint.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask);
            if (hit.collider != null && hit.collider.gameObject == navPoint)
            {
                availablePoint.Add(navPoint);
            }
            else
            {
                CheckTarget02();
            }

        }

        // With visible points at distances 7 and 4, the loop ends with target on the one at 4.
        float shortDistance = Mathf.Infinity;

        if (availablePoint.Count > 1)
        {
            foreach (GameObject FinalNavPoint in availablePoint)
            {
                float distanceToTarget = Vector3.Distance(transform.position, FinalNavPoint.transform.position);
                if (distanceToTarget < shortDistance)
                {
                    target = FinalNavPoint.transform;
                    shortDistance = distanceToTarget;
                }
            }
        }
        else if (availablePoint.Count == 1)
        {
            // A single visible point is taken directly, the same result the loop would give.
            target = availablePoint[0].transform;
        }
    }

    /// <summary>
    /// Same search for NavPoint02, running CheckTarget03 once for each hidden point.
    /// </summary>
    void CheckTarget02()
    {
        var navPoints = GameObject.FindGameObjectsWithTag("NavPoint02");

        List<GameObject> availablePoint = new List<GameObject>();

        foreach (GameObject navPoint in navPoints)
        {
            RaycastHit hit;
            Physics.Raycast(rayPoint.position, navPoint.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask);
            if (hit.collider != null && hit.collider.gameObject == navPoint)
            {
                availablePoint.Add(navPoint);
            }
            else
            {
                CheckTarget03();
            }

        }

        float shortDistance = Mathf.Infinity;

        if (availablePoint.Count > 1)
        {
            foreach (GameObject FinalNavPoint in availablePoint)
            {
                float distanceToTarget = Vector3.Distance(transform.position, FinalNavPoint.transform.position);
                if (distanceToTarget < shortDistance)
                {
                    target = FinalNavPoint.transform;
                    shortDistance = distanceToTarget;
                }
            }
        }
        else if (availablePoint.Count == 1)
        {
            target = availablePoint[0].transform;
        }
    }

    /// <summary>
    /// Same search for NavPoint03, running CheckTarget04 once for each hidden point.
    /// </summary>
    void CheckTarget03()
    {
        var navPoints = GameObject.FindGameObjectsWithTag("NavPoint03");

        List<GameObject> availablePoint = new List<GameObject>();

        foreach (GameObject navPoint in navPoints)
        {
            RaycastHit hit;
            Physics.Raycast(rayPoint.position, navPoint.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask);
            if (hit.collider != null && hit.collider.gameObject == navPoint)
            {
                availablePoint.Add(navPoint);
            }
            else
            {
                CheckTarget04();
            }

        }

        float shortDistance = Mathf.Infinity;

        if (availablePoint.Count > 1)
        {
            foreach (GameObject FinalNavPoint in availablePoint)
            {
                float distanceToTarget = Vector3.Distance(transform.position, FinalNavPoint.transform.position);
                if (distanceToTarget < shortDistance)
                {
                    target = FinalNavPoint.transform;
                    shortDistance = distanceToTarget;
                }
            }
        }
        else if (availablePoint.Count == 1)
        {
            target = availablePoint[0].transform;
        }
    }

    /// <summary>
    /// Same search for NavPoint04, running CheckTarget05 once for each hidden point.
    /// </summary>
    void CheckTarget04()
    {
        var navPoints = GameObject.FindGameObjectsWithTag("NavPoint04");

        List<GameObject> availablePoint = new List<GameObject>();

        foreach (GameObject navPoint in navPoints)
        {
            RaycastHit hit;
            Physics.Raycast(rayPoint.position, navPoint.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask);
            if (hit.collider != null && hit.collider.gameObject == navPoint)
            {
                availablePoint.Add(navPoint);
            }
            else
            {
                CheckTarget05();
            }

        }

        float shortDistance = Mathf.Infinity;

        if (availablePoint.Count > 1)
        {
            foreach (GameObject FinalNavPoint in availablePoint)
            {
                float distanceToTarget = Vector3.Distance(transform.position, FinalNavPoint.transform.position);
                if (distanceToTarget < shortDistance)
                {
                    target = FinalNavPoint.transform;
                    shortDistance = distanceToTarget;
                }
            }
        }
        else if (availablePoint.Count == 1)
        {
            target = availablePoint[0].transform;
        }
    }

    /// <summary>
    /// Last tier: hidden NavPoint05 points are skipped with no further search.
    /// </summary>
    void CheckTarget05()
    {
        var navPoints = GameObject.FindGameObjectsWithTag("NavPoint05");

        List<GameObject> availablePoint = new List<GameObject>();

        foreach (GameObject navPoint in navPoints)
        {
            RaycastHit hit;
            Physics.Raycast(rayPoint.position, navPoint.transform.position - rayPoint.position, out hit, Mathf.Infinity, layerMask);
            if (hit.collider != null && hit.collider.gameObject == navPoint)
            {
                availablePoint.Add(navPoint);
            }

        }

        float shortDistance = Mathf.Infinity;

        if (availablePoint.Count > 1)
        {
            foreach (GameObject FinalNavPoint in availablePoint)
            {
                float distanceToTarget = Vector3.Distance(transform.position, FinalNavPoint.transform.position);
                if (distanceToTarget < shortDistance)
                {
                    target = FinalNavPoint.transform;
                    shortDistance = distanceToTarget;
                }
            }
        }
        else if (availablePoint.Count == 1)
        {
            target = availablePoint[0].transform;
        }
    }

    /// <summary>
    /// Waits 0.4 s and lets the visibility checks run again; overlapping runs each clear the flag
    /// on their own.
    /// </summary>
    IEnumerator CheckPauze()
    {
        yield return new WaitForSeconds(.4f);
        checkStop = false;
    }
}
