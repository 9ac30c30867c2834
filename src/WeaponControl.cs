/*
 * Drives the player's two-slot weapon loadout. It reads the weapon ids for slot 1 and slot 2 from
 * ProgressManager.instance.data and, for the slot in hand, sets the animator controller and equip
 * flags. It also keeps holstered copies of the other weapon, extra props and the collider radius
 * in step with that choice. Update handles the switch key, props and timers, while FixedUpdate
 * handles aiming, vertical aim, reload pinning, auto-aim and heavy-block sliding. A switch flips
 * weaponSwitched at once, but the new slot object only appears in a later FixedUpdate, once the
 * animator reaches a Swap-tagged state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class WeaponControl : MonoBehaviour {
	// BOOLS:
	public bool weaponSwitched, isAiming, isReloading, weaponCanSwitch, canAim = true;
	/// <summary>
	/// The two slot objects. ChangeWeapon hides both, and WeaponSwitch later shows only the one
	/// that matches weaponSwitched.
	/// </summary>
	public GameObject weaponSlot1, weaponSlot2;
	GameObject player;
	/// <summary>
	/// Public, but Awake overwrites it with the Animator found at AlisaController/Alisa, so a value
	/// set in the Inspector does not last.
	/// </summary>
	public Animator playerAnim;
	GameObject rayPoint;
	AlisaMovement movement;
	AlisaAttributes attributes;
	Rigidbody alisaBody;
	
	/// <summary>
	/// Pitch of the aim, fed to the animator's VerticalAim float. VerticalAim clamps it to -1..1
	/// while aiming and returns it to 0 afterwards.
	/// </summary>
	public float verticalAngle;
	/// <summary>
	/// Degrees per frame at 60 fps, used by AlisaRotate. It is multiplied by deltaTime*60, so the
	/// turn rate stays at 180 degrees per second at any frame rate.
	/// </summary>
	float rotateSpeed = 3;
	Settings settings;
	EquipmentMenu equipment;
	Interaction interact;
	EquipmentMenuButtons equipmentMenu;
	/// <summary>
	/// Cleared when a switch starts and set again by SwapWait 1.3 seconds later. During that window
	/// the switch key is ignored, even if the animator has already left its swap states.
	/// </summary>
	bool swapReady = true;
	
	/// <summary>
	/// When true, it blocks switching in Update and forces isAiming off in FixedUpdate.
	/// </summary>
	public bool disabled;
	
	/// <summary>
	/// Body-mounted copies. Holsters shows the copy of the weapon in the slot not in hand and hides
	/// the rest, while saberHolster, holsteredQuiver and holsteredTrap follow either slot.
	/// </summary>
	public GameObject saberHolster, holsteredSaber, holsteredPPK, holsteredM1, holsteredBlunderbuss, holsteredRevolver, holsteredShotgun, holsteredCrossbow, holsteredQuiver, holsteredRifle, holsteredSwordShield, holsteredHammer, holsteredTrap, holsteredJavelin, holsteredDualPistols;
	/// <summary>
	/// Renderer of the javelin holster. Update toggles the renderer from javelin_Holding instead of
	/// deactivating the object, so Holsters keeps control of whether the object itself is active.
	/// </summary>
	MeshRenderer javelinHolsterGraphics;
	/// <summary>
	/// True from the moment a switch starts until SwapWait finishes.
	/// </summary>
	public bool swapping;

	public GameObject noWeapon01, noWeapon02;
	/// <summary>
	/// Records which slot HideWeaponSlots hid (1 or 2) so ShowWeaponSlots can bring that one back;
	/// it is 0 once restored.
	/// </summary>
	int activeSlot;
	
	//normal animator as base:
	public RuntimeAnimatorController normalAnimator;
	
	//holster triple:
	public RuntimeAnimatorController alternativeAnimator01;
	
	//holster none:
	public RuntimeAnimatorController alternativeAnimator02;
	
	//holster single:
	public RuntimeAnimatorController alternativeAnimator03;
	
	//holster double:
	public RuntimeAnimatorController alternativeAnimator04;
	
	//REVOLVER:
	public RevolverWeapon revolver01;
	/// <summary>
	/// Each weapon type has one component per slot. The 01 field acts when slot 1 is in hand and
	/// the 02 field when slot 2 is. The dispatch methods below choose between them either by
	/// weaponSwitched or by which slot holds the weapon's id.
	/// </summary>
	public RevolverWeapon revolver02;
	
	//BLUNDER:
	public BlunderbussWeapon blunderbuss01;
	public BlunderbussWeapon blunderbuss02;
	
	//SHOTGUN
	public ShotgunWeapon shotgun01;
	public ShotgunWeapon shotgun02;
	
	//CROSSBOW
	public CrossbowWeapon crossbow01;
	public CrossbowWeapon crossbow02;
	
	//SABER
	public SaberWeaponBehaviour saber01;
	public SaberWeaponBehaviour saber02;
	
	//RIFLE
	public RifleWeapon rifle01;
	public RifleWeapon rifle02;
	
	//SWORD AND SHIELD:
	public SwordAndShieldWeapon swordShield01;
	public SwordAndShieldWeapon swordShield02;
	
	//HAMMER
	public HammerWeapon hammer01;
	public HammerWeapon hammer02;
	
	//JAVELIN
	public JavelinWeapon javelin01;
	public JavelinWeapon javelin02;
	
	//DUAL PISTOLS:
	public GameObject[] dualPistols;
	
	//SHIELD AND HAMMER STUFF:
	public GameObject shield, hammer, boltHolstered;
	/// <summary>
	/// Player capsule. MeleePlayerCol shrinks its radius from 0.75 to 0.4 while aiming with a melee
	/// weapon.
	/// </summary>
	CapsuleCollider capcol;
	
	//AUTOAIM:
	public bool autoAim, aimTowards;
	/// <summary>
	/// Point the player turns toward during auto-aim; the zero vector stands for no target.
	/// </summary>
	Vector3 aimTarget;
	/// <summary>
	/// Makes the target search run once per aim press. It is reset whenever aiming stops.
	/// </summary>
	bool targetsChecked;
	/// <summary>
	/// Set when auto-aim finishes turning; Update clears it after 0.4 seconds.
	/// </summary>
	public bool autoAimLock;
	/// <summary>
	/// Seconds elapsed since autoAimLock was set.
	/// </summary>
	float lockTimer;
	
	//STRAIGHTJACKET:
	public StraightJacketWeapons whipsScript;
	
	/// <summary>
	/// VerticalAim pitches this to -60 times verticalAngle degrees about its local x axis.
	/// </summary>
	public Transform dualPistolsAimTarget;
	
	// Avoid weird sliding.
	bool heavyImpactSlide;
    /// <summary>
    /// Scene in which the javelin count was last refilled, or which SetScene recorded. SceneChecks
    /// compares the active scene with it.
    /// </summary>
    private UnityEngine.SceneManagement.Scene lastScene;

    /// <summary>
    /// Pause component. Its pauzed flag and pauzeOff are used when leaving heavy-impact states.
    /// </summary>
    PauzeGame pauze;

	/// <summary>
	/// Caches references by tag, path and component. rayPoint must be found before interact is read
	/// from it. holsteredJavelin must already be assigned, because its MeshRenderer is fetched
	/// here. A tagged object that is not found yields null, and the GetComponent call after it then
	/// throws.
	/// </summary>
	void Awake () {
		player = GameObject.FindWithTag ("Player");
		playerAnim = GameObject.Find ("AlisaController/Alisa").GetComponent <Animator>();
	
		rayPoint = GameObject.FindWithTag ("RayCastPoint");
		alisaBody = GetComponent <Rigidbody>();
		movement = player.GetComponent <AlisaMovement>();
		
		// settings supplies the key bindings read through settings.keys and the axis choices used
		// by the rotate and aim code.
		settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
		equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
		interact = rayPoint.GetComponent <Interaction>();
		equipmentMenu = GameObject.FindWithTag("PlayerUI").GetComponent <EquipmentMenuButtons>();
		capcol = GetComponent<CapsuleCollider>();
		attributes = GetComponent <AlisaAttributes>();
		weaponControl = movement.GetComponent <WeaponControl>();
        // ProgressManager.instance has to exist before this Awake runs, since the pause component
        // is read from it.
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
		
		//holster extra weap stuff:
		javelinHolsterGraphics = holsteredJavelin.GetComponent<MeshRenderer>();
	}
	
	/// <summary>
	/// Per-frame part: dodge tracking, the switch key, props that mirror the active weapon, and the
	/// auto-aim lock timer. SetWeaponAnimators runs every frame, so the controller and equip flags
	/// follow slot data changed elsewhere without any switch.
	/// </summary>
	void Update () {
		// isDodging becomes true only while a Dodge-tagged state is in a transition. Inside the
		// Dodge state without a transition it keeps its last value, and it drops to false once the
		// state is no longer tagged Dodge.
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Dodge")) {
			if (playerAnim.IsInTransition(0)) {
				isDodging = true;
			}
		} else {
			isDodging = false;
		}
		
		// Check for weapon change:
		if (!disabled 
		    && !ProgressManager.instance.data.boss04Active 
		    && !weaponGone
		    && !isDodging
		    && Input.GetKeyDown(settings.keys["SwitchWeapon"]) 
		    && weaponCanSwitch
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Dodge")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("DodgeLand")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Block")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Impact")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Bath")
		    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("BathMove")
	        && swapReady
	        && ProgressManager.instance.data.slot01Weapon != ProgressManager.instance.data.slot02Weapon) {
			// Every gate has passed: the player is in no blocking state, the key went down this
			// frame, no cooldown is running, and the two slots hold different ids. swapReady is
			// cleared with the coroutine start, so another press inside the 1.3 second window is
			// ignored.
			swapping = true;
			ChangeWeapon();
			swapReady = false;
			StartCoroutine(SwapWait());
		}
		

		//custom spooky :
		if (holsteredCrossbow.activeSelf == true && ProgressManager.instance.data.crossbow_CurrentAmmo == 1) {
			// The bolt on the holstered crossbow shows at exactly 1 in crossbow_CurrentAmmo and
			// hides at 0. Other counts leave it as it is.
			if (boltHolstered.activeSelf == false) {
				boltHolstered.SetActive(true);
			}	
		} else if (holsteredCrossbow.activeSelf == true && ProgressManager.instance.data.crossbow_CurrentAmmo == 0 && boltHolstered.activeSelf == true) {
			boltHolstered.SetActive(false);		
		}
		
		
		
		// Called each frame and also inside ChangeWeapon. Its check on runtimeAnimatorController
		// keeps repeated calls from reassigning the controller.
		SetWeaponAnimators();
				
		MeleePlayerCol();
		
		SceneChecks();
		
		// Autoaim on or off:
		if (ProgressManager.instance.data.autoAim == 2) {
			// Only a stored autoAim value of 2 turns auto-aim on; any other value turns it off.
			autoAim = true;
		} else {
			autoAim = false;
		}
		
		//DUAL PISTOLS STUFF:
		if (dualPistols[0].activeInHierarchy || dualPistols[1].activeInHierarchy) {
			// dualPistols needs at least three entries. Index 2 is shown while either pistol at
			// index 0 or 1 is active in the hierarchy, and hidden once both are not.
			if (!dualPistols[2].activeSelf) {		
				dualPistols[2].SetActive(true);
			}
		} else if (!dualPistols[0].activeInHierarchy && !dualPistols[1].activeInHierarchy && dualPistols[2].activeSelf) {
			dualPistols[2].SetActive(false);
		}
		
		//SWORD AND SHIELD STUFF:
		if (swordShield01.gameObject.activeInHierarchy || swordShield02.gameObject.activeInHierarchy) {
			// The shield prop follows whether either slot's sword-and-shield component is active
			// in the hierarchy, so it hides along with its slot.
			if (!shield.activeSelf) {
				shield.SetActive(true);
			}
		} else {
			if (shield.activeSelf == true) {
				shield.SetActive(false);
			}
		}

		//HAMMER STUFF:
		if (hammer01.gameObject.activeInHierarchy || hammer02.gameObject.activeInHierarchy) {
			// Same pattern for the hammer prop, driven by either slot's hammer component.
			if (!hammer.activeSelf) {
				hammer.SetActive(true);
			}
		} else if (hammer.activeSelf == true) {
			hammer.SetActive(false);
		}
		
		
		// Spear stuff:
		if (ProgressManager.instance.data.javelin_Holding < 1 && javelinHolsterGraphics.enabled == true) {
			// A javelin_Holding below 1 hides the back javelin's mesh, and any positive count
			// shows it; only the renderer changes.
			javelinHolsterGraphics.enabled = false;
		} else if (ProgressManager.instance.data.javelin_Holding > 0 && javelinHolsterGraphics.enabled == false) {
			javelinHolsterGraphics.enabled = true;
		}

		
		if (autoAimLock == true) {
			// Example: at 60 fps the lock clears after about 25 frames, the first frame where the
			// summed time passes 0.4 seconds.
			lockTimer += Time.deltaTime;
			if (lockTimer > 0.4f) {
				lockTimer = 0;
				autoAimLock = false;
			}
		}
	}
	
	/// <summary>
	/// Physics-step part. WeaponSwitch runs first and only when jumpState is 0, so a slot stays
	/// hidden while airborne. The isReloading read in the movement gate comes from the previous
	/// step, because ReloadPinned runs later in this method. Inside FixedUpdate, Time.deltaTime
	/// returns the fixed step, so the rates in VerticalAim are per physics second.
	/// </summary>
	void FixedUpdate () {
		if (attributes.jumpState == 0) {
			WeaponSwitch();
		}
		
		// When holstered, disabled or boss04Active, aiming is forced off and every later step is
		// skipped. That includes the animator's aiming flag, which keeps whatever value it had.
		if (disabled || ProgressManager.instance.data.boss04Active || weaponGone) {
		    isAiming = false;
		    return;
		}
		
		// During Swap or SwapHold states nothing below runs, so aim input, movement locks and
		// auto-aim wait until the swap animation ends.
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") 
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold")) {
			return;
		}
		
		// Aiming needs the key held, canAim, and the player on the ground. Releasing it also
		// resets the auto-aim search and lock, so the next press searches again.
		if (Input.GetKey(settings.keys["Aim"]) && canAim && attributes.jumpState == 0) {
			playerAnim.SetBool ("aiming", true);
			isAiming = true;
		} else {
			playerAnim.SetBool ("aiming", false);
			isAiming = false;
			
			targetsChecked = false;
			lockTimer = 0;
			autoAimLock = false;
		}
			
		// Aiming, or any state that ReloadPinned counts, pins the player and blocks switching and
		// the equipment menu. The menu only reopens while no interaction is active.
		if (isAiming || isReloading) {
			player.GetComponent<AlisaMovement>().cantMove = true;
			weaponCanSwitch = false;
			equipment.canOpenMenu = false;
		} else if (!isAiming && !isReloading) {
			player.GetComponent<AlisaMovement>().cantMove = false;
			weaponCanSwitch = true;
			if (!interact.interactionIsActive) {
				equipment.canOpenMenu = true;
			}
		}
		
		// VerticalAim reads the isAiming set above, and ReloadPinned sets isReloading for the next
		// step's gate.
		VerticalAim ();
		ReloadPinned ();
		
		if (autoAim) {
			AutoAim();
		}
		
		HeavyBlock();
	}
	
	
	/// <summary>
	/// Turns the player about the y axis from horizontal input, then zeroes the rigidbody velocity.
	/// A positive settings.horizontalAxis turns with the custom axis. The second block is a
	/// separate if, so with a positive horizontalAxis the keyboardAlt branches also run and can add
	/// a second turn in the same call.
	/// </summary>
	void AlisaRotate () {
		if (settings.horizontalAxis > 0) { //custom axis
			if (Input.GetAxis (settings.customHorizontalAxis) > 0.5f) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis ("Horizontal") > 0) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis (settings.customHorizontalAxis) < -0.5f) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis ("Horizontal") < 0) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			}
		} 
		
		// A negative setting inverts the custom axis, while Horizontal keeps its direction.
		// Otherwise the sign of keyboardAlt chooses the WASD axis (positive), the ZQSD axis
		// (negative) or plain Horizontal (zero).
		if (settings.horizontalAxis < 0) { // if custom axis was negative
			if (Input.GetAxis (settings.customHorizontalAxis) > 0.5f) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis ("Horizontal") > 0) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis (settings.customHorizontalAxis) < -0.5f) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			} else if (Input.GetAxis ("Horizontal") < 0) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			}
		} else if (settings.keyboardAlt > 0) { //WASD
			if (Input.GetAxis ("Horizontal_WASD") > 0) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			}
			if (Input.GetAxis ("Horizontal_WASD") < 0) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			}
		} else if (settings.keyboardAlt < 0) { //ZQSD
			if (Input.GetAxis ("Horizontal_ZQSD") > 0) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			}
			if (Input.GetAxis ("Horizontal_ZQSD") < 0) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			}
		} else {
			if (Input.GetAxis ("Horizontal") > 0) {
				transform.Rotate(0, rotateSpeed*Time.deltaTime*60, 0);
			}
			if (Input.GetAxis ("Horizontal") < 0) {
				transform.Rotate(0, -rotateSpeed*Time.deltaTime*60, 0);
			}
		}
		
		// Clearing velocity keeps the rigidbody from drifting while the player turns.
		alisaBody.velocity = Vector3.zero;
	}
	
	/// <summary>
	/// isReloading here covers any Reload, Attack, Charge, Block or Impact state, not only reloads.
	/// FixedUpdate uses it to pin movement and to block switching and the menu.
	/// </summary>
	void ReloadPinned () {
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag ("Reload") 
		    || playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Attack") 
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag ("Charge") 
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag ("Block")
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag ("Impact") ) {
			isReloading = true;
		} else {
			isReloading = false;
		}
		
	}
	
	/// <summary>
	/// The animator gets the angle before this step's clamp and input, so it sees the previous
	/// step's value. Input changes the angle only outside transitions and in aim-related states.
	/// Each active axis adds 3.8 per second and sources stack, so Vertical and Vertical_WASD
	/// together move 7.6 per second. With one source, sweeping -1..1 takes about 0.53 seconds.
	/// </summary>
	void VerticalAim () {
		playerAnim.SetFloat ("VerticalAim", verticalAngle);
		
		if (isAiming == true) {
			// Clamping before input lets the angle overshoot by one step. With a 0.02 second step,
			// 0.98 plus 3.8*0.02 gives 1.056, which reaches the animator next step before being
			// clamped back to 1.
			if (verticalAngle > 1) {
				verticalAngle = 1;
			}
			if (verticalAngle < -1) {
				verticalAngle = -1;
			}
			if (!playerAnim.IsInTransition(0)) {
				if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") 
				    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Block")
				    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot")
				    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")
				    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Charge")
				    ) {
					if (Input.GetAxis ("Vertical") > 0.1f) {
						verticalAngle = verticalAngle + 3.8f * Time.deltaTime;
					}
					if (Input.GetAxis ("Vertical") < -0.1f) {
						verticalAngle = verticalAngle - 3.8f * Time.deltaTime;
					}
					if (settings.keyboardAlt > 0) { //WASD
						if (Input.GetAxis ("Vertical_WASD") > 0.1f) {
							verticalAngle = verticalAngle + 3.8f * Time.deltaTime;
						}
						if (Input.GetAxis ("Vertical_WASD") < -0.1f) {
							verticalAngle = verticalAngle - 3.8f * Time.deltaTime;
						}
					} else if (settings.keyboardAlt < 0) { //ZQSD
						if (Input.GetAxis ("Vertical_ZQSD") > 0.1f) {
							verticalAngle = verticalAngle + 3.8f * Time.deltaTime;
						}
						if (Input.GetAxis ("Vertical_ZQSD") < -0.1f) {
							verticalAngle = verticalAngle - 3.8f * Time.deltaTime;
						}
					} 
					// Custom axes need a stronger push (0.5) than the built-in ones (0.1), and a
					// negative verticalAxis setting inverts the custom axis.
					if (settings.verticalAxis > 0) { //custom axis
						if (Input.GetAxis (settings.customVerticalAxis) > 0.5f) {
							verticalAngle = verticalAngle + 3.8f * Time.deltaTime;
						}
						if (Input.GetAxis (settings.customVerticalAxis) < -0.5f) {
							verticalAngle = verticalAngle - 3.8f * Time.deltaTime;
						}
					}

					if (settings.verticalAxis < 0) { //if custom axis is negative
						if (Input.GetAxis (settings.customVerticalAxis) < -0.5f) {
							verticalAngle = verticalAngle + 3.8f * Time.deltaTime;
						}
						if (Input.GetAxis (settings.customVerticalAxis) > 0.5f) {
							verticalAngle = verticalAngle - 3.8f * Time.deltaTime;
						}
					}
				}
			}
		} else if (isAiming == false) {
			// When not aiming, the angle resets to 0 only once the animator has left every aim,
			// shoot, charge, attack, block and impact state. An attack finished after aiming
			// therefore keeps its pitch.
			if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") 
			    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot") 
			    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") 
			    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") 
			    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Block") 
			    && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Impact")) {
				verticalAngle = 0;
			}
		
		}
		
		// Example: a verticalAngle of 0.5 gives -30 degrees about x, and the range -1..1 maps to
		// 60..-60 degrees.
		dualPistolsAimTarget.localEulerAngles = new Vector3(60*-verticalAngle,0,0);
	}
	
	// Change the weapon back and forth:
	public void ChangeWeapon () {
		weaponSlot2.SetActive(false);
		weaponSlot1.SetActive(false);
		weaponSwitched = !weaponSwitched;
		SetWeaponAnimators();
		playerAnim.SetTrigger("SwapWeapon");
	}
	
	/// <summary>
	/// Keeps the slot not in hand inactive on every physics step. It shows the selected slot when
	/// the animator is in a Swap state, or when that slot is still hidden during a Slide or Hit
	/// state. Within a Swap state it repeats both calls every step. Holsters runs whenever a slot
	/// is shown, so holster props update together with the weapon.
	/// </summary>
	void WeaponSwitch () {
		if (!weaponSwitched) {
			if (weaponSlot2.activeSelf) {
				weaponSlot2.SetActive (false);	
			}
			if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") 
			    || (!weaponSlot1.activeSelf && (playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Slide") 
			                                    || playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Hit")))) {
				weaponSlot1.SetActive (true);
				Holsters();
			}
		}
		
		if (weaponSwitched) {
			if (weaponSlot1.activeSelf) {
				weaponSlot1.SetActive (false);
			}
			if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") || 
			    (!weaponSlot2.activeSelf && (playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Slide") 
			                                 || playerAnim.GetCurrentAnimatorStateInfo (0).IsTag ("Hit")))) {
				weaponSlot2.SetActive (true);
				Holsters();
			}
		}
	}
	
	/// <summary>
	/// Each block shows a holster only for the slot not in hand: the slot 1 id when weaponSwitched
	/// is true, the slot 2 id otherwise. Example: slot 1 holds 1, slot 2 holds 5, weaponSwitched is
	/// true. holsteredPPK shows because slot 1 is 1, and holsteredRevolver hides because slot 1 is
	/// not 5. Ids with no block here, such as 0 or 11, get no holster object.
	/// </summary>
	public void Holsters () {
		if (ProgressManager.instance.data.slot01Weapon != 1 && weaponSwitched && holsteredPPK.activeSelf) {
			holsteredPPK.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 1 && !weaponSwitched && holsteredPPK.activeSelf) {
			holsteredPPK.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 1 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 1 && !weaponSwitched) {
			if (!holsteredPPK.activeSelf) {
				holsteredPPK.SetActive(true);
			}
		}
		
		if (ProgressManager.instance.data.slot01Weapon != 2 && weaponSwitched && holsteredM1.activeSelf) {
			holsteredM1.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 2 && !weaponSwitched && holsteredM1.activeSelf) {
			holsteredM1.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 2 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 2 && !weaponSwitched) {
			if (!holsteredM1.activeSelf) {
				holsteredM1.SetActive(true);
			}
		}
		
		if (ProgressManager.instance.data.slot01Weapon != 3 && weaponSwitched && holsteredSaber.activeSelf) {
			holsteredSaber.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 3 && !weaponSwitched && holsteredSaber.activeSelf) {
			holsteredSaber.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 3 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 3 && !weaponSwitched) {
			if (!holsteredSaber.activeSelf) {
				holsteredSaber.SetActive(true);
			}
		}
		
		//SABER HOLSTER:
		if (ProgressManager.instance.data.slot01Weapon == 3 || ProgressManager.instance.data.slot02Weapon == 3) {
			if (!saberHolster.activeSelf) {
				saberHolster.SetActive(true);
			}
		} else if (ProgressManager.instance.data.slot01Weapon != 3 && ProgressManager.instance.data.slot02Weapon != 3 
		           && saberHolster.activeSelf) {
			saberHolster.SetActive(false);
		}
		
		
		
		if (ProgressManager.instance.data.slot01Weapon != 4 && weaponSwitched && holsteredBlunderbuss.activeSelf) {
			holsteredBlunderbuss.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 4 && !weaponSwitched && holsteredBlunderbuss.activeSelf) {
			holsteredBlunderbuss.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 4 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 4 && !weaponSwitched) {
			if (!holsteredBlunderbuss.activeSelf) {
				holsteredBlunderbuss.SetActive(true);
			}
		}
		
		
		if (ProgressManager.instance.data.slot01Weapon != 5 && weaponSwitched && holsteredRevolver.activeSelf) {
			holsteredRevolver.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 5 && !weaponSwitched && holsteredRevolver.activeSelf) {
			holsteredRevolver.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 5 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 5 && !weaponSwitched) {
			if (!holsteredRevolver.activeSelf) {
				holsteredRevolver.SetActive(true);
			}
		}
		
		
		if (ProgressManager.instance.data.slot01Weapon != 6 && weaponSwitched && holsteredShotgun.activeSelf) {
			holsteredShotgun.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 6 && !weaponSwitched && holsteredShotgun.activeSelf) {
			holsteredShotgun.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 6 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 6 && !weaponSwitched) {
			if (!holsteredShotgun.activeSelf) {
				holsteredShotgun.SetActive(true);
			}
		}
		
		
		if (ProgressManager.instance.data.slot01Weapon != 7 && weaponSwitched && holsteredCrossbow.activeSelf) {
			holsteredCrossbow.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 7 && !weaponSwitched && holsteredCrossbow.activeSelf) {
			holsteredCrossbow.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 7 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 7 && !weaponSwitched) {
			if (!holsteredCrossbow.activeSelf) {
				holsteredCrossbow.SetActive(true);
			}
		}
		
		//QUIVER HOLSTER:
		if (ProgressManager.instance.data.slot01Weapon == 7 || ProgressManager.instance.data.slot02Weapon == 7) {
			if (!holsteredQuiver.activeSelf) {
				holsteredQuiver.SetActive(true);
			}
		} else if (ProgressManager.instance.data.slot01Weapon != 7 && ProgressManager.instance.data.slot02Weapon != 7 
		           && holsteredQuiver.activeSelf) {
			holsteredQuiver.SetActive(false);
		}
		
		if (ProgressManager.instance.data.slot01Weapon != 8 && weaponSwitched && holsteredRifle.activeSelf) {
			holsteredRifle.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 8 && !weaponSwitched && holsteredRifle.activeSelf) {
			holsteredRifle.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 8 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 8 && !weaponSwitched) {
			if (!holsteredRifle.activeSelf) {
				holsteredRifle.SetActive(true);
			}
		}
		
		//MIDTERM HOLSTERS:
		if (ProgressManager.instance.data.slot01Weapon != 9 && ProgressManager.instance.data.slot02Weapon != 9 
		    && holsteredTrap.activeSelf) {
			// The trap holster ignores weaponSwitched. It shows whenever either slot holds id 9,
			// including while that slot is in hand.
			holsteredTrap.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 9 || ProgressManager.instance.data.slot02Weapon == 9 
		           ) {
			if (!holsteredTrap.activeSelf) {
				holsteredTrap.SetActive(true);
			}
		}
		
		if (ProgressManager.instance.data.slot01Weapon != 10 && weaponSwitched 
		    && holsteredDualPistols.activeSelf) {
			holsteredDualPistols.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 10 && !weaponSwitched 
		           && holsteredDualPistols.activeSelf) {
			holsteredDualPistols.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 10 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 10 && !weaponSwitched) {
			if (!holsteredDualPistols.activeSelf) {
				holsteredDualPistols.SetActive(true);
			}
		}
		
		// Sword and shield:
		if (ProgressManager.instance.data.slot01Weapon != 12 && weaponSwitched && holsteredSwordShield.activeSelf) {
			holsteredSwordShield.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 12 && !weaponSwitched && holsteredSwordShield.activeSelf) {
			holsteredSwordShield.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 12 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 12 && !weaponSwitched) {
			if (!holsteredSwordShield.activeSelf) {
				holsteredSwordShield.SetActive(true);
			}
		}
		
		//Hammer:
		if (ProgressManager.instance.data.slot01Weapon != 13 && weaponSwitched && holsteredHammer.activeSelf) {
			holsteredHammer.SetActive (false);
		} else if (ProgressManager.instance.data.slot02Weapon != 13 && !weaponSwitched && holsteredHammer.activeSelf) {
			holsteredHammer.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 13 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 13 && !weaponSwitched) {
			if (!holsteredHammer.activeSelf) {
				holsteredHammer.SetActive(true);
			}
		}
		
		//Spear: - note: no holster, it's on the backs
		if (ProgressManager.instance.data.slot01Weapon != 14 && weaponSwitched 
		    || ProgressManager.instance.data.slot02Weapon != 14 && !weaponSwitched) {
			// Unlike the other blocks, the javelin object is set on every call without an
			// activeSelf check. One of the two branches always matches, so it is hidden unless the
			// slot not in hand holds 14.
			holsteredJavelin.SetActive (false);
		} else if (ProgressManager.instance.data.slot01Weapon == 14 && weaponSwitched
		           || ProgressManager.instance.data.slot02Weapon == 14 && !weaponSwitched) {
			holsteredJavelin.SetActive (true);
		}
	}

	// Hide weaponslots function is for Weapon Holster behaviour;
	// it allows weapon loading sounds when unequipped
	// == does not work without disabled gameobject checking forced ==
	
	public void HideWeaponSlots () {
		// Records the active slot before hiding it. If neither slot is active, activeSlot keeps
		// its previous value, so a second call before ShowWeaponSlots does not lose the record.
		if (weaponSlot1.activeSelf) {
			activeSlot = 1;
			weaponSlot1.SetActive (false);
		}
		
		if (weaponSlot2.activeSelf) {
			activeSlot = 2;
			weaponSlot2.SetActive (false);
		}
	}
	
	public void ShowWeaponSlots () {
		// Restores only the recorded slot and resets activeSlot to 0, so a repeat call does
		// nothing.
		if (activeSlot == 1) {
			activeSlot = 0;
			weaponSlot1.SetActive (true); 
		} 
		
		if (activeSlot == 2) {
			activeSlot = 0;
			weaponSlot2.SetActive (true);  
		}
	}
	
	//custom:
	IEnumerator SwapWait () {
		// Cooldown that ends the swap: 1.3 seconds after a switch starts, swapping clears and the
		// switch key works again.
		yield return new WaitForSeconds (1.3f);
		swapping  = false;
		swapReady = true;
	}
	
	/// <summary>
	/// Dispatches to the slot in hand by its id: 5 is the revolver, 4 the blunderbuss, 8 the rifle;
	/// any other id does nothing.
	/// </summary>
	public void EjectShells () {
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 5) {
				revolver01.DropShells();
			} else if (ProgressManager.instance.data.slot01Weapon == 4) {
				blunderbuss01.DropShell();
			} else if (ProgressManager.instance.data.slot01Weapon == 8) {
				rifle01.DropShells();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 5) {
				revolver02.DropShells();
			} else if (ProgressManager.instance.data.slot02Weapon == 4) {
				blunderbuss02.DropShell();
			} else if (ProgressManager.instance.data.slot02Weapon == 8) {
				rifle02.DropShells();
			}
		}
	}
	
	/// <summary>
	/// Same routing for ids 4 to 8. The ifs are independent, but an id can match at most one of
	/// them.
	/// </summary>
	public void LoadAmmo () {
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 5) {
				revolver01.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot01Weapon == 4) {
				blunderbuss01.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot01Weapon == 6) {
				shotgun01.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot01Weapon == 7) {
				crossbow01.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot01Weapon == 8) {
				rifle01.LoadTheAmmo();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 5) {
				revolver02.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot02Weapon == 4) {
				blunderbuss02.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot02Weapon == 6) {
				shotgun02.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot02Weapon == 7) {
				crossbow02.LoadTheAmmo();
			}
			if (ProgressManager.instance.data.slot02Weapon == 8) {
				rifle02.LoadTheAmmo();
			}
		}
	}
	
	// Opens site when reloading, pun intended:
	public void OpenGun () {
		// Only the blunderbuss (4) and the rifle (8) respond, on the slot in hand.
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 4) {
				blunderbuss01.OpenGun ();
			}
			if (ProgressManager.instance.data.slot01Weapon == 8) {
				rifle01.OpenGun();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 4) {
				blunderbuss02.OpenGun ();
			}
			if (ProgressManager.instance.data.slot02Weapon == 8) {
				rifle02.OpenGun ();
			}
		}
	}
	
	/// <summary>
	/// Counterpart of OpenGun, with the same ids and slot choice.
	/// </summary>
	public void CloseGun () {
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 4) {
				blunderbuss01.CloseGun ();
			}
			if (ProgressManager.instance.data.slot01Weapon == 8) {
				rifle01.CloseGun();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 4) {
				blunderbuss02.CloseGun ();
			}
			if (ProgressManager.instance.data.slot02Weapon == 8) {
				rifle02.CloseGun ();
			}
		}
	}
	
	/// <summary>
	/// Routes a charge only to a crossbow (id 7) in the slot in hand.
	/// </summary>
	public void CrossbowCharge () {
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 7) {
				crossbow01.Charge();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 7) {
				crossbow02.Charge();
			}
		}
	} 
	
	/// <summary>
	/// Routes only to a shotgun (id 6) in the slot in hand.
	/// </summary>
	public void Pumped () {
		if (!weaponSwitched) {
			if (ProgressManager.instance.data.slot01Weapon == 6) {
				shotgun01.Pumped ();
			}
		} else {
			if (ProgressManager.instance.data.slot02Weapon == 6) {
				shotgun02.Pumped ();
			}
		}
	}
	
	/// <summary>
	/// Maps the id in the slot in hand to one controller and three equip flags. Ids -3, 6, 7 and 13
	/// use alternativeAnimator02; -2, -1, 4, 5 and 12 use 01; 0 to 3 use normalAnimator; 8 and 9
	/// use 04; 10, 11 and 14 use 03. equipPPK is set for 1, 5, 6, 8, 10; equipM1 for 2, 4, 7, 9,
	/// 11; equipSword for 3, 12, 13, and 14 while a javelin is held. A controller is assigned only
	/// when different, since assigning one resets the Animator's state.
	/// </summary>
	public void SetWeaponAnimators () {
		if (!weaponSwitched) { // SLOT 1
			if (ProgressManager.instance.data.slot01Weapon == -3) { // naked
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);	
			} else if (ProgressManager.instance.data.slot01Weapon == -2) { // whip
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
				// Only the whip ids touch MeleeAttack, setting 1 for -2 and 0 for -1; other ids
				// leave it as last set.
				playerAnim.SetInteger("MeleeAttack", 1);
			} else if (ProgressManager.instance.data.slot01Weapon == -1) { // whip off
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetInteger("MeleeAttack", 0);
			} else if (ProgressManager.instance.data.slot01Weapon == 0) { //melee
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 1) { //PPK
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 2) { //M1911
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipM1", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 3) { //sword
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 4) { //blunder
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 5) { //revolver
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 6) { //shotgun
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 7) { //crossbow
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 8) { //rifle
				if (playerAnim.runtimeAnimatorController != alternativeAnimator04) {
					playerAnim.runtimeAnimatorController = alternativeAnimator04;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 9) { //midterm
				if (playerAnim.runtimeAnimatorController != alternativeAnimator04) {
					playerAnim.runtimeAnimatorController = alternativeAnimator04;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 10) { // dual pistol
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot01Weapon == 11) { // dual pistol
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 12) { //sword&shield
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 13) { //hammer
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot01Weapon == 14) { //javelin
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				// With no javelin held, all three flags clear while the controller stays on
				// alternativeAnimator03.
				if (ProgressManager.instance.data.javelin_Holding > 0) {
					playerAnim.SetBool("equipM1", false);
					playerAnim.SetBool("equipSword", true);
					playerAnim.SetBool("equipPPK", false);				
				} else { //do this so that the player won't try to use sword anim when the javelin is gone
					playerAnim.SetBool("equipM1", false);
					playerAnim.SetBool("equipSword", false);
					playerAnim.SetBool("equipPPK", false);					
				}
			} else { // for special cases ( returning from tutorial uses -4);
				// Any id outside -3..14 clears the flags and leaves the controller as it was.
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
			}
		} else if (weaponSwitched) { // SLOT 2
			// Slot 2 repeats the same table for slot02Weapon, so a change to one table has to be
			// made in both.
			if (ProgressManager.instance.data.slot02Weapon == -3) { // naked
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);	
			}  else if (ProgressManager.instance.data.slot02Weapon == -2) { // whip
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetInteger("MeleeAttack", 1);
			} else if (ProgressManager.instance.data.slot02Weapon == -1) { // whip off
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetInteger("MeleeAttack", 0);
			} else if (ProgressManager.instance.data.slot02Weapon == 0) { //melee
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 1) { //PPK
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 2) { //M1911
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipM1", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 3) { //sword
				if (playerAnim.runtimeAnimatorController != normalAnimator) {
					playerAnim.runtimeAnimatorController = normalAnimator;
				}
				
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 4) { //blunder
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 5) { //revolver
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 6) { //shotgun
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 7) { //crossbow
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 8) { //rifle
				if (playerAnim.runtimeAnimatorController != alternativeAnimator04) {
					playerAnim.runtimeAnimatorController = alternativeAnimator04;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 9) { //midterm
				if (playerAnim.runtimeAnimatorController != alternativeAnimator04) {
					playerAnim.runtimeAnimatorController = alternativeAnimator04;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 10) { // dual pistol
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", true);
			} else if (ProgressManager.instance.data.slot02Weapon == 11) { // dual pistol
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				playerAnim.SetBool("equipM1", true);
				playerAnim.SetBool("equipSword", false);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 12) { //sword&shield
				if (playerAnim.runtimeAnimatorController != alternativeAnimator01) {
					playerAnim.runtimeAnimatorController = alternativeAnimator01;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 13) { //hammer
				if (playerAnim.runtimeAnimatorController != alternativeAnimator02) {
					playerAnim.runtimeAnimatorController = alternativeAnimator02;
				}
				
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", true);
				playerAnim.SetBool("equipPPK", false);
			} else if (ProgressManager.instance.data.slot02Weapon == 14) { //javelin
				if (playerAnim.runtimeAnimatorController != alternativeAnimator03) {
					playerAnim.runtimeAnimatorController = alternativeAnimator03;
				}
				
				if (ProgressManager.instance.data.javelin_Holding > 0) {
					playerAnim.SetBool("equipM1", false);
					playerAnim.SetBool("equipSword", true);
					playerAnim.SetBool("equipPPK", false);				
				} else { //do this so that the player won't try to use sword anim when the javelin is gone
					playerAnim.SetBool("equipM1", false);
					playerAnim.SetBool("equipSword", false);
					playerAnim.SetBool("equipPPK", false);					
				}
			} else { // for special cases ( returning from tutorial uses -4);
				playerAnim.SetBool("equipPPK", false);
				playerAnim.SetBool("equipM1", false);
				playerAnim.SetBool("equipSword", false);
			}
		}
	}
	
	/// <summary>
	/// Calls the shotgun component of the slot in hand without checking that slot's id, so
	/// shotgun01 and shotgun02 both need to be assigned.
	/// </summary>
	public void CockFast () { // special for boss3 rifle
		if (!weaponSwitched) {
			shotgun01.PumpFast();
		} else {
			shotgun02.PumpFast();
		}
	}
	
	/// <summary>
	/// Slow counterpart of CockFast, with the same routing.
	/// </summary>
	public void CockSlow () { // special for boss3 rifle
		if (!weaponSwitched) {
			shotgun01.PumpSlow();
		} else {
			shotgun02.PumpSlow();
		}
	}
	
	/// <summary>
	/// Chooses by which slot holds id 5, checking slot 1 first, whatever weaponSwitched says.
	/// </summary>
	public void HandSwap () {
		if (ProgressManager.instance.data.slot01Weapon == 5) {
			revolver01.HandSwap();
		} else if (ProgressManager.instance.data.slot02Weapon == 5) {
			revolver02.HandSwap();
		}
	}
	
	/// <summary>
	/// Runs every frame. Aiming with id 0, 3, 12 or 13 in hand sets the capsule radius to 0.4;
	/// anything else, including not aiming, sets 0.75. The radius is written every frame, not only
	/// on change.
	/// </summary>
	void MeleePlayerCol () {
		if ((ProgressManager.instance.data.slot01Weapon == 0 && !weaponSwitched && isAiming) 
		    || (ProgressManager.instance.data.slot02Weapon == 0 && weaponSwitched && isAiming)){
			capcol.radius = 0.4f;
		} else if ((ProgressManager.instance.data.slot01Weapon == 3 && !weaponSwitched && isAiming) 
		           || (ProgressManager.instance.data.slot02Weapon == 3 && weaponSwitched && isAiming)){
			capcol.radius = 0.4f;
		} else if ((ProgressManager.instance.data.slot01Weapon == 12 && !weaponSwitched && isAiming) 
		           || (ProgressManager.instance.data.slot02Weapon == 12 && weaponSwitched && isAiming)){
			capcol.radius = 0.4f;
		} else if ((ProgressManager.instance.data.slot01Weapon == 13 && !weaponSwitched && isAiming) 
		           || (ProgressManager.instance.data.slot02Weapon == 13 && weaponSwitched && isAiming)){
			capcol.radius = 0.4f;
		} else {
			capcol.radius = 0.75f;
		}
	}
	
	/// <summary>
	/// Plays only when id 3 is in the slot in hand; otherwise nothing happens.
	/// </summary>
	public void SaberBlock () { // Special sound test for blocking:
		if (ProgressManager.instance.data.slot01Weapon == 3 && !weaponSwitched) {
			saber01.PlayBlockSound();
		} else if (ProgressManager.instance.data.slot02Weapon == 3 && weaponSwitched) {
			saber02.PlayBlockSound();
		}
	}
	
	/// <summary>
	/// There is no id check: the sword-and-shield component of the slot in hand is called whatever
	/// weapon that slot holds.
	/// </summary>
	public void ShieldBlock () { // Special sound test for blocking:
		if (!weaponSwitched) {
			swordShield01.ShieldHit();
		} else if (weaponSwitched) {
			swordShield02.ShieldHit();
		}
	}
	
	/// <summary>
	/// Same routing as ShieldBlock, for the extra hit.
	/// </summary>
	public void ShieldHitExtra () {
		if (!weaponSwitched) {
			swordShield01.ShieldHitExtra();
		} else if (weaponSwitched) {
			swordShield02.ShieldHitExtra();
		}
	}
	
	/// <summary>
	/// Hammer counterpart of SaberBlock, for id 13.
	/// </summary>
	public void HammerBlock () { // Special sound test for blocking:
		if (ProgressManager.instance.data.slot01Weapon == 13 && !weaponSwitched) {
			hammer01.PlayBlockSound();
		} else if (ProgressManager.instance.data.slot02Weapon == 13 && weaponSwitched) {
			hammer02.PlayBlockSound();
		}
	}
	
	// Let's target enemies when pressing block or shoot or whatever:
	void AutoAim () {
		// On pressing aim button reveal targets:
		if (isAiming && !targetsChecked) {
			// The search runs once per aim press. In the scenes named EliseRoom and UpperHeaven,
			// enemies come from SpawnedEnemyList instead of SceneContent.
			if (SceneManager.GetActiveScene().name == "EliseRoom" || SceneManager.GetActiveScene().name == "UpperHeaven") {
				FindClosestTargetSpecial();
			} else {
				FindClosestTarget();
			}
			targetsChecked = true;
		}
		
		// Move towards target:
		if (aimTowards) {
			// Turns at most 25 radians per second toward the target, which is 0.5 radians, about
			// 28.6 degrees, per 0.02 second step. Pitch and roll are then dropped so only yaw
			// changes.
			Vector3 targetDir = aimTarget - transform.position;
			Vector3 newDir = Vector3.RotateTowards (transform.forward, targetDir, 25 * Time.fixedDeltaTime, 0);
			transform.rotation = Quaternion.LookRotation(newDir);	
			transform.eulerAngles = new Vector3 (0,transform.eulerAngles.y,0);

			
			// Check target vector:
			if (Vector3.Angle (transform.forward, new Vector3 (aimTarget.x, 0, aimTarget.z) - new Vector3 (transform.position.x, 0, transform.position.z)) < 1) {
				// Within 1 degree on the ground plane the turn ends, and autoAimLock starts its
				// 0.4 second window in Update.
				aimTowards = false;
				autoAimLock = true;
			} 			
		} 
		
		// Losing canAim mid-turn drops the target.
		if (!canAim && aimTowards) {
			aimTowards = false;
			aimTarget = new Vector3 (0,0,0);
		}
	}
	
	// Function for feeble auto aim:
	void FindClosestTarget () {
        // Needs an object named SceneContent that carries a SceneContent component.
        // GameObject.Find returns null when no such object exists, and GetComponent would then
        // throw.
        var content = GameObject.Find ("SceneContent").GetComponent<SceneContent> ();
		// A starting distance of 10000 sets no practical limit, so the nearest enemy in sight
		// wins.
		float closestDistance = 10000;
		
		aimTarget = new Vector3 (0,0,0);
		
		RaycastHit hit;
        int layerMask = LayerMask.GetMask("Default", "EnemyLayer");
        
        if (content.enemies.Length > 0) {
            foreach (EnemyController enemy in content.enemies) {
                if (!enemy.enemyIsDead && enemy.gameObject.activeSelf) {
	                float dist = Vector3.Distance (rayPoint.transform.position, enemy.centerPoint);
                    Vector3 dir = (enemy.centerPoint - rayPoint.transform.position);
                    
                    // Line of sight: a 40 unit ray from rayPoint toward the enemy's centerPoint
                    // must first hit something whose root is tagged Enemy. That hit may be a
                    // different enemy standing in front; the distance test still uses the enemy
                    // being checked.
                    if (Physics.Raycast (rayPoint.transform.position, dir, out hit, 40, layerMask) && hit.collider.transform.root.tag == "Enemy") {
	                    // Enemies named Arms or Peasant are skipped. Among the rest, a smaller
	                    // distance replaces the current pick: visible enemies at 12 and 7 units
	                    // leave the one at 7.
	                    if (dist < closestDistance && enemy.name != "Arms" && enemy.name != "Peasant") { // Decided to not aim for arms
		                    closestDistance = dist;
	                        aimTarget = enemy.centerPoint;
	                    }
	                    // Logs every enemy that passed the ray test, chosen or not.
	                    print ("auto aim at: " + hit.collider.name);
                    }
                }
            }
        }
		
		// The zero vector marks no pick, so aimTowards turns on only when some enemy was chosen.
		if (aimTarget != new Vector3 (0,0,0)) {
			aimTowards = true;
		}
	}
	
	/// <summary>
	/// Variant for scenes whose enemies are collected in a SpawnedEnemyList. It reads a list
	/// instead of an array and starts at 50, so only enemies nearer than 50 units qualify; it also
	/// logs nothing.
	/// </summary>
	void FindClosestTargetSpecial () {
        var content = GameObject.Find ("SceneContent").GetComponent<SpawnedEnemyList>();
		float closestDistance = 50;
		
		aimTarget = new Vector3 (0,0,0);
		
		RaycastHit hit;
        int layerMask = LayerMask.GetMask("Default", "EnemyLayer");
        
        if (content.enemies.Count > 0) {
            foreach (EnemyController enemy in content.enemies) {
                if (!enemy.enemyIsDead && enemy.gameObject.activeSelf) {
	                float dist = Vector3.Distance (rayPoint.transform.position, enemy.centerPoint);
                    Vector3 dir = (enemy.centerPoint - rayPoint.transform.position);
                    
                    if (Physics.Raycast (rayPoint.transform.position, dir, out hit, 40, layerMask) && hit.collider.transform.root.tag == "Enemy") {
	                    if (dist < closestDistance && enemy.name != "Arms" && enemy.name != "Peasant") { // Decided to not aim for arms
		                    closestDistance = dist;
	                        aimTarget = enemy.centerPoint;
	                    }
                    }
                }
            }
        }
		
		if (aimTarget != new Vector3 (0,0,0)) {
			aimTowards = true;
		}
	}
	
	/// <summary>
	/// Deactivates the whip object held by whipsScript.
	/// </summary>
	public void HideWhips () { //Whip scripted sequence
		whipsScript.whipsObj.SetActive(false);
	}
	
	/// <summary>
	/// Between 12% and 85% of a heavy-impact animation, outside transitions, it calls
	/// HeavyBlockBackSlide on each physics step and keeps the menu closed. Past 85% of a
	/// HeavyImpact-tagged state, if the game is not paused, it calls pauzeOff and ends the
	/// interaction. normalizedTime counts loops in its integer part, so a looping state stays above
	/// 0.85 after its first pass.
	/// </summary>
	void HeavyBlock () {
		// prevent attribs interact while the animation is ongoing:
		// (for clipping purposes)
		// hammer block: 0.851
		// sword block: 0.944
		// 0.851 - 0.1 = 0.751
		
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Sword_Block_HeavyImpact") 
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact") 
		    || playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Hammer_Block_HeavyImpact")) {
			if (!playerAnim.IsInTransition(0)) {
				if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.85f 
					&& playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.12f) {
					movement.HeavyBlockBackSlide();
					equipment.canOpenMenu = false;
				} 
			}
		}
		
		if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact")) {
			if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.85f && !pauze.pauzed) {
				pauze.pauzeOff ();
				interact.interactionIsActive = false;
			}
		}
	}
	
	/// <summary>
	/// Performs the same release as the end of HeavyBlock without waiting for 0.85. It also clears
	/// the HeavyImpact trigger, so a trigger set meanwhile does not start the impact again.
	/// </summary>
	public void ComeBackFromHeavyImpact () {
		if (!pauze.pauzed) {
			pauze.pauzeOff ();
		}
		interact.interactionIsActive = false;
		playerAnim.ResetTrigger("HeavyImpact");
	}
	
	/// <summary>
	/// Slot 1 is checked first, whichever slot is in hand.
	/// </summary>
	public void HammerHitGround () {
		if (ProgressManager.instance.data.slot01Weapon == 13) {
			hammer01.GroundHitEffect();
		} else if (ProgressManager.instance.data.slot02Weapon == 13) {
			hammer02.GroundHitEffect();
		}
	}
	
	/// <summary>
	/// Same order as HammerHitGround: slot 1 first, independent of weaponSwitched.
	/// </summary>
	public void ThrowJavelin () {
		if (ProgressManager.instance.data.slot01Weapon == 14) {
			javelin01.SpawnFlyingJavelin();
		} else if (ProgressManager.instance.data.slot02Weapon == 14) {
			javelin02.SpawnFlyingJavelin();
		}
	}
	
	/// <summary>
	/// When no javelin is held, entering a scene other than lastScene gives one back. That scene is
	/// then recorded, so the refill happens once per scene.
	/// </summary>
	void SceneChecks () {
        if (ProgressManager.instance.data.javelin_Holding < 1 && SceneManager.GetActiveScene() != lastScene) {
            ProgressManager.instance.data.javelin_Holding = 1;
            lastScene = SceneManager.GetActiveScene();
        }
	}
	
	/// <summary>
	/// Records the current scene, so SceneChecks treats it as already visited and waits for a later
	/// change before refilling.
	/// </summary>
	public void SetScene () {
		lastScene = SceneManager.GetActiveScene();
	}
	
/// <summary>
/// Fields used by WeaponHolster and WeaponUnholster; weaponGone also blocks switching in Update and
/// aiming in FixedUpdate.
/// </summary>
public bool leftWeaponHolstered;
GameObject weapon01, weapon02;
public bool weaponGone;
WeaponControl weaponControl;
/// <summary>
/// Which slot WeaponHolster hid: 1, 2, or 0 when none was active.
/// </summary>
int weapon = 0;
/// <summary>
/// Written in Update from the animator's Dodge state, and used to gate the switch key.
/// </summary>
bool isDodging;

/// <summary>
/// Hides whichever slot currently exists in the scene, found by tag. FindWithTag only finds active
/// objects, so a null here means slot 1 is hidden and slot 2 is looked up instead.
/// </summary>
public void WeaponHolster() {
    weapon01 = GameObject.FindWithTag("WeaponSlot1");
    // Both flags are set even when neither slot is found, so aiming and switching stay blocked
    // until WeaponUnholster runs.
    leftWeaponHolstered = true;
    weaponGone = true;

    if (weapon01 == null) {
        weapon02 = GameObject.FindWithTag("WeaponSlot2");
        if (weapon02 != null) {
            weapon02.SetActive(false);
            weapon = 2;
        } else {
            weapon = 0;
        }
        } else {
        // Slot 1 wins when both are active, and slot 2 is then left as it is.
        weapon01.SetActive(false);
        weapon = 1;
        }
    }

public void WeaponUnholster() {
    // Uses the references kept by WeaponHolster, since FindWithTag cannot find the slots once they
    // are inactive. Clearing them and weapon afterwards means a second call only clears the flags.
    if (weapon == 1)
        weapon01.SetActive(true);

    if (weapon == 2)
        weapon02.SetActive(true);

    weapon01 = null;
    weapon02 = null;
    weapon = 0;
    leftWeaponHolstered = false;
    weaponGone = false;
}
}
