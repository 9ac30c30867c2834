/*
 * Moves an arrow straight ahead and turns its first qualifying trigger contact into damage on the
 * matching enemy or enemy part. FixedUpdate drives the movement and freezes it during either
 * pause. OnTriggerEnter picks a target by tag or object name, and the hit flag makes it act only
 * once. ArrowHit hides the arrow, plays a burst and deactivates the object two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CherubArrow : MonoBehaviour
{
	/// <summary>
	/// Base damage; head shots multiply it by 13 (78), and BodyTop and BossTop by 1.5 (9).
	/// </summary>
	float strength = 6;
	PauzeGame pauze;
	Rigidbody rb;
	bool hit;
	ParticleSystem particles;
    // Start is called before the first frame update
    void Start()
	{
		rb = GetComponent<Rigidbody>();
		pauze = ProgressManager.instance.GetComponent<PauzeGame>();
		particles = GetComponentInChildren<ParticleSystem>();
	}

    // Update is called once per frame
    void FixedUpdate()
    {
    	if(pauze.pauzed || pauze.softPauzed)
    	{
    		transform.Translate(Vector3.forward * 0);
			rb.velocity = Vector3.zero;
		}
		else if (!hit)
		{
			// Speed is 9 units per second along local forward; velocity is zeroed so physics adds
			// no motion on top of Translate.
			transform.Translate(Vector3.forward * 9 * Time.fixedDeltaTime);
			rb.velocity = Vector3.zero;
		}
    }

	void ArrowHit()
	{
		// Collider and mesh turn off at once so the arrow cannot hit again or be seen, while the
		// child particles keep playing until deactivation.
		GetComponent<BoxCollider>().enabled = false;
		GetComponentInChildren<MeshRenderer>().enabled = false;
		// The integer Random.Range excludes 10, so this emits 4 to 9 particles.
		particles.Emit(Random.Range(4, 10));
		StartCoroutine(WaitForEffect());
	}

	IEnumerator WaitForEffect()
	{
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider collision)
	{

		if (!hit)
		{
			// Generic enemies are tried first; once hit is set, the early return skips the
			// part-specific checks below.
			if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root") // if hit
			{
				EnemyController enemy = collision.transform.GetComponent<EnemyController>();
				if (enemy == null)
				{
					enemy = collision.transform.GetComponentInParent<EnemyController>();
				}
				if (enemy != null)
				{
					enemy.GotHit();
					hit = true;
					ArrowHit();
					enemy.hitHeight = transform.position.y;
					enemy.enemyHealth -= strength;
				}
			}

			if (hit)
			{
				return;
			}

			if (collision.tag == "Block")
			{
				EnemyController enemy = collision.transform.GetComponentInParent<EnemyController>();
				enemy.BlockHit();
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "Head")
			{
				EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();
				// When head shots are not possible, the arrow keeps flying and may still hit
				// something else.
				if (enemy.headShotPossible)
				{
					enemy.enemyHealth -= strength * 13;
					enemy.hitHeight = transform.position.y;
					enemy.HeadShot();
					hit = true;
					ArrowHit();
				}
			}

			else if (collision.gameObject.name == "JackBoxInteract")
			{
				JackBox enemy = collision.gameObject.GetComponentInParent<JackBox>();
				enemy.GotHit();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= strength;
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "BodyTop")
			{
				Ballerina enemy = collision.gameObject.GetComponentInParent<Ballerina>();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= strength * 1.5f;
				enemy.TopHit();
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "GlassHead")
			{
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.headHealth -= strength;
				enemy.GotHit();
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "Spine01")
			{
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.bodyHealth -= strength;
				enemy.GotHit();
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "UpperArm.L")
			{
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.leftArmHealth -= strength;
				enemy.GotHit();
				hit = true;
				ArrowHit();
			}

			else if (collision.gameObject.name == "UpperArm.R")
			{
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.rightArmHealth -= strength;
				enemy.GotHit();
				ArrowHit();
				hit = true;
			}

			else if (collision.gameObject.name == "BossTop")
			{
				Octoqueen enemy = collision.gameObject.GetComponentInParent<Octoqueen>();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= strength *1.5f;
				enemy.TopHit();
				ArrowHit();
				hit = true;
			}

			else if(collision.gameObject.tag == "Untagged" || collision.gameObject.tag == "Door")
			{
				// Layer 2 is Unity's built-in Ignore Raycast layer; other untagged or Door objects
				// stop the arrow without dealing damage.
				if (collision.gameObject.layer != 2 && collision.tag != "Player")
				{
					ArrowHit();
					hit = true;
				}
			}
		}
	}
}
