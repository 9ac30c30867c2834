/*
 * Handles a pendulum's hit box: the parent animator's swing phase decides which way a struck
 * player is thrown, damage is scaled by new game plus and reduced by the player's Defence, and the
 * hit box and side collider are off for 2 s. While the player's FlyForward state is past 35% of
 * its clip and not in transition, FallDown triggers Fall and moves the player to a fixed landing
 * point, switching from theCam to leftCam or rightCam according to gotHitAt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PendulumHitBox : MonoBehaviour
{
	public int direction;
	Animator anim;
	Transform player;
	AlisaAnimationEvents animEvents;
	AlisaAttributes attributes;
	EquipmentMenu menu;
	float damage = 35;
	BoxCollider boxCol;
	public GameObject sideCollision;
	Animator playerAnim;
	
	public GameObject leftCam;
	public GameObject rightCam;
	public GameObject theCam;
	/// <summary>
	/// 0 means no throw pending, 1 thrown left, 2 thrown right; CoolDown sets it back to 0.
	/// </summary>
	public int gotHitAt;

	// Start is called before the first frame update
	void Start()
    {
		anim = GetComponentInParent<Animator>();
		player = GameObject.FindWithTag("Player").transform;
		animEvents = player.GetComponentInChildren<AlisaAnimationEvents>();
		attributes = player.GetComponent<AlisaAttributes>();
		boxCol = GetComponent<BoxCollider>();
		menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
		playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();

		// With newGamePlus 2, ceil(35 * 2 / 8) = ceil(8.75) = 9, so damage becomes 44.
		damage += Mathf.Ceil(damage * ProgressManager.instance.data.newGamePlus / 8);
	}

    // Update is called once per frame
    void Update()
    {
		TheDirection();
		FallDown();
	}

	void TheDirection()
    {
		// At exactly 0.5 neither branch runs and the last direction stays; on later loops only the
		// fractional part of normalizedTime is used.
		if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.5f)
        {
			direction = 0;
		}

		if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f > 0.5f)
        {
			direction = 1;
        }
	}

	void FallDown()
    {
		if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > .35f)
		{
			if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("FlyForward") && !playerAnim.IsInTransition(0))
			{
				playerAnim.SetTrigger("Fall");
				if (gotHitAt == 1)
				{
					// With gotHitAt 0 the Fall trigger is still set but the player is not moved.
					player.position = new Vector3(10.6f, -6.215f, player.position.z);
					leftCam.SetActive(true);
					theCam.SetActive(false);
				}

				if (gotHitAt == 2)
				{
					player.position = new Vector3(11.6f, -6.215f, player.position.z);
					rightCam.SetActive(true);
					theCam.SetActive(false);
				}
			}
		}
	}

	private void OnTriggerEnter(Collider collision)
	{
		// A hit is ignored while the player is invulnerable, in Dodging or DodgeLand, or sliding.
		if (!attributes.invulnerable && collision.transform == player)
		{
			if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Dodging"))
			{
               if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand") && !animEvents.sliding)
				{
					if (direction == 0)
                    {
						player.eulerAngles = new Vector3(0, -90, 0);
						gotHitAt = 1;
						print("fly left");
                    }

					if (direction == 1)
                    {
						player.eulerAngles = new Vector3(0, 90, 0);
						gotHitAt = 2;
						print("fly right");
					}

					sideCollision.SetActive(false);
					player.GetComponent<WeaponControl>().isAiming = false;
					player.GetComponent<WeaponControl>().disabled = true;
					boxCol.enabled = false;

					player.Translate(Vector3.forward * 0 * Time.deltaTime);
					player.GetComponent<Rigidbody>().velocity = Vector3.zero;

					// With damage 35 and Defence 20, defence is 7 and health drops by 28.
					float defence = (damage / 100f) * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
					ProgressManager.instance.data.PlayerHealth -= damage - defence;

					attributes.FlyForwardHit();
					menu.canOpenMenu = false;
					// The collider, side collision and gotHitAt are restored 2 s later.
					StartCoroutine(CoolDown());
					GetComponentInParent<Pendulum>().HitSound();
				}
			}
		}
	}

	IEnumerator CoolDown()
    {
		yield return new WaitForSeconds(2f);
		boxCol.enabled = true;
		sideCollision.SetActive(true);
		gotHitAt = 0;
    }
}
