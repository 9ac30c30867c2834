/*
 * Runs an enemy built on EnemyController that switches among four random pose animations and, once
 * its health reaches zero, plays one of three death animations, turns off its box collider and
 * spawns a toothWheel at the ground height. Members such as anim, enemyHealth, enemyIsDead,
 * hitSound, toothWheel, Init and HitEffect are inherited, not declared here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Peasant : EnemyController
{
	public SkinnedMeshRenderer graphics;
	public Material[] material;
	float timer;
	float maxTimer;

	public float ground;
    // Start is called before the first frame update
    void Start()
    {
		Init();
		audioSource = GetComponent<AudioSource>();
		enemyHealth = 1.0f;

		// Integer Random.Range excludes the upper bound, so the pose interval is a whole number
		// from 3 to 11 seconds.
		maxTimer = Random.Range(3, 12);

		// 0 to 3, one value per pose trigger.
		int chance = Random.Range(0, 4);
        if (chance == 0)
        {
			anim.SetTrigger("Pose01");
        }

		if(chance == 1)
        {
			anim.SetTrigger("Pose02");
		}

		if (chance == 2)
		{
			anim.SetTrigger("Pose03");
		}

		if (chance == 3)
		{
			anim.SetTrigger("Pose04");
		}
	}

	// Update is called once per frame
	void Update()
    {
		// enemyIsDead is set inside, so this death sequence runs once.
		if(enemyHealth <= 0 && !enemyIsDead)
        {
			audioSource.PlayOneShot(hitSound, 1.1f);
			timer = 0;
			// Clears pending pose triggers so none can fire after the death trigger.
			anim.ResetTrigger("Pose01");
			anim.ResetTrigger("Pose02");
			anim.ResetTrigger("Pose03");
			anim.ResetTrigger("Pose04");
			enemyIsDead = true;

			// 0 to 2, one value per death trigger.
			int chance = Random.Range(0, 3);
            if (chance == 0)
            {
				anim.SetTrigger("Die01");
			}

			if (chance == 1)
			{
				anim.SetTrigger("Die02");
			}

			if (chance == 2)
			{
				anim.SetTrigger("Die03");
			}

			StartCoroutine(SpawnToothWheels());

			GetComponent<BoxCollider>().enabled = false;
			HitEffect();
		}

		if(!enemyIsDead)
        {
			timer += 1 * Time.deltaTime;
			// Counts only while alive; after a pose fires a new random interval is drawn.
			if (timer > maxTimer)
            {
				timer = 0;
				maxTimer = Random.Range(3, 12);
				int ranPose = Random.Range(0, 4);
                if (ranPose == 0)
                {
					anim.SetTrigger("Pose01");
				}

				if (ranPose == 1)
				{
					anim.SetTrigger("Pose02");
				}

				if (ranPose == 2)
				{
					anim.SetTrigger("Pose03");
				}

				if (ranPose == 3)
				{
					anim.SetTrigger("Pose04");
				}

			}
        }
	}

	public void MaterialChange()
    {
		StartCoroutine(DieMaterialChange());
    }

	/// <summary>
	/// 1.2 s after death, places a toothWheel at this x and z but at the height stored in ground.
	/// </summary>
	public IEnumerator SpawnToothWheels()
	{
		yield return new WaitForSeconds(1.2f);
		Instantiate(toothWheel, new Vector3(transform.position.x, ground, transform.position.z), transform.rotation);
	}

	/// <summary>
	/// Swaps to material[0] through [3] at 1.0, 1.97, 3.33 and 5.17 s after starting, so the array
	/// needs at least four entries.
	/// </summary>
	IEnumerator DieMaterialChange()
    {
		yield return new WaitForSeconds(1.0f);
		graphics.material = material[0];
		yield return new WaitForSeconds(.97f);
		graphics.material = material[1];
		yield return new WaitForSeconds(1.36f);
		graphics.material = material[2];
		yield return new WaitForSeconds(1.84f);
		graphics.material = material[3];
	}
}
