/*
 * Spawns one ammo pickup at this object's position after a delay. The pickup type is chosen at
 * random, but only among types that match a weapon in either of the two equipped weapon slots held
 * in ProgressManager. DropAmmo starts SetAmmo, which waits one second, or three seconds when isFly
 * is set, then rolls a type and calls SpawnAmmo. When the roll matches neither slot, SpawnAmmo
 * starts ShortSetAmmo, which rolls again after 0.2 seconds and calls SpawnAmmo again, repeating
 * until a roll matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmmoDrop : MonoBehaviour
{
    public GameObject[] ammo;

    int randomAmmo;
    bool spawned;

    Quaternion rot;

    public bool isFly;
    // Use this for initialization
    void Start()
    {
        // Computed once, so every pickup this instance spawns shares the same -90 degree x tilt
        // and the same random yaw.
        rot = Quaternion.Euler(-90, Random.Range(0, 360), 0);
    }

    public void DropAmmo()
    {
        // The spawned latch turns any later DropAmmo call into a no-op, so at most one drop
        // sequence starts per instance.
        if (!spawned)
        {
            StartCoroutine(SetAmmo());
            spawned = true;
        }


    }

    IEnumerator SetAmmo()
    {
        yield return new WaitForSeconds(1);
        // The int overload of Random.Range excludes its upper bound, so the roll is 0 to 4 and
        // indexes ammo[0] through ammo[4].
        randomAmmo = Random.Range(0, 5);

        if (isFly)
        {
            yield return new WaitForSeconds(2);
        }

        SpawnAmmo();
    }

    IEnumerator ShortSetAmmo()
    {
        yield return new WaitForSeconds(0.2f);
        randomAmmo = Random.Range(0, 5);
        SpawnAmmo();
    }

    void SpawnAmmo()
    {
        // These slot combinations return without spawning or rolling again, which ends the
        // sequence with no drop.
        if (ProgressManager.instance.data.slot01Weapon == 0 && ProgressManager.instance.data.slot02Weapon == 0) { return; }
        if (ProgressManager.instance.data.slot01Weapon == 3 && ProgressManager.instance.data.slot02Weapon == 0) { return; }
        if (ProgressManager.instance.data.slot01Weapon == 0 && ProgressManager.instance.data.slot02Weapon == 3) { return; }

        // Example: the slots hold 4 and 0. A roll of 1 finds no weapon 2 or 11, so ShortSetAmmo
        // rolls again, and a later roll of 2 matches weapon 4 and spawns ammo[2].
        if (randomAmmo == 0)
        {
            if (ProgressManager.instance.data.slot01Weapon == 1 || ProgressManager.instance.data.slot02Weapon == 1
                || ProgressManager.instance.data.slot01Weapon == 10 || ProgressManager.instance.data.slot02Weapon == 10)
            { 
                Instantiate(ammo[0], transform.position, rot);
            }
            else
            {
                StartCoroutine(ShortSetAmmo());
            }
        }
        else if (randomAmmo == 1)
        {
            if (ProgressManager.instance.data.slot01Weapon == 2 || ProgressManager.instance.data.slot02Weapon == 2
                || ProgressManager.instance.data.slot01Weapon == 11 || ProgressManager.instance.data.slot02Weapon == 11)
            { 
                Instantiate(ammo[1], transform.position, rot);
            }
            else
            {
                StartCoroutine(ShortSetAmmo());
            }
        }
        else if (randomAmmo == 2)
        {
            if (ProgressManager.instance.data.slot01Weapon == 4 || ProgressManager.instance.data.slot02Weapon == 4
                || ProgressManager.instance.data.slot01Weapon == 6 || ProgressManager.instance.data.slot02Weapon == 6)
            { 
                Instantiate(ammo[2], transform.position, rot);
            }
            else
            {
                StartCoroutine(ShortSetAmmo());
            }
        }
        else if (randomAmmo == 3)
        {
            if (ProgressManager.instance.data.slot01Weapon == 5 || ProgressManager.instance.data.slot02Weapon == 5
                || ProgressManager.instance.data.slot01Weapon == 8 || ProgressManager.instance.data.slot02Weapon == 8)
            { 
                Instantiate(ammo[3], transform.position, rot);
            }
            else
            {
                StartCoroutine(ShortSetAmmo());
            }
        }
        else if (randomAmmo == 4)
        {
            if (ProgressManager.instance.data.slot01Weapon == 7 || ProgressManager.instance.data.slot02Weapon == 7)
            { 
                Instantiate(ammo[4], transform.position, rot);
            }
            else
            {
                StartCoroutine(ShortSetAmmo());
            }
        }

    }

}
