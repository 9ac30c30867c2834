/*
 * A spike that rises out of the floor, stays for a while, then sinks. Either activation method
 * arms the damage collider as heavy, rerolls the spike's yaw and size, emits sparks, plays a sound
 * and sets rise. Update moves the spike through these phases: rise at 18 units/s to y -4.184,
 * state 1 for 3 s, then drop at 2 units/s back to -6.3, which resets state to 0 and disarms the
 * collider. Pause freezes movement and timers, but the collider is still switched off whenever the
 * player's animator is in a "Slide" state.
 */
using UnityEngine;

public class MagicSpikes : MonoBehaviour {
	public bool rise;
	PauzeGame pauze;
	public GameObject graphics;
	public int state;
	public float expireTimer;
	public bool drop;

	public GameObject damageCollider;
	EnemyWeaponCollider weaponCollider;

	public GameObject nextMagicSpike;

	public KnightFlora flora;
	public int number;

	public bool magic01Active;
	bool magic01State02;
	float magic01Wait;
	Vector3 nextPos;

	Animator playerAnim;

	public ParticleSystem spark01;
	public ParticleSystem spark02;

	float randomSize;
	AudioSource audioSource;
	public AudioClip spikeSound;

	// Use this for initialization
	void Start () {
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		weaponCollider = damageCollider.GetComponent<EnemyWeaponCollider> ();
		graphics.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		playerAnim = GameObject.FindWithTag ("Player").GetComponentInChildren<Animator> ();
		randomSize = Random.Range (0.85f, 1.15f);
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!pauze.pauzed) {
			if (rise) {
				if (magic01Active) {
					// The spike faces the attack target in yaw only, once on the first rise frame.
					// Neither activation method sets magic01Active, so the facing and the chained
					// spike happen only when it was set beforehand.
					transform.LookAt (flora.attackTarget);
					transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
					magic01Active = false;
					if (number != 7) {
						magic01State02 = true;
					}
				}
				transform.position = new Vector3 (transform.position.x, transform.position.y + 18f * Time.deltaTime, transform.position.z);
				// Any overshoot is clamped to the top height. At the top the weapon stops counting
				// as heavy; from -6.3 the rise takes about 2.116 / 18 ≈ 0.12 s.
				if (transform.position.y > -4.184f) {
					state = 1;
					rise = false;
					transform.position = new Vector3 (transform.position.x, -4.184f, transform.position.z);
					weaponCollider.heavyWeapon = false;
				}
			}
			if (magic01State02) {
				magic01Wait += 1f * Time.deltaTime;
				if (magic01Wait > 0.5f) {
					magic01Wait = 0;
					magic01State02 = false;
					// Half a second after rising, the spike places the next spike 1.3 units ahead
					// along its own facing, at floor depth -6.3, and activates it. A spike
					// numbered 7 never starts this step, which ends the chain.
					Ray ray = new Ray (transform.position, transform.forward);
					nextPos = ray.GetPoint (1.3f);
					nextPos.y = -6.3f;
					nextMagicSpike.transform.position = nextPos;
					nextMagicSpike.GetComponent<MagicSpikes> ().ActivateMagic01 ();
				}
			}
			if (state == 1) {
				expireTimer += 1f * Time.deltaTime;
				if (expireTimer > 3) {
					state = 2;
					expireTimer = 0;
				}
			}
			if (state == 2 && !drop) {
				drop = true;
			}
			// Sinking 2.116 units at 2 units/s takes about 1.06 s, and the collider stays armed
			// until the spike reaches the bottom.
			if (drop) {
				transform.position = new Vector3 (transform.position.x, transform.position.y - 2f * Time.deltaTime, transform.position.z);
				if (transform.position.y < -6.3f) {
					drop = false;
					transform.position = new Vector3 (transform.position.x, -6.3f, transform.position.z);
					state = 0;
					damageCollider.SetActive (false);
					magic01Active = false;
				}
			}
		}

		if (playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Slide") && damageCollider.activeSelf) {
			damageCollider.SetActive (false);
		}
	}

	public void ActivateMagic01() {
		randomSize = Random.Range (0.85f, 1.15f);
		rise = true;
		damageCollider.SetActive (true);
		weaponCollider.heavyWeapon = true;
		graphics.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		graphics.transform.localScale = new Vector3 (randomSize, randomSize, randomSize);
		spark01.Emit (10);
		spark02.Emit (10);
		audioSource.pitch = Random.Range (0.9f, 1.1f);
		audioSource.PlayOneShot (spikeSound);
	}

	public void ActivateMagic02() {
		randomSize = Random.Range (0.85f, 1.15f);
		// The spike jumps to the circle point at its own number, so number must be a valid index
		// into flora.circlePos.
		transform.position = flora.circlePos [number].position;
		rise = true;
		damageCollider.SetActive (true);
		weaponCollider.heavyWeapon = true;
		graphics.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		graphics.transform.localScale = new Vector3 (randomSize, randomSize, randomSize);
		spark01.Emit (6);
		spark02.Emit (4);
		audioSource.pitch = Random.Range (0.9f, 1.1f);
		audioSource.PlayOneShot (spikeSound);
	}
}
