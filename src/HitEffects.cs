/*
 * Reuses one instantiated particle system: each hit moves it to the hit point and emits four
 * particles.
 */
using UnityEngine;

public class HitEffects : MonoBehaviour {
    public ParticleSystem hitEffectPrefab;

    private ParticleSystem particleSystem;

    private void Start()
    {
        particleSystem = Instantiate(hitEffectPrefab, Vector3.zero, Quaternion.identity);
    }

    public void SpawnDefaultHitEffects(Vector3 hitPosition)
    {
        particleSystem.transform.position = hitPosition;
        particleSystem.Emit(4);

    }
}
