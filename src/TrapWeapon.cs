/*
 * Drives the player's trap item. While a trap is held it keeps the animator in the equipM1 pose,
 * lets the Action key start the place animation and spawns the trap partway through it. While
 * empty it waits for Action, Reload or Sprint to ready another. Counts live in ProgressManager
 * data: entering an EquipTrap state moves one trap from traps_total into traps_Holding, and
 * SetTrap sets traps_Holding back to 0.
 */
using UnityEngine;

public class TrapWeapon : MonoBehaviour {
	private Animator anim;
	private GameObject player;
	private WeaponControl weapon;
	private Settings settings;
	private PauzeGame pauze;
	private Transform rayPoint;
	private AudioSource audioSource;
	public AudioClip placeSound;
	public AudioClip equipSound;
	
	private bool canPlace;
	private float timer;
	
	public GameObject trapPrefab;
	
	private bool trapReady;
	
	private SkinnedMeshRenderer graphics;
	
	private TrapHolster holster;
	
	private bool spaceOkay;
	private RaycastHit rayHit;
	
	private void Start () {
		player = GameObject.FindWithTag("Player");
		anim = player.GetComponentInChildren<Animator>();
		weapon = player.GetComponent<WeaponControl>();
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		pauze = settings.GetComponent<PauzeGame>();
		audioSource = GetComponent<AudioSource>();
		graphics = GetComponentInChildren<SkinnedMeshRenderer>();
		holster = weapon.holsteredTrap.GetComponent<TrapHolster>();
		
		rayPoint = GameObject.FindWithTag("RayCastPoint").transform;
		
		// The trap mesh is shown only if a trap is already held when the scene starts.
		if (ProgressManager.instance.data.traps_Holding > 0) {
			if (!graphics.enabled) {
				graphics.enabled = true;
			}
			trapReady = true;
		}
		else {
			if (graphics.enabled) {
				graphics.enabled = false;
			}
			trapReady = false;
		}
	}
	
	private void Update () {
		if (!trapReady) {
			if (anim.GetBool("equipSword") || anim.GetBool("equipPPK") || anim.GetBool("equipM1")) {
				anim.SetBool("equipSword", false);
				anim.SetBool("equipPPK", false);
				anim.SetBool("equipM1", false);
			}
			
			if (graphics.enabled) {
				graphics.enabled = false;
			}
		}
		else {
			// With a trap ready, the animator is held in the equipM1 pose and the other equip
			// flags are cleared.
			if (!anim.GetBool("equipM1")) {
				anim.SetBool("equipSword", false);
				anim.SetBool("equipPPK", false);
				anim.SetBool("equipM1", true);
			}
			
			if (!graphics.enabled) {
				graphics.enabled = true;
			}
		}
		
		if (!pauze.pauzed && !pauze.softPauzed) {
			if (trapReady) {
				Place();
				PlaceTimer();
			}
			else {
				ReloadTrap();
			}
		}
		
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("EquipTrapNow") || anim.GetCurrentAnimatorStateInfo(0).IsName("EquipTrap")) {
			// A trap is taken from reserve while the equip animation plays; the == 0 check limits
			// this to once per equip.
			if (ProgressManager.instance.data.traps_Holding == 0) {
				ProgressManager.instance.data.traps_Holding = 1;
				ProgressManager.instance.data.traps_total--;
			}
		}
		
		// Anything within 0.5 units ahead of the ray point, except on the enemy and Ignore Raycast
		// layers, blocks placement.
		if (Physics.Raycast(rayPoint.position, rayPoint.forward, out rayHit, 0.5f, ~LayerMask.GetMask(new string[] {"EnemyLayer", "Ignore Raycast"}))) {
			spaceOkay = false;
		}
		else {
			spaceOkay = true;
		}
		
		// A held trap whose mesh is hidden marks the weapon ready again.
		if (ProgressManager.instance.data.traps_Holding == 1 && !graphics.enabled) {
			trapReady = true;
		}
	}
	
	private void Place () {
		// First phase: on Action, while aiming in a settled Aim state with room ahead, trigger the
		// place animation and return. The trap itself appears in the second phase.
		if (weapon.isAiming && canPlace) {
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0)) {
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap")) {
					if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") && spaceOkay) {
						if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")) {
							if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Placing")) {
								if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("TrapReload") && !anim.IsInTransition(0)) {
									if (Input.GetKeyDown(settings.keys["Action"])) {
										if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit")) {
											if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide")) {
												anim.SetTrigger("Shoot");
												audioSource.pitch = Random.Range(0.9f, 1.1f);
												return;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		if (anim.GetCurrentAnimatorStateInfo(0).IsName("Trap_Place")) {
			// Spawns once the place clip is 45% through; clearing canPlace and trapReady stops
			// repeat spawns on later frames of the clip.
			if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f && !anim.IsInTransition(0)) {
				if (canPlace && trapReady) {
					holster.SetScene();
					
					canPlace = false;
					trapReady = false;
					
					SetTrap();
				}
			}
		}
	}
	
	private void ReloadTrap () {
		if (weapon.isAiming) {
			if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0)) {
				if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit")) {
					if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide")) {
						// Readying needs a trap in reserve; the count itself changes when the
						// EquipTrap state is entered in Update.
						if (ProgressManager.instance.data.traps_total > 0) {
							if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Placing")) {
								if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap")) {
									if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("TrapReload")) {
										if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold")) {
											if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Reload"]) || Input.GetKeyDown(settings.keys["Sprint"])) {
												trapReady = true;
												
												anim.SetTrigger("TrapReady");
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	private void PlaceTimer () {
		// canPlace returns after more than 1 second of unpaused frames with a trap ready. It
		// starts false, so the first placement also waits.
		if (!canPlace) {
			timer += Time.deltaTime;
			
			if (timer > 1.0f) {
				timer = 0;
				
				canPlace = true;
			}
		}
	}
	
	public void SetTrap () {
		ProgressManager.instance.data.traps_Holding = 0;
		
		// The trap faces the player's yaw plus 90 degrees and sits at this object's x and z, 0.75
		// below the player's pivot.
		Quaternion weaponRot = Quaternion.Euler(new Vector3(player.transform.eulerAngles.x, player.transform.eulerAngles.y + 90.0f, player.transform.eulerAngles.z));
		Instantiate(trapPrefab, new Vector3(transform.position.x, player.transform.position.y - 0.75f, transform.position.z), weaponRot);
		audioSource.PlayOneShot(placeSound);
		
		ProgressManager.instance.data.trapsSpent++;
	}
}
