/*
 * Plays the gunner's shot, tracer and footstep effects for a cutscene, and lets a
 * CriminalBossCutscene's stopFocus be set through StopFocus. GunShot, StopFocus and FootStep are
 * public, and no method here calls them. Update recomputes the tracer every frame. When
 * notAShooter is set, Start skips finding the tracer, impact particles and cutscene manager, and
 * Update skips the tracer, so GunShot and StopFocus rely on those being found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class GunnerCutsceneAnimEvents : MonoBehaviour {

	public ParticleSystem muzzleFlash;
	public ParticleSystem gunSmoke;
	public Transform shotTrailStartPoint;
	public Transform shotTrailEndPoint;
	private LineRenderer tracer;
	public Vector3[] tracerPoints;
	private ParticleSystem impactParticles;
	private CriminalBossCutscene cutsceneManager;
	private AudioSource audioSource;
	public AudioClip shootSound;
	public AudioClip walkSound;
	public bool notAShooter;


	void Start() {
		if (notAShooter == false) {
			tracer = shotTrailStartPoint.GetComponent<LineRenderer>();
			impactParticles = shotTrailEndPoint.GetComponentInChildren<ParticleSystem>();
			// Looked up by its root path in the scene hierarchy.
			cutsceneManager = GameObject.Find("/CriminalCutsceneManager").GetComponent<CriminalBossCutscene>();
		}
		
		audioSource = GetComponent<AudioSource>();
		
	}

	void Update() {
		if (notAShooter == false) {
			TracerCalculation();
		}
	}

	public void GunShot() {
		audioSource.pitch = Random.Range(0.9f, 1.1f);
		audioSource.volume = Random.Range(0.85f, 1f);
		// Shots use a mostly 2D blend, while FootStep resets the blend to fully 3D and the volume
		// to 1, undoing the random volume set here.
		audioSource.spatialBlend = 0.25f;
		audioSource.PlayOneShot (shootSound);
		// Integer Range gives −2 to 1 degrees of spread on each axis. The tracer shows for 0.1
		// seconds.
		shotTrailStartPoint.localEulerAngles = new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), Random.Range(-2, 2));
		tracer.enabled = true;
		muzzleFlash.Emit(1);
		StartCoroutine (TracerEnd ());
		impactParticles.transform.LookAt (shotTrailStartPoint);
		impactParticles.Emit(Random.Range(1, 5));
	}

	IEnumerator TracerEnd()
	{
		yield return new WaitForSeconds (0.1f);
		tracer.enabled = false;
	}

	void TracerCalculation() {
		RaycastHit hit;
		Ray shootRay = new Ray(shotTrailStartPoint.position, shotTrailStartPoint.forward);
		Physics.Raycast(shootRay, out hit);
		shotTrailEndPoint.position = hit.point;
		
		tracerPoints[0] = shotTrailStartPoint.position;
		tracerPoints[1] = shotTrailEndPoint.position;
		tracer.SetPositions(tracerPoints);  
	}

	public void StopFocus() {
		cutsceneManager.stopFocus = true;
	}

	public void FootStep()
	{
		audioSource.spatialBlend = 1f;
		audioSource.volume = 1f;
		audioSource.pitch = Random.Range(0.9f, 1.1f);
		audioSource.PlayOneShot(walkSound);
	}

}
