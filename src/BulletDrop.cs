/*
 * Emits one particle from bulletDrop each time SpawnBulletDrop is called.
 */
using UnityEngine;

public class BulletDrop : MonoBehaviour {
    public ParticleSystem bulletDrop;

    public void SpawnBulletDrop()
    {
        bulletDrop.Emit(1);
    }
}
