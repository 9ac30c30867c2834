/*
 * FlashMuzzle emits one particle from the ParticleSystem on flashPoint, which Start caches, so
 * calling FlashMuzzle before Start has run fails.
 */
using UnityEngine;

public class MuzzleFlash : MonoBehaviour
{

    public Transform flashPoint;

    public GameObject flashPrefab;

    ParticleSystem flashParticle;


	void Start ()
    {

        flashParticle = (ParticleSystem)flashPoint.GetComponent<ParticleSystem>();

    }

    public void FlashMuzzle()
    {
        flashParticle.Emit(1);
    }



}
