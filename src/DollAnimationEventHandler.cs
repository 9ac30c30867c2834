/*
 * Relays the Animator's events on the doll model to the LadyDollBehaviour on a parent object.
 * These events clear the attack flags and pick a new attack, switch the weapon hit objects on and
 * off, play a fall sound and start or stop a death slide. Start tints each entry of material with
 * the scene's ambient colour, or with the renderer's current "_Tint" when that colour is
 * (0,0,0,0). While a slide flag is set, FixedUpdate moves the parent along its forward axis and
 * stops it when a short raycast meets something. Dead runs a timed swap through material[0] to
 * material[7], so the array needs at least eight entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DollAnimationEventHandler : MonoBehaviour {

	LadyDollBehaviour controller;
	Animator anim;
	SkinnedMeshRenderer graphics;
	public Material[] material;

	public GameObject leftWeapon;
	public GameObject rightWeapon;

	public bool startInCutscene01;

	EnemyLootingSounds backgroundSounds;

	bool backwardsSlide;
	bool forwardSlide;
	RaycastHit hit;
	public GameObject raypoint;

	AudioSource audioSource;
	public AudioClip fallDown;

	// Use this for initialization
	void Start () {
		graphics = GetComponentInChildren<SkinnedMeshRenderer> ();
		anim = GetComponent<Animator> ();
		controller = GetComponentInParent<LadyDollBehaviour> ();

		// Puts the animator and the controller into the cutscene; the controller's FixedUpdate
		// returns early while startInCutscene is true, so the doll does no AI until something
		// clears it.
		if (startInCutscene01) {
			anim.SetBool ("Cutscene01", true);
			controller.startInCutscene = true;
			backgroundSounds = gameObject.GetComponent<EnemyLootingSounds> ();
			backgroundSounds.StartSound ();
		}

		audioSource = gameObject.GetComponent<AudioSource> ();

		var ambientLight = GameObject.Find ("SceneContent").GetComponent<AmbientLight> ();
		Color systemColor = ambientLight.materialColor;
		Color blackColor = new Color (0f, 0f, 0f, 0f);
		Color getSystemColor = graphics.material.GetColor ("_Tint");
		foreach (var mat in material) {
			// Only an ambient colour equal to fully transparent black falls back to the tint the
			// renderer's material already has.
			if (systemColor != blackColor) {
				mat.SetColor ("_Tint", systemColor);
			} else {
				mat.SetColor ("_Tint", getSystemColor);
			}
		}
	}

	void FixedUpdate () {
		if (backwardsSlide) {
			// The parent moves 1.5 units per second backward. A 0.2-unit ray from raypoint along
			// the back direction ends the slide on any hit, except a collider named
			// "ToothWheelItem".
			controller.transform.Translate (Vector3.forward * -1.5f * Time.deltaTime);
			if (Physics.Raycast(raypoint.transform.position, -transform.forward, out hit, 0.2f)) {
				if (hit.collider != null && hit.collider.name != "ToothWheelItem") {
					StopDeathSlide ();
					print ("stopped");
				}
			}
		}
		if (forwardSlide) {
			controller.transform.Translate (Vector3.forward * 1.5f * Time.deltaTime);
			if (Physics.Raycast(raypoint.transform.position, transform.forward, out hit, 0.2f)) {
				if (hit.collider != null && hit.collider.name != "ToothWheelItem") {
					StopDeathSlide ();
					print ("stopped");
				}
			}
		}
	}

	//Events

	public void AttackHit() {
		// Clearing all three bools lets the animator leave whichever attack is playing.
		// ShortThinkStart then holds CR_Running for 0.05–0.5 s before the controller may move or
		// attack again.
		anim.SetBool ("Attack01", false);
		anim.SetBool ("Attack02", false);
		anim.SetBool ("Attack03", false);
		controller.ShortThinkStart ();
		controller.RandomizeAttack ();
	}

	public void ChangeAttackType() {
		controller.RandomizeAttack ();
		// Cancels any pending attack delay or stagger on the controller and clears CR_Running;
		// ShortThink then sets it again for a short pause.
		controller.StopAllCoroutines ();
		controller.StopAllCoroutines ();
		controller.StopAllCoroutines ();
		controller.StopAllCoroutines ();
		controller.CR_Running = false;
		controller.ShortThinkStart ();
	}

	public void Dead () {
		StartCoroutine (DieMaterialChange ());
	}

	public void StartLeftAttack() {
		// While the base layer plays a state tagged "Reflect", no weapon is armed; EndAttack turns
		// both off regardless of state.
		if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Reflect")) {
			leftWeapon.SetActive (true);
		}
	}

	public void StartRightAttack() {
		if (!anim.GetCurrentAnimatorStateInfo (0).IsTag ("Reflect")) {
			rightWeapon.SetActive (true);
		}
	}

	public void EndAttack() {
		rightWeapon.SetActive (false);
		leftWeapon.SetActive (false);
	}

	public void FallDownSound() {
		audioSource.pitch = 1;
		audioSource.PlayOneShot (fallDown, 1);
	}

	public void ForwardDeathSlide() {
		forwardSlide = true;
	}

	public void BackwardsDeathSlide() {
		backwardsSlide = true;
	}

	public void StopDeathSlide() {
		forwardSlide = false;
		backwardsSlide = false;
		controller.transform.Translate (Vector3.forward * 0 * Time.deltaTime);
	}

	// References

	IEnumerator DieMaterialChange() {
		// The delays grow from 0.18 s to 1 s, so the last material is in place 4.75 s after Dead
		// is called.
		yield return new WaitForSeconds (0.18f);
		graphics.material = material [0];
		yield return new WaitForSeconds (0.35f);
		graphics.material = material [1];
		yield return new WaitForSeconds (0.42f);
		graphics.material = material [2];
		yield return new WaitForSeconds (0.52f);
		graphics.material = material [3];
		yield return new WaitForSeconds (0.64f);
		graphics.material = material [4];
		yield return new WaitForSeconds (0.76f);
		graphics.material = material [5];
		yield return new WaitForSeconds (0.88f);
		graphics.material = material [6];
		yield return new WaitForSeconds (1f);
		graphics.material = material [7];

	}
}
