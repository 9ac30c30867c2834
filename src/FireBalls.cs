/*
 * Lets the player throw fireballs: Update clears the sword, PPK and M1 equip flags, polls the
 * throw unless the game is paused or soft-paused, and keeps aimPoint on whatever a 50-unit ray
 * from rotPoint hits. A throw fires the Punch trigger and starts a 1.2 s cooldown. SpawnFireBall,
 * public and guarded by threwIt, creates the fireBall facing the aim point at most once per
 * cooldown.
 */
using UnityEngine;

public class FireBalls : MonoBehaviour
{
	private Animator anim;
	private GameObject player;
	private WeaponControl weapon;
	private Settings settings;
	private PauzeGame pauze;
	private AudioSource audioSource;
	public AudioClip throwSound;
	private bool canAttack, timerActive, threwIt;
	private float timer;

	public ParticleSystem handFire;
	public GameObject fireBall;
	
	public Transform rotPoint, aimPoint;					//We need a different rotation point than the gun because we need to raycast somewhere.
	private RaycastHit rayHit;


	private void Start() 
	{
		player = GameObject.FindWithTag("Player");
		anim = player.GetComponentInChildren<Animator>();
		weapon = player.GetComponent<WeaponControl>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		pauze = settings.GetComponent<PauzeGame>();
		audioSource = GetComponent<AudioSource>();
	}

	private void Update()
	{
		if (anim.GetBool("equipSword") == true || anim.GetBool("equipPPK") == true || anim.GetBool("equipM1") == true)
		{
			anim.SetBool("equipSword", false);
			anim.SetBool("equipPPK", false);
			anim.SetBool("equipM1", false);
		}

		if (pauze.pauzed == false && pauze.softPauzed == false)
		{
			ThrowFire();
			FireRateTimer();
		}

		// canAttack holds only while aiming, in an Aim state that is not mid-transition, with no
		// cooldown running. ThrowFire runs first, so it reads the value from the previous frame.
		if (weapon.isAiming == true)
		{
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0) && !timerActive)
			{
				canAttack = true;
			}
			else
			{
				canAttack = false;
			}
		}
		else
		{
			canAttack = false;
		}

		if (canAttack == true && !handFire.isPlaying)
		{
			handFire.Play();
		}
		if (weapon.isAiming == false)
		{
			handFire.Stop();
		}

		//Aiming the ball...
		transform.LookAt(aimPoint);
		// Pitch follows WeaponControl's verticalAngle, scaled by 50 and inverted, so 0.2 gives -10
		// degrees on X. This object turned toward aimPoint before aimPoint moves, so it faces last
		// frame's point.
		rotPoint.eulerAngles = new Vector3(-weapon.verticalAngle * 50, rotPoint.eulerAngles.y, 0);
		if (Physics.Raycast(rotPoint.position, rotPoint.forward, out rayHit, 50))
		{
			aimPoint.position = rayHit.point;
		}
		else
		{
			aimPoint.position = rotPoint.position + rotPoint.forward * 50;
		}
	}

	private void ThrowFire()
	{
		if (weapon.isAiming == true && canAttack == true)
		{
			if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
			{
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0))
				{
					if (Input.GetKeyDown(settings.keys["Action"]))
					{
						if (!timerActive)
						{
							anim.SetTrigger("Punch");
							timerActive = true;
							audioSource.pitch = Random.Range(0.9f, 1.1f);
							audioSource.PlayOneShot(throwSound);
						}
					}
				}
			}
		}
	}

	private void FireRateTimer()
	{
		if (timerActive == true)
		{
			timer += Time.deltaTime;

			// 1.2 s after a throw, both the cooldown and threwIt reset, which allows the next
			// throw and spawn.
			if (timer > 1.2f)
			{
				timer = 0;
				timerActive = false;
				threwIt = false;
			}
		}
	}

	public void SpawnFireBall()
	{
		if (threwIt == false)
		{
			threwIt = true;
			handFire.Stop();
			Instantiate(fireBall, transform.position, transform.rotation);
			ProgressManager.instance.data.weaponOfChoice[0] += 1;
		}
	}
}
