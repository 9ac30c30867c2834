/*
 * Watches the player's animator for the "Impact" state and turns an Action press there into a
 * brief counter. It also sets "BlockImpact" when an enemy weapon collider named RightWeapon,
 * LeftWeapon or MainWeapon enters.
 */
using UnityEngine;
using System.Collections;

public class ShieldCollider : MonoBehaviour {

	Animator anim;
	Settings settings;
	bool canCounter;

	void Awake(){
		anim = GameObject.FindWithTag ("Player").GetComponentInChildren<Animator> ();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
	}

	void Update() {

		if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Impact") && !anim.IsInTransition(0)) {
			canCounter = true;
		
			if (Input.GetKeyDown (settings.keys ["Action"])) {
				canCounter = false;
				anim.SetBool ("shooting", true);
				StartCoroutine (ShortTimer ());
			}

		
		} else {
			canCounter = false;
		}

	}

	void OnTriggerEnter(Collider collision) {
		if (collision.gameObject.name == "RightWeapon" || collision.gameObject.name == "LeftWeapon" || collision.gameObject.name == "MainWeapon") {
			anim.SetTrigger("BlockImpact");
		}	

	}

	/// <summary>
	/// Clears "shooting" and "BlockImpact" 0.1 seconds after a counter starts, which gives the
	/// animator that window to pick up the counter.
	/// </summary>
	IEnumerator ShortTimer() {
		yield return new WaitForSeconds (0.1f);
		anim.SetBool ("shooting", false);
		anim.ResetTrigger ("BlockImpact");
	}
		


}
