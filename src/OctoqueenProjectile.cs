/*
 * Drives a falling projectile that drops with growing speed until a short downward ray finds the
 * floor tile named ReverbTileFloor, then shows its shadow and stops falling. Every unpaused frame
 * it also moves forward at 8 units per second, clears its rigidbody velocity and counts its
 * lifetime, disabling itself after 10 seconds. Pausing, read each frame from the PauzeGame on the
 * PersistenceManager object, freezes movement, the timer and the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OctoqueenProjectile : MonoBehaviour
{
	/// <summary>
	/// True from Start until the floor tile is hit; while true the object is moved down each
	/// unpaused frame.
	/// </summary>
	bool fallDown;
	RaycastHit hit;
	/// <summary>
	/// Starts at 0 and grows by 10 per second of falling, so after 1 s the object falls at about 10
	/// units per second.
	/// </summary>
	float fallSpeed;
	float lifeTimer;
	Rigidbody rb;
	PauzeGame pauze;
	Animator anim;
	public GameObject shadow;

	// Start is called before the first frame update
	void Start()
    {
		pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
		rb = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
		fallDown = true;
    }

    // Update is called once per frame
    void Update()
    {
		if(fallDown && !pauze.pauzed)
        {
			transform.position = new Vector3(transform.position.x, transform.position.y - fallSpeed * Time.deltaTime, transform.position.z);
			fallSpeed += 10f * Time.deltaTime;
			// The ray is 0.9 units long; a hit on any collider not named ReverbTileFloor is
			// ignored and the fall goes on.
			if(Physics.Raycast(transform.position, Vector3.down, out hit, 0.9f))
            {
				if(hit.collider.name == "ReverbTileFloor")
                {
					fallDown = false;
					shadow.SetActive(true);
                }
            }
        }

		if(!pauze.pauzed)
        {
			transform.Translate(Vector3.forward * 8f * Time.deltaTime);
			// Keeps the rigidbody from adding its own motion to the transform-driven moves.
			rb.velocity = Vector3.zero;
			// Neither this timer nor fallDown is reset here, and Start runs once per component, so
			// a re-enabled object keeps the values it had.
			lifeTimer += 1f * Time.deltaTime;
			if(lifeTimer > 10)
            {
				gameObject.SetActive(false);
            }
        }
        else
        {
			transform.Translate(Vector3.forward * 0f);	//disable movement in pause
			rb.velocity = Vector3.zero;
        }


		if(pauze.pauzed)
        {
			if(anim.speed != 0)
            {
				anim.speed = 0;
            }
        }
        else
        {
			if(anim.speed != 1)
            {
				anim.speed = 1;
            }
        }


    }

	//so that the projectile doesn't stuck to the ground
	IEnumerator FallDown()
    {
		// Waits 0.2 s and then turns falling back on.
		yield return new WaitForSeconds(.2f);
		fallDown = true;
    }
}
