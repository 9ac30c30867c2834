/*
 * Spawns one copy of the prefab at the eject point's position and rotation.
 */
using UnityEngine;

public class BulletEject : MonoBehaviour {

    public Transform ejectPoint;
    public GameObject bulletPrefab;
	
	public void EjectBullet()
    {
        Instantiate(bulletPrefab, ejectPoint.position, ejectPoint.rotation);
    }
}
