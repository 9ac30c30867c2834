/*
 * Flies a recoverable crossbow bolt that damages what it strikes, then stays stuck or drops, and
 * later becomes a pickup that adds one bolt to the shared count. OnTriggerEnter resolves the first
 * contact by tag or object name. An enemy hit parents the bolt to the nearest bone through Sticky
 * and SetPos, a Block hit makes it fall, and a scenery hit starts the pickup timer at once.
 * FixedUpdate moves the bolt, runs PickUpTimer and FallDown, pulls a ready bolt toward a nearby
 * player and keeps a stuck bolt centred on its bone.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossbowBolt : MonoBehaviour
{
	/// <summary>
	/// Body hits deal 35, head shots 13 × 35 = 455, and BodyTop and BossTop 1.5 × 35 = 52.5.
	/// </summary>
	float damage = 35;
	public GameObject graphics;
	PauzeGame pauze;
	public ParticleSystem shatter;
	Rigidbody rb;
	bool hit;
	AudioSource audioSource;
	public AudioClip hitSound;
	public AudioClip pickupSound;
	public Transform armature;
	public Transform checkPoint;
	SphereCollider pickUpCol;
	bool pickUpReady;
	float timer;
	bool timerActive;
	Transform player;
	/// <summary>
	/// Set by a Block hit; FallDown clears it when the bolt touches ground.
	/// </summary>
	bool falling;
	/// <summary>
	/// The enemy the bolt is stuck in; its death starts the pickup timer.
	/// </summary>
	EnemyController myEnemy;
	bool posSet;
    // Start is called before the first frame update
    void Start()
    {
		pauze = ProgressManager.instance.GetComponent<PauzeGame>();
		rb = GetComponent<Rigidbody>();
		audioSource = GetComponent<AudioSource>();
		pickUpCol = GetComponent<SphereCollider>();
		player = GameObject.FindWithTag("Player").transform;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
    	// Only the full pause freezes the bolt; it flies 12 units per second along local forward,
    	// with velocity zeroed so physics adds no motion.
    	if (!pauze.pauzed)
    	{
			if (!hit)
			{
				transform.Translate(Vector3.forward * 12 * Time.fixedDeltaTime);
				rb.velocity = Vector3.zero;
			}
			PickUpTimer();
			if (falling)
			{
				FallDown();
			}
    	}
    	else
    	{
    		transform.Translate(Vector3.forward * 0);
			rb.velocity = Vector3.zero;
    	}

    	// A ready bolt within 1 unit drifts toward the player at 5 units per second until the
    	// player's trigger contact picks it up.
    	if (pickUpReady && Vector3.Distance(player.transform.position, transform.position) < 1)
    	{
    		transform.position = Vector3.MoveTowards(transform.position, player.position, 5 * Time.deltaTime);
    	}

    	if(myEnemy != null)
    	{
    		// While stuck and not yet ready, local x and z stay pinned to the bone; once the bolt
    		// is ready the pin stops, so it does not undo the pull toward the player.
    		if(transform.localPosition != new Vector3(0, transform.localPosition.y, 0) && posSet && !pickUpReady)
    		{
    			transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
    		}
	    	// Pickup only starts once the host enemy's health reaches 0 or below; a bolt in a
	    	// living enemy waits.
	    	if (!timerActive && !pickUpReady && myEnemy.enemyHealth <= 0)
	    	{
	    		timerActive = true;
	    	}
	    }
    }
    void OnTriggerEnter(Collider collision)
    {
		if (!hit)
		{
			if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root") // if hit
			{
				EnemyController enemy = collision.transform.GetComponent<EnemyController>();
				if (enemy == null)
				{
					enemy = collision.transform.GetComponentInParent<EnemyController>();
				}
				if (enemy != null)
				{
					// Enemies in a SlowHit state are ignored, and the bolt keeps flying.
					if (!enemy.anim.GetCurrentAnimatorStateInfo(0).IsTag("SlowHit"))
					{
						enemy.hitHeight = transform.position.y;
						hit = true;
						enemy.GotHit();
						enemy.enemyHealth -= damage;
						Shatter();
						// Sticky reads armature, so it must be set before Sticky is called.
						armature = enemy.anim.transform.Find("Armature");
						checkPoint.LookAt(enemy.centerPoint);
						Sticky();
						myEnemy = enemy;
					}
				}
			}

			if (hit)
			{
				return;
			}

			if (collision.tag == "Block")
			{
				hit = true;
				EnemyController enemy = collision.transform.GetComponentInParent<EnemyController>();
				enemy.BlockHit();
				Shatter();
				falling = true;
			}

			else if (collision.gameObject.name == "Head")
			{
				// A head contact always stops and sticks the bolt; damage applies only when head
				// shots are possible.
				hit = true;
				EnemyController enemy = collision.gameObject.GetComponentInParent<EnemyController>();
				if (enemy.headShotPossible)
				{
					enemy.hitHeight = transform.position.y;
					enemy.enemyHealth -= damage * 13;
					enemy.HeadShot();
				}
				Shatter();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = enemy;
			}

			else if (collision.gameObject.name == "JackBoxInteract")
			{
				hit = true;
				JackBox enemy = collision.gameObject.GetComponentInParent<JackBox>();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= damage;
				Shatter();
				enemy.GotHit();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = enemy;
			}
			else if (collision.gameObject.name == "BodyTop")
			{
				hit = true;
				Ballerina enemy = collision.gameObject.GetComponentInParent<Ballerina>();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= damage * 1.5f;
				enemy.TopHit();
				Shatter();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				// myEnemy is looked up separately as the EnemyController above the part, because
				// it drives the death check in FixedUpdate.
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}

			else if (collision.gameObject.name == "GlassHead")
			{
				hit = true;
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.headHealth -= damage;
				Shatter();
				enemy.GotHit();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}

			else if (collision.gameObject.name == "Spine01")
			{
				hit = true;
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.bodyHealth -= damage;
				Shatter();
				enemy.GotHit();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}

			else if (collision.gameObject.name == "UpperArm.L")
			{
				hit = true;
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.leftArmHealth -= damage;
				Shatter();
				enemy.GotHit();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}

			else if (collision.gameObject.name == "UpperArm.R")
			{
				hit = true;
				GlassHag enemy = collision.gameObject.GetComponentInParent<GlassHag>();
				enemy.hitHeight = transform.position.y;
				enemy.rightArmHealth -= damage;
				Shatter();
				enemy.GotHit();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}

			else if (collision.gameObject.name == "BossTop")
			{
				hit = true;
				Octoqueen enemy = collision.gameObject.GetComponentInParent<Octoqueen>();
				enemy.hitHeight = transform.position.y;
				enemy.enemyHealth -= damage*1.5f;
				enemy.TopHit();
				Shatter();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponentInParent<EnemyController>();
			}
			else if (collision.gameObject.name == "Elise")
			{
				hit = true;
				// Elise is matched on the collider's own object and takes no damage, only the hit
				// reaction.
				EliseQuest enemy = collision.gameObject.GetComponent<EliseQuest>();
				enemy.hitHeight = transform.position.y;
				enemy.GotHit();
				Shatter();
				armature = enemy.anim.transform.Find("Armature");
				checkPoint.LookAt(enemy.centerPoint);
				Sticky();
				myEnemy = collision.gameObject.GetComponent<EnemyController>();
			}

			else if(collision.gameObject.tag == "Untagged" || collision.gameObject.tag == "Door")
			{
				// The player, dialogue triggers and layer 2 (Ignore Raycast) are passed through;
				// other scenery stops the bolt in place and starts the pickup timer at once.
				if (collision.gameObject.layer != 2 && collision.gameObject.tag != "Player" && collision.gameObject.name != "DialogueCollider")
				{
					hit = true;
					Shatter();
					timerActive = true;
				}
			}
		}
		else if (pickUpReady && collision.tag == "Player")
		{
			PickUp();
		}
	}

	void Shatter()
	{
		audioSource.PlayOneShot(hitSound);
		shatter.Emit(Random.Range(6, 12));
	}

	void Sticky()
	{
		// GetComponentsInChildren includes the Armature transform itself, which the name check
		// skips. The bolt is reparented each time a closer bone turns up, so it ends under the
		// nearest: bones at 0.4, 0.2 and 0.3 units leave it under the 0.2 one.
		Transform[] armature = this.armature.GetComponentsInChildren<Transform>();
		print("Armature contains: " + armature.Length + " transforms");
		float closestDist = Mathf.Infinity;
		Vector3 myPos = transform.position;
		foreach (Transform limb in armature)
		{
			float currentDist = Vector3.Distance(limb.position, myPos);
			if(currentDist < closestDist && limb.name != "Armature")
			{
				transform.SetParent(limb);
				closestDist = currentDist;
			}
		}

		
		SetPos();
	}

	void FallDown()
	{
		// Translate works in local space, so the bolt sinks at 1 and slides back along its own
		// axis at 0.6 units per second until a 0.05-unit ray downward meets a collider.
		transform.Translate(Vector3.down * 1 * Time.fixedDeltaTime);
		transform.Translate(Vector3.back * 0.6f * Time.fixedDeltaTime);
		rb.velocity = Vector3.zero;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 0.05f))
		{
			falling = false;
			timerActive = true;
		}
	}

	void PickUpTimer()
	{
		// Counts fixed-step time only while active; after more than 1.5 s it turns on the pickup
		// collider and resets.
		if (timerActive == true)
		{
			timer += Time.fixedDeltaTime;
		}

		if(timer > 1.5f)
		{
			timerActive = false;
			timer = 0;
			pickUpCol.enabled = true;
			pickUpReady = true;
			print("bolt ready for pickup");
		}
	}

	void PickUp()
	{
		// The sound plays on the UI source because this object is deactivated right after.
		GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(pickupSound);
		ProgressManager.instance.data.sigwardBolts_Total++;
		gameObject.SetActive(false);
	}

	void SetPos()
	{
		// Zeroing local x and z centres the bolt on its bone, and making the body kinematic keeps
		// physics from moving it off.
		transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
		print("Position Set");
		posSet = true;
		rb.isKinematic = true;
	}
}
