/*
 * Drives the player's sword every frame. It forces the sword equip flag on the player's Animator,
 * starts a random attack or a block from key input while aiming, and switches the damage and block
 * colliders on or off from the animator's current state tag. The damage dealt is kept in
 * currentStrength. It is set when an attack starts, raised for a held charge, or fixed at 30 for a
 * counter. OnTriggerEnter then subtracts it from whichever enemy component owns the touched
 * collider. canAttack and canBlock are shared by Attack, Block and Counter, so an attack and a
 * block do not start together.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaberWeaponBehaviour : MonoBehaviour {

	Animator anim;
	Settings settings;
	WeaponControl weaponControl;
	public GameObject holsteredWeapon;

	/// <summary>
	/// Trigger collider on this object that deals damage; it is enabled only while the animator is
	/// in an "Attack"-tagged state.
	/// </summary>
	BoxCollider damageCollider;

	public bool canAttack = true;

	/// <summary>
	/// attackType is the index 0–2 sent to "MeleeAttack"; previousAttack holds the last index so
	/// the next swing differs.
	/// </summary>
	int attackType;
	int previousAttack;

	float currentStrength;
	float weaponStrength = 15.0f;
	/// <summary>
	/// Bonus damage: 5 with super strength, otherwise 0.
	/// </summary>
	float addon;

	public bool canBlock = true;
	public BoxCollider blockCollider;

	ParticleSystem sparks;

	AudioSource audioSource;
	public AudioClip swingSound;
	public AudioClip swordHitSound;
	public AudioClip blockImpactSound;

	void Start(){

		anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		damageCollider = this.GetComponent<BoxCollider>();

		sparks = GetComponentInChildren<ParticleSystem>();
		audioSource = GetComponent<AudioSource>();

	}

	void Update(){
		
		WhatWeapon();
		Attack();
		Block();
		Counter();
		// Computed after Attack and Counter have run, so an attack started this frame uses last
		// frame's addon.
		if (ProgressManager.instance.data.superStrength) {
			addon = 5.0f;
		} else {
			addon = 0;
		}

	}

	/// <summary>
	/// When the sword flag is off, hides the holstered model, sets the sword flag and clears the
	/// other two equip flags; after the first frame this does nothing.
	/// </summary>
	void WhatWeapon() {
		if (!anim.GetBool ("equipSword")) {
			holsteredWeapon.SetActive (false);
			anim.SetBool ("equipSword", true);
			anim.SetBool ("equipPPK", false);
			anim.SetBool ("equipM1", false);
		}
	}

	void Attack(){

		if (canAttack) {
			if (weaponControl.isAiming) {
				if (Input.GetKeyDown (settings.keys ["Action"])) {
					
					// A new swing starts only when the animator is neither attacking nor blocking,
					// so a press during a swing is ignored.
					if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack")) {
						if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Block")) {
							previousAttack = attackType;

							// Rerolls until the index changes. Random.Range with ints excludes the
							// upper bound, so values are 0–2; for example, after 1 the result is 0
							// or 2.
							while (previousAttack == attackType) {
								attackType = Random.Range (0, 3);
							}
								
							anim.SetInteger ("MeleeAttack", attackType);
							anim.SetBool ("shooting", true);
							// Base strength 15, or 20 with super strength.
							currentStrength = weaponStrength + addon;
							canBlock = false;
							// Counts one use of the sword in slot 6 of weaponOfChoice.
							ProgressManager.instance.data.weaponOfChoice [6]++;

						}
					}
				}
				if (Input.GetKeyUp (settings.keys ["Action"])) {
					
					anim.SetBool ("shooting", false);
					canBlock = true;
				}
			} else if (anim.GetBool ("shooting")) {
				anim.SetBool ("shooting", false);
			}
				
		}

		// Runs even when canAttack is false, so releasing Action always clears "shooting" and
		// re-allows blocking.
		if (Input.GetKeyUp (settings.keys ["Action"])) {
			anim.SetBool ("shooting", false);
			canBlock = true;
		}

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack")) {
			damageCollider.enabled = true;
		} else {
			damageCollider.enabled = false;
		}

		// Once the current state has played past one full cycle and Action is still held in a
		// "Charge" state, strength rises to 20, or 25 with super strength.
		if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 1.0f && !anim.IsInTransition (0)) {
			
			if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Charge") && Input.GetKey (settings.keys ["Action"])) {
				currentStrength = weaponStrength + 5 + addon;
			}
		}

		if (Input.GetKeyUp (settings.keys ["Aim"])) {
			anim.SetBool ("shooting", false);
			print (currentStrength);
			canBlock = true;
		}
		// Attacks are re-enabled only after the animator settles back into an "Aim" state.
		if (weaponControl.isAiming) {
			if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Aim") && !anim.IsInTransition (0)) {
				canAttack = true;
			}
		}
		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack")) {
			// The swing sound plays only in the first 10% of the attack clip and only if nothing
			// is already playing, so it sounds about once per swing.
			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime < 0.1f && !audioSource.isPlaying) {
				PlaySwingSound ();
			}
		}
	}

	/// <summary>
	/// Reload or Sprint starts a block while aiming. This sets the "Blocking" trigger, enables the
	/// block collider and disables attacks until the block clip is nearly done.
	/// </summary>
	void Block() {
		
		if (canBlock && weaponControl.isAiming) {

			if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack")) {
				if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Block")) {
					if (Input.GetKeyDown (settings.keys ["Reload"]) || Input.GetKeyDown(settings.keys ["Sprint"])) {
						anim.SetTrigger ("Blocking");
						canAttack = false;
						blockCollider.enabled = true;
					}
				}
			}	
		}
			

		// Being hit or sliding drops the block collider at once.
		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Hit") || anim.GetCurrentAnimatorStateInfo (0).IsTag ("Slide")) {
			blockCollider.enabled = false;
		}

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Block")) {

			// At 95% through the block clip, the block ends and attacks are allowed again.
			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.95f && !anim.IsInTransition (0)) {
				anim.ResetTrigger ("Blocking");
				blockCollider.enabled = false;
				canAttack = true;
			}
		}


		// Hit, attack and impact states cancel any pending block trigger and the block collider.
		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Hit") || anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack")
		   || anim.GetCurrentAnimatorStateInfo (0).IsTag ("Impact") || anim.GetCurrentAnimatorStateInfo (0).IsTag ("HeavyImpact") ){
			
			anim.ResetTrigger ("Blocking");
			blockCollider.enabled = false;
		}
			

	}


	/// <summary>
	/// Applies currentStrength to whatever the sword touches, matched by tag or by child object
	/// name. In every branch the target is damaged only when its meleeHitActive flag is clear, and
	/// the flag is then set, so a repeated contact does not damage again while it stays set. With
	/// slot03Dress equal to 9, each hit heals the player by 4, capped at 100.
	/// </summary>
	void OnTriggerEnter(Collider collision) {

		// Only trigger box colliders count, which filters out the enemy's physical colliders.
		if (collision is BoxCollider && collision.GetComponent<BoxCollider> ().isTrigger) {

			if (collision.gameObject.tag == "Enemy" || collision.gameObject.name == "Root") {
				var enemyController = collision.transform.GetComponent<EnemyController> ();

				// Falls back to a parent lookup when the touched collider sits on a child of the
				// enemy.
				if (enemyController == null) {	
					enemyController = collision.transform.GetComponentInParent<EnemyController> ();
				}

				if (enemyController != null && !enemyController.meleeHitActive && !anim.IsInTransition (0)) {
					enemyController.hitHeight = transform.position.y;
					enemyController.GotMeleeHit ();
					enemyController.meleeHitActive = true;
					enemyController.enemyHealth -= currentStrength;
					PlayHitSound ();
					if (ProgressManager.instance.data.slot03Dress == 9) {
						ProgressManager.instance.data.PlayerHealth += 4.0f;
						if (ProgressManager.instance.data.PlayerHealth > 100) {
							ProgressManager.instance.data.PlayerHealth = 100;
						}
					}
				}
					
				if (collision.tag == "Block") {
					enemyController.BlockHit ();
				}
			}
		}

		if (collision.gameObject.name == "Head") {
			var enemy = collision.gameObject.GetComponentInParent<EnemyController> ();

			if (!enemy.meleeHitActive && enemy.headShotPossible) {
				enemy.hitHeight = transform.position.y;
				// Head hits multiply damage by 13; for example, 15 becomes 195.
				enemy.enemyHealth -= currentStrength * 13;
				enemy.HeadShot ();
				enemy.meleeHitActive = true;
				PlayHitSound ();
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}
			

		if (collision.gameObject.name == "JackBoxInteract") {
			var jack = collision.gameObject.GetComponentInParent<JackBox> ();

			if (!jack.meleeHitActive) {
				jack.hitHeight = transform.position.y;
				jack.enemyHealth -= currentStrength;
				PlayHitSound ();
				jack.GotMeleeHit ();
				jack.meleeHitActive = true;
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}

		}

		if (collision.gameObject.name == "BodyTop") {
			var ball = collision.gameObject.GetComponentInParent<Ballerina> ();

			if (!ball.meleeHitActive) {
				ball.hitHeight = transform.position.y;
				// Upper-body hits deal 1.5 times damage; for example, 15 becomes 22.5.
				ball.enemyHealth -= currentStrength * 1.5f;
				ball.TopHit ();
				PlayHitSound ();
				ball.meleeHitActive = true;
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}

		if (collision.gameObject.name == "GlassHead") {
			var glass = collision.gameObject.GetComponentInParent<GlassHag> ();

			if (!glass.meleeHitActive) {
				glass.hitHeight = transform.position.y;
				// GlassHag keeps separate health for head, body and each upper arm, and each child
				// name reduces its own pool.
				glass.headHealth -= currentStrength;
				PlayHitSound ();
				glass.meleeHitActive = true;
				glass.GotHit ();
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}

		if (collision.gameObject.name == "Spine01") {
			var glass = collision.gameObject.GetComponentInParent<GlassHag> ();

			if (!glass.meleeHitActive) {
				glass.hitHeight = transform.position.y;
				glass.bodyHealth -= currentStrength;
				PlayHitSound ();
				glass.meleeHitActive = true;
				glass.GotHit ();
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}

		if (collision.gameObject.name == "UpperArm.L") {
			var glass = collision.gameObject.GetComponentInParent<GlassHag> ();

			if (!glass.meleeHitActive) {
				glass.hitHeight = transform.position.y;
				glass.leftArmHealth -= currentStrength;
				PlayHitSound ();
				glass.meleeHitActive = true;
				glass.GotHit ();
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}

		if (collision.gameObject.name == "UpperArm.R") {
			var glass = collision.gameObject.GetComponentInParent<GlassHag> ();

			if (!glass.meleeHitActive) {
				glass.hitHeight = transform.position.y;
				glass.rightArmHealth -= currentStrength;
				PlayHitSound ();
				glass.meleeHitActive = true;
				glass.GotHit ();
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}

		if (collision.gameObject.name == "BossTop") {
			var octo = collision.gameObject.GetComponentInParent<Octoqueen> ();

			if (!octo.meleeHitActive) {
				octo.hitHeight = transform.position.y;
				octo.enemyHealth -= currentStrength * 1.5f;
				octo.TopHit ();
				PlayHitSound ();
				octo.meleeHitActive = true;
				if (ProgressManager.instance.data.slot03Dress == 9) {
					ProgressManager.instance.data.PlayerHealth += 4.0f;
					if (ProgressManager.instance.data.PlayerHealth > 100) {
						ProgressManager.instance.data.PlayerHealth = 100;
					}
				}
			}
		}
}

	/// <summary>
	/// Pressing Action in an "Impact" state starts a counter with a fixed strength of 30, which
	/// ignores the super strength bonus.
	/// </summary>
	void Counter() {

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Impact") && !anim.IsInTransition (0) && Input.GetKeyDown (settings.keys ["Action"])) {
			anim.ResetTrigger ("BlockImpact");
			anim.SetBool ("shooting", true);
			currentStrength = 30;
		}
			
		// Near the end of any attack clip, clears "shooting" and the pending impact trigger and
		// allows attacks again.
		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack") && !anim.IsInTransition (0)) {
			if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.95f) {
				anim.SetBool ("shooting", false);
				canAttack = true;
				anim.ResetTrigger("BlockImpact");
			}
		}
	}

	/// <summary>
	/// Called from outside this class when a block lands. It randomizes pitch between 0.85 and 1.2
	/// and emits 3–5 sparks, since the int upper bound is excluded.
	/// </summary>
	public void PlayBlockSound(){
		audioSource.pitch = Random.Range (0.85f, 1.2f);
		audioSource.PlayOneShot (blockImpactSound, 1);
		sparks.Emit (Random.Range (3, 6));
	}

	/// <summary>
	/// A random pitch gives repeated hits some variety.
	/// </summary>
	void PlayHitSound(){
		audioSource.pitch = Random.Range (0.85f, 1.2f);
		audioSource.PlayOneShot (swordHitSound, 1);
	}


	void PlaySwingSound() {
		audioSource.pitch = Random.Range (0.85f, 1.2f);
		audioSource.PlayOneShot (swingSound, 1);
	}

}
