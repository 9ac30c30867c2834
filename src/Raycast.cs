/*
 * Casts a 50-unit ray forward from raycastShoot and, on a hit, spawns hit effects at the hit point
 * through the HitEffects on the same GameObject.
 */
using UnityEngine;

public class Raycast : MonoBehaviour {
    public GameObject raycastShoot;
    HitEffects hiteffectScript;

    private void Start()
    {
        hiteffectScript = GetComponent<HitEffects>();
    }

    public void CheckForHit()
    {
        RaycastHit hit;
        // TransformDirection turns local forward into world space, following raycastShoot's
        // rotation.
        Vector3 fwd = raycastShoot.transform.TransformDirection(Vector3.forward);
        Debug.DrawRay(raycastShoot.transform.position, fwd * 50, Color.green);
        if (Physics.Raycast(raycastShoot.transform.position, fwd, out hit, 50))
        {
            if (hit.collider != null)
            {
                hiteffectScript.SpawnDefaultHitEffects(hit.point);
            }
        }
    }
}
