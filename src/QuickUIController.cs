/*
 * Drives a sliding aim panel for the player. While the WeaponControl on the Player-tagged object
 * reports aiming, the panel slides in and shows an icon and ammo counts for the weapon id in the
 * active slot. It also shows targetIcon when a ray from a weapon-specific origin hits an
 * enemy-like collider. Each Update reads slot01Weapon when weaponSwitched is false and
 * slot02Weapon when it is true, runs one targeting routine, refreshes icons, labels and the health
 * bar, then moves the panel. Pause states, an active interaction, or a two-second timer after
 * aiming ends all raise returningPos to hide the panel, and aiming clears it again every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class QuickUIController : MonoBehaviour {

	/// <summary>
	/// Cached in Awake from the object tagged Player, so one must exist and be active by then;
	/// otherwise the GetComponent calls that follow throw.
	/// </summary>
	GameObject player;
	WeaponControl weaponControl;
	AlisaAttributes attributes;
	EquipmentMenuButtons equipment;
	/// <summary>
	/// This component's own RectTransform; its localPosition is what slides between hidePos and
	/// showPos.
	/// </summary>
	RectTransform myTransform;

	/// <summary>
	/// Off-screen and on-screen local positions differ only in x, by 140 units, so at the 2000
	/// units per second used in Update a full slide takes 0.07 seconds, about five frames at 60
	/// fps.
	/// </summary>
	Vector3 hidePos = new Vector3(390, -202, 0);
	Vector3 showPos = new Vector3(250, -202, 0);

	/// <summary>
	/// Backing field for isActive; Update copies weaponControl.isAiming into it every frame.
	/// </summary>
	bool active;

	public bool isActive {

		get { return this.active; }
		// Only changes are acted on: setting the same value returns early, so the hide timer
		// starts once per true-to-false change rather than on every frame without aiming. Setting
		// true starts nothing here, because Update shows the panel directly while aiming.
		set {

			if (value == this.isActive) return;

			this.active = value;

			if (!this.active) {
				// Hiding is deferred: DelayDisappear raises returningPos after two seconds, and
				// aiming again before then cancels it through StopAllCoroutines in Update.
				StartCoroutine(DelayDisappear());
			}
		}
	}

	/// <summary>
	/// Request to slide the panel to hidePos; public, and Update clears it only once the panel has
	/// arrived there.
	/// </summary>
	public bool returningPos;

	/// <summary>
	/// One flag per weapon. Every CurrentWeapon branch sets exactly one of them true and the rest
	/// false, and the icon blocks read them. They persist between frames, so an id that no branch
	/// matches keeps the previous frame's flags and icons.
	/// </summary>
	bool NoneEquiped;
	bool PPKEquiped;
	bool M1Equiped;
	bool saberEquiped;
	bool blunderbussEquiped;
	bool shotgunEquiped;
	bool rifleEquiped;
	bool revolverEquiped;
	bool crossbowEquiped;
	bool trapEquiped;
	bool hammerEquiped;
	bool swordShieldEquiped;
	bool dualPistolsEquiped;
	bool lmgEquiped;
	bool javelinEquiped;

	/// <summary>
	/// Magazine and reserve labels; weapons without counts get a single space instead.
	/// </summary>
	public Text magAmmo;
	public Text totalAmmo;

	/// <summary>
	/// Result of the last targeting raycast. The routines show targetIcon from this value before
	/// casting again, so the icon reflects the previous frame's hit.
	/// </summary>
	bool targeted;
	public GameObject targetIcon;
	/// <summary>
	/// Hit info filled by Physics.Raycast and read only inside the routine that cast it.
	/// </summary>
	RaycastHit target;
	/// <summary>
	/// Ray origins per weapon group. rayOrigin, rayOriginMelee and rayOriginFireBall fall back to a
	/// scene lookup in Awake when left empty. rayOriginDualPistols and rayOriginLMG have no
	/// fallback and must be assigned in the Inspector before their routines run.
	/// </summary>
	public Transform rayOrigin;
	public Transform rayOriginMelee;
	public Transform rayOriginFireBall;
	public Transform rayOriginDualPistols;
	public Transform rayOriginLMG;

	/// <summary>
	/// Icon objects that CurrentWeapon switches on and off to match the equipped flags.
	/// </summary>
	public GameObject PPKIcon;
	public GameObject M1Icon;
	public GameObject noneIcon;
	public GameObject saberIcon;
	public GameObject blunderbussIcon;
	public GameObject shotgunIcon;
	public GameObject rifleIcon;
	public GameObject revolverIcon;
	public GameObject crossbowIcon;
	public GameObject trapIcon;
	public GameObject hammerIcon;
	public GameObject swordShieldIcon;
	public GameObject dualPisolsIcon;
	public GameObject lmgIcon;
	public GameObject javelinIcon;

	/// <summary>
	/// Bar whose RectTransform height HealthBar sets from PlayerHealth every frame.
	/// </summary>
	public GameObject lifeBar;

	/// <summary>
	/// Found through the RayCastPoint tag; while it reports interactionIsActive, Update requests
	/// the panel to hide.
	/// </summary>
	Interaction interact;

	/// <summary>
	/// Caches scene references before any Update. Each tagged object must exist and be active,
	/// since FindWithTag returns null otherwise and the chained GetComponent or transform access
	/// throws.
	/// </summary>
	void Awake () {
		player = GameObject.FindWithTag ("Player");
		weaponControl = player.GetComponent<WeaponControl> ();
		attributes = player.GetComponent<AlisaAttributes> ();
		myTransform = gameObject.GetComponent<RectTransform> ();
		// GetComponentInParent searches this object first, then its ancestors.
		equipment = GetComponentInParent<EquipmentMenuButtons> ();

		interact = GameObject.FindWithTag ("RayCastPoint").GetComponent<Interaction> ();

		// pauze is declared at the bottom of the class; Update reads its pauzed and softPauzed
		// flags every frame.
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();

		// Inspector assignments win; these lookups run only for references left null.
		if (rayOrigin == null) {
			rayOrigin = GameObject.FindWithTag ("AimTargeter").transform;
		}

		if (rayOriginMelee == null) {
			// Absolute hierarchy path starting from a root object. GameObject.Find returns null if
			// any object on the path is renamed or inactive, and .transform then throws.
			rayOriginMelee = GameObject.Find ("/AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone").transform;
		}

		if (rayOriginFireBall == null) {
			rayOriginFireBall = GameObject.Find ("/AlisaController/FireBallRotPoint").transform;
		}
	}
	
	/// <summary>
	/// Order matters. Targeting, labels and the health bar refresh first. NotHiddenCheck then
	/// samples the position before this frame's movement. Last, the hide requests and the aiming
	/// slide decide where the panel goes.
	/// </summary>
	void Update () {

		// && binds tighter than ||, so each pair reads (slot01Weapon is n and not switched) or
		// (slot02Weapon is n and switched); only the active slot's id counts. Example:
		// slot01Weapon 3 and slot02Weapon 8. Unswitched, id 3 takes the melee ray. Switched, 8
		// matches none of these lists and falls through to Target.
		if (ProgressManager.instance.data.slot01Weapon == 3 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 3 && weaponControl.weaponSwitched
			|| ProgressManager.instance.data.slot01Weapon == 0 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 0 && weaponControl.weaponSwitched
			|| ProgressManager.instance.data.slot01Weapon == -1 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == -1 && weaponControl.weaponSwitched
			|| ProgressManager.instance.data.slot01Weapon == 12 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 12 && weaponControl.weaponSwitched
			|| ProgressManager.instance.data.slot01Weapon == 13 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 13 && weaponControl.weaponSwitched) {

			// Ids 3, 0, -1, 12 and 13 use the short ray from rayOriginMelee.
			MeleeTarget ();

		} else if (ProgressManager.instance.data.slot01Weapon == -3 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == -3 && weaponControl.weaponSwitched) {

			// Id -3 casts from rayOriginFireBall.
			FireBallTarget ();

		} else if (ProgressManager.instance.data.slot01Weapon == 10 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 10 && weaponControl.weaponSwitched
			|| ProgressManager.instance.data.slot01Weapon == 14 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 14 && weaponControl.weaponSwitched) {

			// Ids 10 and 14 share the dual-pistol origin.
			DualPistolTarget ();
            
            
		} else if (ProgressManager.instance.data.slot01Weapon == 11 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 11 && weaponControl.weaponSwitched) {

			// Id 11 casts from rayOriginLMG.
			LMGTarget ();

		} else {
			// Every other id, such as 1, 2 and 4 to 9, uses the general rayOrigin.
			Target ();
		}


		// Reads the same active-slot id to choose the icon and the ammo text.
		CurrentWeapon ();

		HealthBar ();

        // Runs before any movement below, so notHidden describes where the panel ended up last
        // frame.
        NotHiddenCheck();

		// Pausing requests a hide, but the aiming block right after clears returningPos, so a
		// pause while still aiming leaves the panel shown.
		if (pauze.pauzed || pauze.softPauzed) {
			returningPos = true;
		}


		if (weaponControl.isAiming) {
			// Cancels any pending DelayDisappear, so a hide scheduled when aiming last stopped
			// cannot fire mid-aim; this runs on every aiming frame.
			StopAllCoroutines ();
			returningPos = false;
			if (myTransform.localPosition != showPos) {
				// MoveTowards never overshoots its target; at 2000 units per second and 60 fps
				// each step is about 33 units.
				myTransform.localPosition = Vector3.MoveTowards (myTransform.localPosition, showPos, 2000 * Time.deltaTime);
			} else {
				// Unity's Vector3 equality allows a small tolerance, so a position that is merely
				// close counts as arrived; this assignment snaps it to the exact value.
				myTransform.localPosition = showPos;
			}
		}

		// Feeding isActive here is what starts the delayed hide, because the setter reacts only on
		// the frame aiming turns off.
		if (weaponControl.isAiming) {
			isActive = true;
		} else {
			isActive = false;
		}


		// Slides out at the same speed as showing. returningPos stays raised until the position
		// compares equal to hidePos, then clears so later frames skip this block.
		if (returningPos) {
			if (myTransform.localPosition != hidePos) {
				myTransform.localPosition = Vector3.MoveTowards (myTransform.localPosition, hidePos, 2000 * Time.deltaTime);
			} else {
				// Snap to the exact hidePos, then drop the request.
				myTransform.localPosition = hidePos;
				returningPos = false;
			}
		}

		// Checked last, so an active interaction raises returningPos for the next frame. If aiming
		// is still on then, the aiming block clears it again before the slide-out runs.
		if (interact.interactionIsActive) {
			returningPos = true;
		}

	}

	/// <summary>
	/// Picks the branch for the active slot's id, leaves exactly one equipped flag true, writes
	/// both labels, then syncs every icon to its flag. Branch order matters: ids 1, 2 and 3 are
	/// tested before the branch for ids at or below zero, and the rest follow. An id with no branch
	/// leaves flags and labels as they were.
	/// </summary>
	void CurrentWeapon () {

		if (ProgressManager.instance.data.slot01Weapon == 1 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 1 && weaponControl.weaponSwitched) {
			
			NoneEquiped = false;
			PPKEquiped = true;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            // Magazine count padded to two digits with one leading zero below ten: 7 shows as
            // "07", 12 as "12".
            if (ProgressManager.instance.data.PPK_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.PPK_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.PPK_CurrentAmmo.ToString();
            }
            
			// Reserve padded to three digits, and the three tests cover every value: 5 gives
			// "005", 42 gives "042", 150 gives "150". The same martinShots_Total reserve is also
			// shown for id 10.
			if (ProgressManager.instance.data.martinShots_Total < 100 && ProgressManager.instance.data.martinShots_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.martinShots_Total.ToString ();
			} else if (ProgressManager.instance.data.martinShots_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.martinShots_Total.ToString ();
			} else if (ProgressManager.instance.data.martinShots_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 2 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 2 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = true;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.M1_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.M1_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.M1_CurrentAmmo.ToString();
            }

			// luisBullets_Total is the reserve shown for both id 2 and id 11.
			if (ProgressManager.instance.data.luisBullets_Total < 100 && ProgressManager.instance.data.luisBullets_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.luisBullets_Total.ToString ();
			} else if (ProgressManager.instance.data.luisBullets_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.luisBullets_Total.ToString ();
			} else if (ProgressManager.instance.data.luisBullets_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString ();
			}


		} else if (ProgressManager.instance.data.slot01Weapon == 3 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 3 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = true;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;
			// Id 3 shows fixed "1" and "0" rather than counts.
			magAmmo.text = "1";
			totalAmmo.text = "0";

		} else if (ProgressManager.instance.data.slot01Weapon <= 0 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon <= 0 && weaponControl.weaponSwitched) {

			// Reached for any id at or below zero, such as 0, -1 or -3, because ids 1 to 3 were
			// taken above; both labels are set to a single space.
			NoneEquiped = true;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;
			magAmmo.text = " ";
			totalAmmo.text = " ";


		} else if (ProgressManager.instance.data.slot01Weapon == 4 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 4 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = true;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.blunderbuss_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.blunderbuss_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.blunderbuss_CurrentAmmo.ToString();
            }

			// bobShells_Total is the reserve shown for both id 4 and id 6.
			if (ProgressManager.instance.data.bobShells_Total < 100 && ProgressManager.instance.data.bobShells_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.bobShells_Total.ToString ();
			} else if (ProgressManager.instance.data.bobShells_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.bobShells_Total.ToString ();
			} else if (ProgressManager.instance.data.bobShells_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString ();
			}


		} else if (ProgressManager.instance.data.slot01Weapon == 5 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 5 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = true;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.revolver_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.revolver_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.revolver_CurrentAmmo.ToString();
            }

			// hanzRounds_Total is the reserve shown for both id 5 and id 8.
			if (ProgressManager.instance.data.hanzRounds_Total < 100 && ProgressManager.instance.data.hanzRounds_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.hanzRounds_Total.ToString ();
			} else if (ProgressManager.instance.data.hanzRounds_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.hanzRounds_Total.ToString ();
			} else if (ProgressManager.instance.data.hanzRounds_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString ();
			}


		} else if (ProgressManager.instance.data.slot01Weapon == 6 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 6 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = true;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.shotgun_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.shotgun_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.shotgun_CurrentAmmo.ToString();
            }

			if (ProgressManager.instance.data.bobShells_Total < 100 && ProgressManager.instance.data.bobShells_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.bobShells_Total.ToString ();
			} else if (ProgressManager.instance.data.bobShells_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.bobShells_Total.ToString ();
			} else if (ProgressManager.instance.data.bobShells_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 7 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 7 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = true;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.crossbow_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.crossbow_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.crossbow_CurrentAmmo.ToString();
            }

			// sigwardBolts_Total is read only by this branch.
			if (ProgressManager.instance.data.sigwardBolts_Total < 100 && ProgressManager.instance.data.sigwardBolts_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.sigwardBolts_Total.ToString ();
			} else if (ProgressManager.instance.data.sigwardBolts_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.sigwardBolts_Total.ToString ();
			} else if (ProgressManager.instance.data.sigwardBolts_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.sigwardBolts_Total.ToString ();
			}


		} else if (ProgressManager.instance.data.slot01Weapon == 8 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 8 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = true;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.rifle_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.rifle_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.rifle_CurrentAmmo.ToString();
            }

			if (ProgressManager.instance.data.hanzRounds_Total < 100 && ProgressManager.instance.data.hanzRounds_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.hanzRounds_Total.ToString ();
			} else if (ProgressManager.instance.data.hanzRounds_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.hanzRounds_Total.ToString ();
			} else if (ProgressManager.instance.data.hanzRounds_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 9 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 9 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = true;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            // For id 9 the first label shows traps_Holding, and the reserve comes from
            // traps_total.
            if (ProgressManager.instance.data.traps_Holding < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.traps_Holding.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.traps_Holding.ToString();
            }

			if (ProgressManager.instance.data.traps_total < 100 && ProgressManager.instance.data.traps_total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.traps_total.ToString ();
			} else if (ProgressManager.instance.data.traps_total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.traps_total.ToString ();
			} else if (ProgressManager.instance.data.traps_total > 99) {
				totalAmmo.text = ProgressManager.instance.data.traps_total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 10 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 10 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = true;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.dualPistols_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.dualPistols_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.dualPistols_CurrentAmmo.ToString();
            }

			// Shares the martinShots_Total reserve with id 1.
			if (ProgressManager.instance.data.martinShots_Total < 100 && ProgressManager.instance.data.martinShots_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.martinShots_Total.ToString ();
			} else if (ProgressManager.instance.data.martinShots_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.martinShots_Total.ToString ();
			} else if (ProgressManager.instance.data.martinShots_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 11 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 11 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = true;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;

            if (ProgressManager.instance.data.LMG_CurrentAmmo < 10)
            {
                magAmmo.text = "0" + ProgressManager.instance.data.LMG_CurrentAmmo.ToString();
            }
            else
            {
                magAmmo.text = ProgressManager.instance.data.LMG_CurrentAmmo.ToString();
            }

			// Shares the luisBullets_Total reserve with id 2.
			if (ProgressManager.instance.data.luisBullets_Total < 100 && ProgressManager.instance.data.luisBullets_Total > 9) {
				totalAmmo.text = "0" + ProgressManager.instance.data.luisBullets_Total.ToString ();
			} else if (ProgressManager.instance.data.luisBullets_Total < 10) {
				totalAmmo.text = "00" + ProgressManager.instance.data.luisBullets_Total.ToString ();
			} else if (ProgressManager.instance.data.luisBullets_Total > 99) {
				totalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString ();
			}

		} else if (ProgressManager.instance.data.slot01Weapon == 12 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 12 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = true;
			// Ids 12 and 13 have no counts, so both labels are set to a single space.
			magAmmo.text = " ";
			totalAmmo.text = " ";

		} else if (ProgressManager.instance.data.slot01Weapon == 13 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 13 && weaponControl.weaponSwitched) {


			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = true;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = false;
			swordShieldEquiped = false;
			magAmmo.text = " ";
			totalAmmo.text = " ";

		} else if (ProgressManager.instance.data.slot01Weapon == 14 && !weaponControl.weaponSwitched || ProgressManager.instance.data.slot02Weapon == 14 && weaponControl.weaponSwitched) {

			NoneEquiped = false;
			PPKEquiped = false;
			M1Equiped = false;
			saberEquiped = false;
			blunderbussEquiped = false;
			shotgunEquiped = false;
			rifleEquiped = false;
			revolverEquiped = false;
			shotgunEquiped = false;
			crossbowEquiped = false;
			trapEquiped = false;
			hammerEquiped = false;
			lmgEquiped = false;
			dualPistolsEquiped = false;
			javelinEquiped = true;
			swordShieldEquiped = false;
			// The javelin label is javelin_Holding with one leading zero, and the reserve label is
			// a single space.
			magAmmo.text = "0" + ProgressManager.instance.data.javelin_Holding.ToString ();
			totalAmmo.text = " ";

		}


		// Each icon follows its own flag. The branches above leave at most one flag true, so at
		// most one icon is visible.
		if (PPKEquiped) {
			PPKIcon.SetActive (true);
		} else {
			PPKIcon.SetActive (false);
		}

		if (M1Equiped) {
			M1Icon.SetActive (true);
		} else {
			M1Icon.SetActive (false);
		}

		if (NoneEquiped) {
			noneIcon.SetActive (true);
		} else {
			noneIcon.SetActive (false);
		}

		if (saberEquiped) {
			saberIcon.SetActive (true);
		} else {
			saberIcon.SetActive (false);
		}

		if (blunderbussEquiped) {
			blunderbussIcon.SetActive (true);
		} else {
			blunderbussIcon.SetActive (false);
		}

		if (shotgunEquiped) {
			shotgunIcon.SetActive (true);
		} else {
			shotgunIcon.SetActive (false);
		}

		if (rifleEquiped) {
			rifleIcon.SetActive (true);
		} else {
			rifleIcon.SetActive (false);
		}

		if (revolverEquiped) {
			revolverIcon.SetActive (true);
		} else {
			revolverIcon.SetActive (false);
		}

		if (shotgunEquiped) {
			shotgunIcon.SetActive (true);
		} else {
			shotgunIcon.SetActive (false);
		}

		if (crossbowEquiped) {
			crossbowIcon.SetActive (true);
		} else {
			crossbowIcon.SetActive (false);
		}

		if (trapEquiped) {
			trapIcon.SetActive (true);
		} else {
			trapIcon.SetActive (false);
		}

		if (dualPistolsEquiped) {
			dualPisolsIcon.SetActive (true);
		} else {
			dualPisolsIcon.SetActive (false);
		}

		if (hammerEquiped) {
			hammerIcon.SetActive (true);
		} else {
			hammerIcon.SetActive (false);
		}

		if (lmgEquiped) {
			lmgIcon.SetActive (true);
		} else {
			lmgIcon.SetActive (false);
		}

		if (swordShieldEquiped) {
			swordShieldIcon.SetActive (true);
		} else {
			swordShieldIcon.SetActive (false);
		}

		if (javelinEquiped) {
			javelinIcon.SetActive (true);
		} else {
			javelinIcon.SetActive (false);
		}

	}

	/// <summary>
	/// General targeting. While aiming, it casts up to 40 units along rayOrigin.forward, only
	/// against the Default, EnemyLayer and Block layers; when not aiming, targeted is cleared.
	/// </summary>
	void Target () {
		if (targeted) {
			targetIcon.SetActive (true);
		} else {
			targetIcon.SetActive (false);
		}

		// Debug.DrawRay only draws a debug line and has no effect on the hit test.
		Debug.DrawRay (rayOrigin.position, rayOrigin.forward * 25, Color.magenta);
		if (weaponControl.isAiming) {

			// The first collider on those layers decides the result, so a wall on Default in front
			// of an enemy keeps targeted false.
			if (Physics.Raycast (rayOrigin.position, rayOrigin.forward, out target, 40, LayerMask.GetMask ("Default", "EnemyLayer", "Block"))) {
				// A hit counts when its object is tagged Enemy or has one of the listed object
				// names; any other collider clears targeted.
				if (target.collider.gameObject.tag == "Enemy" || target.collider.gameObject.name == "Root" || target.collider.gameObject.name == "Head" || target.collider.gameObject.name == "Block" || target.collider.gameObject.name == "JackBox" || target.collider.gameObject.name == "GlassHead" || target.collider.gameObject.name == "Spine01" || target.collider.gameObject.name == "UpperArm.L" || target.collider.gameObject.name == "UpperArm.R" || target.collider.gameObject.name == "BodyTop" || target.collider.gameObject.name == "BossTop" || target.collider.gameObject.name == "Barbara(Clone)") {
					targeted = true;
				} else
					targeted = false;
			} else
				targeted = false;
		} else
			targeted = false;

	}

	/// <summary>
	/// Melee reach is 1 unit from rayOriginMelee with no layer mask, so the default raycast layers
	/// apply and any nearer collider blocks the check.
	/// </summary>
	void MeleeTarget () {
		if (targeted) {
			targetIcon.SetActive (true);
		} else {
			targetIcon.SetActive (false);
		}

		Debug.DrawRay (rayOriginMelee.position, rayOriginMelee.forward * 1, Color.magenta);
		if (weaponControl.isAiming) {

			if (Physics.Raycast (rayOriginMelee.position, rayOriginMelee.forward, out target, 1)) {
				if (target.collider.gameObject.tag == "Enemy" || target.collider.gameObject.name == "Root" || target.collider.gameObject.name == "Head" || target.collider.gameObject.name == "Block" || target.collider.gameObject.name == "JackBox" || target.collider.gameObject.name == "GlassHead" || target.collider.gameObject.name == "Spine01" || target.collider.gameObject.name == "UpperArm.L" || target.collider.gameObject.name == "UpperArm.R" || target.collider.gameObject.name == "BodyTop" || target.collider.gameObject.name == "BossTop" || target.collider.gameObject.name == "Barbara(Clone)") {
					targeted = true;
				} else
					targeted = false;
			} else
				targeted = false;
		} else
			targeted = false;

	}

	/// <summary>
	/// The fireball ray runs 40 units from rayOriginFireBall with no layer mask, so colliders on
	/// any default raycast layer can block it.
	/// </summary>
	void FireBallTarget () {
		if (targeted) {
			targetIcon.SetActive (true);
		} else {
			targetIcon.SetActive (false);
		}

		Debug.DrawRay (rayOriginFireBall.position, rayOriginFireBall.forward * 25, Color.magenta);
		if (weaponControl.isAiming) {

			if (Physics.Raycast (rayOriginFireBall.position, rayOriginFireBall.forward, out target, 40)) {
				if (target.collider.gameObject.tag == "Enemy" || target.collider.gameObject.name == "Root" || target.collider.gameObject.name == "Head" || target.collider.gameObject.name == "Block" || target.collider.gameObject.name == "JackBox" || target.collider.gameObject.name == "GlassHead" || target.collider.gameObject.name == "Spine01" || target.collider.gameObject.name == "UpperArm.L" || target.collider.gameObject.name == "UpperArm.R" || target.collider.gameObject.name == "BodyTop" || target.collider.gameObject.name == "BossTop" || target.collider.gameObject.name == "Barbara(Clone)") {
					targeted = true;
				} else
					targeted = false;
			} else
				targeted = false;
		} else
			targeted = false;

	}

	/// <summary>
	/// Same test as Target, cast from rayOriginDualPistols, which Awake never looks up, so it must
	/// be assigned.
	/// </summary>
	void DualPistolTarget () { // DUAL PISTOLS TARGETING 
		if (targeted) {
			targetIcon.SetActive (true);
		} else {
			targetIcon.SetActive (false);
		}

		Debug.DrawRay (rayOriginDualPistols.position, rayOriginDualPistols.forward * 25, Color.magenta);
		if (weaponControl.isAiming) {

			if (Physics.Raycast (rayOriginDualPistols.position, rayOriginDualPistols.forward, out target, 40, LayerMask.GetMask ("Default", "EnemyLayer", "Block"))) {
				if (target.collider.gameObject.tag == "Enemy" || target.collider.gameObject.name == "Root" || target.collider.gameObject.name == "Head" || target.collider.gameObject.name == "Block" || target.collider.gameObject.name == "JackBox" || target.collider.gameObject.name == "GlassHead" || target.collider.gameObject.name == "Spine01" || target.collider.gameObject.name == "UpperArm.L" || target.collider.gameObject.name == "UpperArm.R" || target.collider.gameObject.name == "BodyTop" || target.collider.gameObject.name == "BossTop" || target.collider.gameObject.name == "Barbara(Clone)") {
					targeted = true;
				} else
					targeted = false;
			} else
				targeted = false;
		} else
			targeted = false;

	}

	/// <summary>
	/// Same test as Target, cast from rayOriginLMG, which must also be assigned in the Inspector.
	/// </summary>
	void LMGTarget () {
		if (targeted) {
			targetIcon.SetActive (true);
		} else {
			targetIcon.SetActive (false);
		}

		Debug.DrawRay (rayOriginLMG.position, rayOriginLMG.forward * 25, Color.magenta);
		if (weaponControl.isAiming) {

			if (Physics.Raycast (rayOriginLMG.position, rayOriginLMG.forward, out target, 40, LayerMask.GetMask ("Default", "EnemyLayer", "Block"))) {
				if (target.collider.gameObject.tag == "Enemy" || target.collider.gameObject.name == "Root" || target.collider.gameObject.name == "Head" || target.collider.gameObject.name == "Block" || target.collider.gameObject.name == "JackBox" || target.collider.gameObject.name == "GlassHead" || target.collider.gameObject.name == "Spine01" || target.collider.gameObject.name == "UpperArm.L" || target.collider.gameObject.name == "UpperArm.R" || target.collider.gameObject.name == "BodyTop" || target.collider.gameObject.name == "BossTop" || target.collider.gameObject.name == "Barbara(Clone)") {
					targeted = true;
				} else
					targeted = false;
			} else
				targeted = false;
		} else
			targeted = false;

	}

	void HealthBar () {
		// Width is fixed at 16, and height is floor(0.24 × PlayerHealth) doubled, so it grows in
		// steps of 2. Health 60 gives floor(14.4) = 14 and a height of 28; health 37 gives 8 and a
		// height of 16.
		lifeBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (16, Mathf.Floor (0.240f * ProgressManager.instance.data.PlayerHealth) * 2);
	}

	/// <summary>
	/// Started by the isActive setter. WaitForSeconds counts scaled time, and after two seconds
	/// returningPos is raised so Update slides the panel out. StopAllCoroutines in Update ends it
	/// early if aiming resumes.
	/// </summary>
	IEnumerator DelayDisappear () {

		yield return new WaitForSeconds (2f);
		returningPos = true;

	}

    /// <summary>
    /// notHidden is true whenever the panel is away from hidePos, including mid-slide in either
    /// direction. It uses the same tolerant Vector3 comparison as Update.
    /// </summary>
    void NotHiddenCheck()
    {
        if (myTransform.localPosition != hidePos)
        {
            notHidden = true;
        }
        else
        {
            notHidden = false;
        }
    }

	/// <summary>
	/// Public, and refreshed each frame by NotHiddenCheck before the panel moves.
	/// </summary>
	public bool notHidden;

	/// <summary>
	/// Set in Awake from the PersistenceManager-tagged object; its pauzed and softPauzed flags
	/// raise returningPos.
	/// </summary>
	PauzeGame pauze;
}
