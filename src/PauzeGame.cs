/*
 * Switches gameplay between paused and running for the player, the enemies and the equipment menu.
 * pauzeOn and HardPauzeOn find every object tagged Enemy and set its pauzed flag, look up the
 * player's weapon, movement and interaction components and disable them, and lock the menu. The
 * hard form also sets animPaused, and HardPauzeOff undoes it after short delays. SoftPauzeOn and
 * SoftPauzeOff leave enemies alone and touch only the player controls and the menu, reusing the
 * player references cached by an earlier pauzeOn or HardPauzeOn.
 */
using UnityEngine;
using System.Collections;

public class PauzeGame : MonoBehaviour {

	public EnemyController[] enemyControllers;
	public GameObject player;
	public AlisaMovement playerMovement;
	public WeaponControl playerWeapon;
	public Interaction interact;
	public EquipmentMenu menu;

	private AlisaAttributes attributes;

	/// <summary>
	/// Set by pauzeOn and HardPauzeOn; while it is true, Update keeps the menu locked every frame.
	/// </summary>
	public bool pauzed;
	public bool softPauzed;

	public QuickUIController quickUi;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (pauzed) {
			menu.canOpenMenu = false;
		}
	}

	public void pauzeOn(){
		pauzed = true;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		// The enemy list is rebuilt on every call, so enemies spawned or destroyed since the last
		// call are covered.
		enemyControllers = new EnemyController[enemies.Length];
		for (int e = 0; e < enemies.Length; e++) {
			enemyControllers [e] = enemies [e].GetComponent<EnemyController> ();
			enemyControllers [e].pauzed = true;
		}
		player = GameObject.FindWithTag ("Player");
		playerWeapon = player.GetComponent<WeaponControl> ();
		playerMovement = player.GetComponent<AlisaMovement> ();
		interact = GameObject.FindWithTag ("RayCastPoint").GetComponent<Interaction> ();

		if (menu == null) {
			menu = GameObject.FindWithTag ("PlayerUI").GetComponent<EquipmentMenu> ();
		}
		if (menu != null) {
			menu.canOpenMenu = false;
		}
		if (player != null) {
			playerWeapon.disabled = true;
			playerMovement.disabled = true;
			interact.disabled = true;
		}

		if (player != null && quickUi == null) {
			quickUi = GameObject.Find ("/PlayerUIHolder/PlayerUI/QuickUI/UI_Base").GetComponent<QuickUIController> ();
		}
		if (quickUi != null) {
			// Each pause sets returningPos on the quick UI, which is looked up once by its scene
			// path and then kept.
			quickUi.returningPos = true;
		}
	}

	public void pauzeOff(){
		pauzed = false;
		print ("pause off");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		enemyControllers = new EnemyController[enemies.Length];
		for (int e = 0; e < enemies.Length; e++) {
			enemyControllers [e] = enemies [e].GetComponent<EnemyController> ();
			enemyControllers [e].pauzed = false;
		}

		if (menu != null) {
			menu.canOpenMenu = true;
		}
		if (player != null) {
			playerWeapon.disabled = false;
			playerMovement.disabled = false;
			interact.disabled = false;
		}
	}

	public void HardPauzeOn(){
		pauzed = true;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		enemyControllers = new EnemyController[enemies.Length];
		for (int e = 0; e < enemies.Length; e++) {
			enemyControllers [e] = enemies [e].GetComponent<EnemyController> ();
			enemyControllers [e].pauzed = true;
		}
		player = GameObject.FindWithTag ("Player");
		playerWeapon = player.GetComponent<WeaponControl> ();
		playerMovement = player.GetComponent<AlisaMovement> ();
		interact = GameObject.FindWithTag ("RayCastPoint").GetComponent<Interaction> ();

		if (menu == null) {
			menu = GameObject.FindWithTag ("PlayerUI").GetComponent<EquipmentMenu> ();
		}
		
		if (menu != null) {
			menu.canOpenMenu = false;
		}
		if (player != null) {
			playerWeapon.disabled = true;
			playerMovement.disabled = true;
			interact.disabled = true;
			attributes = player.GetComponent<AlisaAttributes> ();
			attributes.animPaused = true;
		}

		if (player != null && quickUi == null) {
			quickUi = GameObject.Find ("/PlayerUIHolder/PlayerUI/QuickUI/UI_Base").GetComponent<QuickUIController> ();
		}
		if (quickUi != null) {
			quickUi.returningPos = true;
		}
	}

	public void HardPauzeOff(){
		pauzed = false;
		print ("hardpause off");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		enemyControllers = new EnemyController[enemies.Length];
		for (int e = 0; e < enemies.Length; e++) {
			enemyControllers [e] = enemies [e].GetComponent<EnemyController> ();
			enemyControllers [e].pauzed = false;
		}

		if (menu != null) {
			// After a hard unpause the menu unlocks 0.2 s later and the player controls 0.1 s
			// later, through the two coroutines below.
			StartCoroutine (MenuLockTimer ());
		}
		if (player != null) {
			// Sets the player's animator speed back to 1 at once, while the controls and
			// animPaused wait for the coroutine.
			player.GetComponentInChildren<Animator> ().speed = 1f;
			StartCoroutine (PauzeOffCharacterRecoveryBreak ());
		}		
	}

	IEnumerator MenuLockTimer (){
		yield return new WaitForSeconds (0.2f);
		menu.canOpenMenu = true;
	}

	IEnumerator PauzeOffCharacterRecoveryBreak(){
		yield return new WaitForSeconds (0.1f);
		playerWeapon.disabled = false;
		playerMovement.disabled = false;
		interact.disabled = false;
		// attributes is assigned only in HardPauzeOn, so this coroutine relies on a hard pause
		// having run first.
		attributes.animPaused = false;
	}


	public void SoftPauzeOn(){
		softPauzed = true;
		interact = GameObject.FindWithTag ("RayCastPoint").GetComponent<Interaction> ();

		if (menu == null) {
			menu = GameObject.FindWithTag ("PlayerUI").GetComponent<EquipmentMenu> ();
		}
		if (menu != null) {
			menu.canOpenMenu = false;
		}
		// player is set only by pauzeOn or HardPauzeOn; before either runs, a soft pause leaves
		// the player controls untouched.
		if (player != null) {
			playerWeapon.disabled = true;
			playerMovement.disabled = true;
			interact.disabled = true;
		}
		
		if (player != null && quickUi == null) {
			quickUi = GameObject.Find ("/PlayerUIHolder/PlayerUI/QuickUI/UI_Base").GetComponent<QuickUIController> ();
		}
		if (quickUi != null) {
			quickUi.returningPos = true;
		}
	}

	/// <summary>
	/// Like SoftPauzeOn, this leaves enemies untouched, and it clears only the soft flag, not
	/// pauzed.
	/// </summary>
	public void SoftPauzeOff(){
		softPauzed = false;
		if (menu != null) {
			menu.canOpenMenu = true;
		}
		if (player != null) {
			playerWeapon.disabled = false;
			playerMovement.disabled = false;
			interact.disabled = false;
		}
	}


}
