/*
 * Handles the player's context action once per frame, after all Update calls. It first returns
 * early while the animator's base layer is in a blocking state, while combat or movement flags are
 * set, while an earlier interaction is still flagged active, or while the player is not on a
 * surface. On the frame the Action key goes down, it casts rays in a fixed order from the player:
 * down for traps, javelins, items and interactables, up and forward for javelins, then forward
 * from this object for everything else. It routes the hit by tag and GameObject name to the
 * matching component. Most branches reset the animator's locomotion parameters, block the
 * equipment menu, and then pause, start a scene-fade coroutine, set a ProgressManager flag or set
 * interactionIsActive. The shared RaycastHit field interactWhat is overwritten by each probe, so
 * every branch reads the hit of the probe just above it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using header = Utilities.EnumHeaders;

public partial class Interaction : MonoBehaviour
{
	/// <summary>
	/// Runs after every Update in the frame, so the animator has already been updated when its
	/// base-layer state tags are read below. The method is one long chain of early returns followed
	/// by key-driven dispatch. Any branch that returns ends the frame's work; any branch that does
	/// not return lets execution fall into the checks that follow.
	/// </summary>
	void LateUpdate () 
	{
		// Slide and ram states exit before anything else, including the active-interaction check
		// below. GetKeyDown is only true on the frame the key goes down, so a press made during
		// these states is dropped for good rather than queued.
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag ("Slide")
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag ("RamAttack")
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag ("Ramming")) {
			return;
		}
		// Any one of these conditions cancels interaction for this frame. Setting disabled on this
		// component, as the trident branch near the end does, therefore mutes every interaction
		// until something sets it back. pressingBack and weaponControl.swapping are read as they
		// stand at this point in the frame.
		if (weaponControl.isAiming
		    || movement.quickTurning
		    || disabled
		    || weaponControl.isReloading
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag ("Swap") // Stop interaction when weapon is swapped
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag ("SwapHold")
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge")
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack")
		    || pressingBack
		    || anim.GetCurrentAnimatorStateInfo(0).IsTag ("Block") // Blocking interaction
		    || weaponControl.swapping) 
		{
			return;
		}
		if (anim.GetCurrentAnimatorStateInfo(0).IsTag ("Ramming") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
		{
			return;
		}
		
		// While an interaction started here is still running, input is ignored. Nothing in this
		// method sets interactionIsActive back to false, so the activated component or other code
		// has to clear it. Until then every later press is swallowed here.
		if (interactionIsActive == true)
		{
			if (!playerUI.GetComponent<EquipmentMenu>().canOpenMenu)
			{
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
			}
			return;
		}
		
		// Interaction happens only on a surface. Any jump state other than OnSurface returns, so a
		// press made in mid-air is discarded, not deferred to the landing.
		if (attributes.jumpState != header.jumpStateEnum.OnSurface)
			return;

		// settings.keys is looked up with the binding name "Action". Because GetKeyDown is true
		// for a single frame per press, the dispatch below runs at most once per press.
		if (Input.GetKeyDown(settings.keys ["Action"]))
		{
			// Downward probe of 5 units from the player's pivot, for things lying underfoot. The
			// && short-circuits, so the collider is only read when the ray actually hits. A trap
			// returns at once, which gives a trap beneath the player priority over every other
			// target.
			if (Physics.Raycast (player.transform.position, Vector3.down, out interactWhat, 5f) && interactWhat.collider.tag == "Trap")
			{
				interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartTrapPickup();
				
				// Each successful pickup sets interactionIsActive, blocks the equipment menu and
				// pauses, then returns, so no later probe can act on the same press.
				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				pauze.pauzeOn();
				return;
			}
		
			// The downward ray is cast again for each tag test, with the same origin, direction
			// and length. GetComponentInParent searches the collider's own object first and then
			// its ancestors, so the FlyingJavelin script may sit above the tagged collider.
			if (Physics.Raycast (player.transform.position, Vector3.down, out interactWhat, 5f) && interactWhat.collider.tag == "Javelin")
			{
				interactWhat.collider.gameObject.GetComponentInParent<FlyingJavelin>().TakeJavelin();
				
				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				pauze.pauzeOn();
				return;
			}
			
			// Upward probe for a javelin above the player. Its length scales with
			// interactionDistance: with an interactionDistance of 2 the ray reaches 3 units.
			if (Physics.Raycast (player.transform.position, Vector3.up, out interactWhat, interactionDistance * 1.5f) && interactWhat.collider.tag == "Javelin")
			{
				interactWhat.collider.gameObject.GetComponentInParent<FlyingJavelin>().TakeJavelin();

				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				pauze.pauzeOn();
				return;
			}
			
			// The last javelin probe looks along the player's facing, over exactly
			// interactionDistance, before any other forward target is considered.
			if (Physics.Raycast (player.transform.position, player.transform.forward, out interactWhat, interactionDistance) && interactWhat.collider.tag == "Javelin") 
			{
				interactWhat.collider.gameObject.GetComponentInParent<FlyingJavelin>().TakeJavelin();

				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				pauze.pauzeOn();
				return;
			}
			
			// Items under the player are told apart by ItemIdentity.WhatItem. An item whose type
			// matches none of these branches does nothing. Because the probes that follow are
			// else-if branches of this if, the forward probe is also skipped that frame.
			if (Physics.Raycast (player.transform.position, Vector3.down, out interactWhat, 5f) && interactWhat.collider.tag == "Item") 
			{
				// If it's pistol ammo
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.PistolAmmo)
				{
					// Pistol ammo, M1 ammo and health packs on the ground use the Ground or plain
					// variants without calling pauzeOn here. The other ground items below do
					// pause.
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPistolAmmoPickupGround();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					return;
				}
				// Whatif it's M1 ammo
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.M1Ammo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartM1AmmoPickupGround();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					return;
				}
				// BOB AMMO
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.BobAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartBobShellsPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				// HANZ AMMO
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.HanzAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartHanzAmmoPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				// BOLT AMMO
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.BoltAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartBoltAmmoPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				
				//If it's health
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.HealthPack)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartHealItemPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					return;
				}
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.PulseMeter)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPulseMeterPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.THandle)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupTHandle();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;	
					pauze.pauzeOn();
					return;
				}
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.toothWheelBag)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupTWBag();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;	
					pauze.pauzeOn();
					return;
				}
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.DollLeg)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartDollLegPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;	
					pauze.pauzeOn();
					return;
				}
				else if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.WoodenBook)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartWoodenBookPickUp();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					// The red wooden book also records redWoodenBookTaken in ProgressManager,
					// right after its pickup has started and the game has paused.
					ProgressManager.instance.data.redWoodenBookTaken = true;
					return;
				}
			}

			else if (Physics.Raycast (player.transform.position, Vector3.down, out interactWhat, 5f) && interactWhat.collider.tag == "Interactable") 
			{
				// Reached only when the downward ray did not hit an Item. Interactable colliders
				// underfoot are told apart by GameObject name. An unmatched name does nothing here
				// and, as with items, keeps the forward probe from running this frame.
				if(interactWhat.collider.gameObject.name == "BottleDialogueCollider")
				{
					// Zeroing inputV and inputH and clearing sprinting puts the animator's
					// movement parameters back to idle values before the interaction begins. This
					// same trio opens almost every branch in the method.
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					interactionIsActive = true;
					 // The bottle dialogue sets interactionIsActive, but it does not pause and
					 // does not block the equipment menu from this branch.
					 interactWhat.collider.GetComponent<BottleDialogue>().Activate();
					
					return;
				}
				else if(interactWhat.collider.gameObject.name == "DeadDollInteraction")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					// The doll collider shows its text, marks its own DeadDollInteraction as
					// activated and pauses. Unlike the bottle, it leaves interactionIsActive
					// unchanged.
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					interactWhat.collider.GetComponent<DeadDollInteraction>().activated = true;
					pauze.pauzeOn();
					
					return;
				}
				else if(interactWhat.collider.gameObject.name == "EliseNote")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					interactionIsActive = true;
					// The note component's Activate runs with interactionIsActive already set and
					// is followed by a pause.
					interactWhat.collider.GetComponent<BookAndNote>().Activate();
					pauze.pauzeOn();
					
					return;
				}
			
			else if(interactWhat.collider.gameObject.name == "NoteDialogueCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				interactionIsActive = true;
				 // A note found underfoot pauses after activating. The forward
				 // NoteDialogueCollider branch further down activates the same component type
				 // without pausing.
				 interactWhat.collider.GetComponent<GenericNoteInteraction>().Activate();
				pauze.pauzeOn();
				
				return;
			}
			}
			
			else if (Physics.Raycast (transform.position, transform.forward, out interactWhat, interactionDistance)) 
		{
			// Forward probe from this component's own transform, not player.transform as used by
			// the probes above. From here on the code is a series of independent ifs keyed on the
			// hit's name. Branches without a return let execution continue into later name checks
			// in the same frame.
			if (interactWhat.collider.tag == "Interactable") 
			{

				if(interactWhat.collider.gameObject.name == "HeadStatue01")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					// Each head statue reads its own bust hat value. At 0, it writes a start and
					// end range into the ActivateTextAtLine on the statue or an ancestor before
					// calling ActivateText, so the range shown is this one rather than whatever
					// the component held before. Any other value calls the matching
					// BackstageWallPuzzle.RemoveBustHat method, without pausing.
					if (ProgressManager.instance.data.bust01Hat == 0)
					{
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().startLine = 272;
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().endLine = 273;
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine>().ActivateText();
						pauze.pauzeOn();
					}
					else
					{
						interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().RemoveBustHat01();
					}
					return;
				}
				else if(interactWhat.collider.gameObject.name == "HeadStatue02")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					if (ProgressManager.instance.data.bust02Hat == 0)
					{
						interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().startLine = 275;
						interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().endLine = 276;
						interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().ActivateText ();
						pauze.pauzeOn();
					}
					else
						{
							interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().RemoveBustHat02();
						}
					return;
				}
				else if(interactWhat.collider.gameObject.name == "HeadStatue03")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					if (ProgressManager.instance.data.bust03Hat == 0)
					{
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().startLine = 269;
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine> ().endLine = 270;
					interactWhat.collider.GetComponentInParent<ActivateTextAtLine>().ActivateText();
						pauze.pauzeOn();
					}
					else
						{
							interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().RemoveBustHat03();
						}
					return;
				}
				else if(interactWhat.collider.gameObject.name == "Ladder")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					// The ladder uses SoftPauzeOn rather than pauzeOn. It has no return, so
					// execution continues through every name check below it in the same frame.
					pauze.SoftPauzeOn();
					interactWhat.collider.GetComponent<Ladder>().Activate();
				}
				else if(interactWhat.collider.gameObject.name == "NoteDialogueCollider")
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					// Facing a note sets interactionIsActive and returns without pausing, unlike
					// the note found underfoot.
					interactionIsActive = true;
					 interactWhat.collider.GetComponent<GenericNoteInteraction>().Activate();
					return;
				}
			}
			// PushCage and the other name checks below run whatever the hit's tag is, so these
			// objects are not required to be tagged Interactable. StartPushing runs without a
			// pause.
			if (interactWhat.collider.gameObject.name == "PushCage")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<PushCage>().StartPushing();
			}
			if (interactWhat.collider.gameObject.name == "CraftTable")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				interactionIsActive = true;
				
				// Any bombCraftState other than 7 goes to the note interaction on the table. At
				// exactly 7, the table's ActivateTextAtLine shows instead. Both paths set
				// interactionIsActive and return.
				if (ProgressManager.instance.data.bombCraftState != 7)
				{
					interactWhat.collider.GetComponent<GenericNoteInteraction>().Activate();
				}
				else
				{
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();	
				}
				
				return;
			}
			
			// Transition doors share one pattern: reset the locomotion parameters, freeze movement
			// with cantMove, block the equipment menu, set the animator's isInteracting flag, then
			// start that door's fade coroutine. The flags are set before StartCoroutine, which
			// runs the coroutine up to its first yield immediately. These branches neither set
			// interactionIsActive nor return.
			if (interactWhat.collider.gameObject.name == "DoorToStockroom01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToStockroom01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToHallway01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToHallway01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToStudy01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToStudyroom01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorBackToLounge01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToLounge01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "KitchenDoor")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToKitchen01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "ElevatorRoom01Door")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToElevatorRoom01Fade ());
			}
			
			// BigDoorToHallway01 leads to a coroutine of its own, ToHallway01Fade_BigDoor,
			// separate from the one started by DoorToHallway01.
			if (interactWhat.collider.gameObject.name == "BigDoorToHallway01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToHallway01Fade_BigDoor ());
			}
			
			if (interactWhat.collider.gameObject.name == "StairsDoorUp01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToStairsUp01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "StairsDoorDown01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToStairsDown01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToBathroom01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToBathroom01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToFunGate")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToFunGateFade ());
			}
			// The second fun-gate door starts ToFunGateFade2 rather than ToFunGateFade. Keep the
			// two names distinct in the scene.
			if (interactWhat.collider.gameObject.name == "DoorToFunGate2")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToFunGateFade2 ());
			}
			
			 if (interactWhat.collider.gameObject.name == "DoorToCountrySide")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				// cantMove is set before the readiness check, so it is set in both outcomes.
				// isInteracting and the fade only start once the door's readyToLeave is true;
				// otherwise the door's text shows under a pause.
				if(interactWhat.collider.GetComponent<DoorToCountrySide>().readyToLeave == false)
				{
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				}
				else
				{
					anim.SetBool ("isInteracting", true);
					StartCoroutine (ToCountrySideFade ());
				}
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToEpicenter")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToEpicenterFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToCorridor01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (Corridor01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToSpaceRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (SpaceRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToCorridor02")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (Corridor02Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToBackStage")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (BackStageFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToOperationRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (OperationRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToCurtainRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (CurtainRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToBoxesRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (BoxesRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "ExitBackStage")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ExitBackStageFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToNightWatch")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (NightWatchFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToClockRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ClockRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToCorridor03")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (Corridor03Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToWarmRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (WarmRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToMakeUpRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (MakeUpRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToDeepCorridor")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepCorridorFade ());
			}
			
			// The gate and the door into the deep corridor start different coroutines: the gate
			// uses DeepCorridorFade02 and the door uses DeepCorridorFade.
			if (interactWhat.collider.gameObject.name == "GateToDeepCorridor")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepCorridorFade02 ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGreenBathroom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GreenBathroomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToSpaRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (SpaRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToWaterHoles")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (WaterHoleFade ());
			}
			
			// The rope behaves as a door, using the same freeze, menu block and animator flag
			// before RopeWaterHoleFade starts.
			if (interactWhat.collider.gameObject.name == "RopeToWaterHoles")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (RopeWaterHoleFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "GateToSanctum")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (SanctumFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "GateToDeepCenter")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepCenterFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "GateToDeepMaze")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepMazeFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToDeepMaze")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepMazeFade02 ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToWaterBoss")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (WaterBossRoomFade ());
			}
			
			// As with the deep corridor, the door and the gate to the water boss room start two
			// different coroutines.
			if (interactWhat.collider.gameObject.name == "GateToWaterBoss")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (WaterBossRoomFade02 ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToEliseRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DoorToEliseFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToBallRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (BallRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToMachineRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (MachineRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToMusicRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (MusicRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToLibrary")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				movement.cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (LibraryFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "SpecialDialogueCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				// Text is activated first, then GenericSpecialInteraction.Activate on the same
				// collider, and only then the pause.
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				interactWhat.collider.GetComponent<GenericSpecialInteraction>().Activate();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "PianoPuzzleCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				// GetComponent yields null when the collider's own object lacks the component. The
				// fallback then searches that object and its ancestors, so the text component may
				// live on a parent. The call below needs one of the two to exist.
				ActivateTextAtLine ins = interactWhat.collider.GetComponent<ActivateTextAtLine>();
				if (ins == null)
				{
					ins = interactWhat.collider.GetComponentInParent<ActivateTextAtLine>();	
				}
				ins.ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "LibraryPuzzleCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				// The leading slash makes GameObject.Find match only a root-level object named
				// LibraryPuzzle. Find also ignores inactive objects.
				GameObject.Find("/LibraryPuzzle").GetComponent<LibraryPuzzle>().Interact();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "MirrorCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				// The make-up menu opens only when both pianoPuzzleDone and makeUp are true;
				// otherwise the mirror's own interaction starts. The pause follows in either case.
				if (ProgressManager.instance.data.pianoPuzzleDone && ProgressManager.instance.data.makeUp)
				{
					GameObject.Find("MakeUpSet").GetComponentInChildren<MakeUpMenu>().OpenMenu();
				}
				else
				{
					interactWhat.collider.GetComponent<GreenBathroomMirror>().StartInteraction();
				}
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "MazeLook")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				// The maze view activates and pauses, but unlike most branches it leaves the
				// equipment menu as it is.
				interactWhat.collider.GetComponent<LookDownMaze>().Activate();
				pauze.pauzeOn();
			}
			
			// readyForStairs gates all four stair entries. A stair start is refused while the
			// animator's base layer is already in a Stairs-tagged state, so a repeated press
			// during a climb changes nothing.
			if (interactWhat.collider.gameObject.name == "StairsTop" && readyForStairs   )
			{
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Stairs") == false) 
				{
					// The player takes the stair object's yaw while keeping this transform's pitch
					// and roll. Its position takes x and y from interactWhat.transform, which is
					// the hit rigidbody's transform when one is attached and the collider's
					// otherwise; z stays the player's own.
					player.transform.eulerAngles = new Vector3 (transform.eulerAngles.x, interactWhat.collider.transform.eulerAngles.y, transform.eulerAngles.z);
					player.transform.position = new Vector3 (interactWhat.transform.position.x, interactWhat.transform.position.y, player.transform.position.z);
					// Making the capsule a trigger stops it colliding physically. Movement and
					// weapons are then disabled and damage is turned off for the climb. The top
					// entry sets playerMovingDown and the bottom entry sets playerMovingUp.
					player.GetComponent<CapsuleCollider>().isTrigger = true;
					player.GetComponent<AlisaMovement>().disabled = true;
					player.GetComponent<WeaponControl>().disabled = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					playerMovingDown = true;
					attributes.invulnerable = true;
					return;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "StairsBottom" && readyForStairs )
			{
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Stairs") == false) 
				{
					player.transform.eulerAngles = new Vector3 (transform.eulerAngles.x, interactWhat.collider.transform.eulerAngles.y, transform.eulerAngles.z);
					player.transform.position = new Vector3 (interactWhat.transform.position.x, interactWhat.transform.position.y, player.transform.position.z);
					player.GetComponent<CapsuleCollider>().isTrigger = true;
					player.GetComponent<AlisaMovement>().disabled = true;
					weaponControl.disabled = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					playerMovingUp = true;
					attributes.invulnerable = true;
					return;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "StairsTop90" && readyForStairs )
			{
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Stairs") == false) 
				{
					player.transform.eulerAngles = new Vector3 (transform.eulerAngles.x, interactWhat.collider.transform.eulerAngles.y, transform.eulerAngles.z);
					// The 90 variants swap which axis is kept: the player's x stays, and y and z
					// come from the stair's transform. The rest of the setup matches the plain top
					// and bottom entries.
					player.transform.position = new Vector3 (player.transform.position.x, interactWhat.transform.position.y, interactWhat.transform.position.z);
					player.GetComponent<CapsuleCollider>().isTrigger = true;
					player.GetComponent<AlisaMovement>().disabled = true;
					player.GetComponent<WeaponControl>().disabled = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					playerMovingDown = true;
					attributes.invulnerable = true;
					return;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "StairsBottom90" && readyForStairs )
			{
				if (anim.GetCurrentAnimatorStateInfo (0).IsTag ("Stairs") == false) 
				{
					player.transform.eulerAngles = new Vector3 (transform.eulerAngles.x, interactWhat.collider.transform.eulerAngles.y, transform.eulerAngles.z);
					player.transform.position = new Vector3 (player.transform.position.x, interactWhat.transform.position.y, interactWhat.transform.position.z);
					player.GetComponent<CapsuleCollider>().isTrigger = true;
					player.GetComponent<AlisaMovement>().disabled = true;
					weaponControl.disabled = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					playerMovingUp = true;
					attributes.invulnerable = true;
					return;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "WaterCollider")
			{
				// goIntoWater picks the direction, and the if and else-if together cover both bool
				// values, so exactly one of the two calls runs. The player becomes a trigger,
				// loses movement and weapons and turns invulnerable before either call, and
				// interactionIsActive then holds off further presses.
				InOutWater waterOption = interactWhat.collider.GetComponent<InOutWater>();
				player.GetComponent<CapsuleCollider>().isTrigger = true;
				player.GetComponent<AlisaMovement>().disabled = true;
				player.GetComponent<WeaponControl>().disabled = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				attributes.invulnerable = true;
				
				
				if (waterOption.goIntoWater == true)
				{
					interactWhat.collider.GetComponent<InOutWater>().GoInWater();
				}
				else if (waterOption.goIntoWater == false)
				{
					interactWhat.collider.GetComponent<InOutWater>().GoOutWater();
				}
				
				interactionIsActive = true;
			}

			if (interactWhat.collider.gameObject.name == "CharlotteDoors")
			{
				// Once cutscene03_2 is recorded, buttonLock and charlotteIsActive are set on the
				// equipment menu, the door's animator opens it and OpeningCharlotte runs. Before
				// that, the game pauses and the manager found by name starts the cutscene instead.
				if (ProgressManager.instance.data.cutscene03_2)
				{
					equipmentMenuScript.buttonLock = true;
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
					interactWhat.transform.GetComponent<Animator>().SetBool("CharlotteIsOpen", true);
					
					playerUI.GetComponent<EquipmentMenu>().charlotteIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;					
					StartCoroutine(OpeningCharlotte());
				}
				else
				{
					pauze.pauzeOn();
					anim.SetFloat ("inputV", 0);
							anim.SetFloat ("inputH", 0);
							anim.SetBool ("sprinting", false);
					GameObject.Find("Cutscene03_2Manager").GetComponent<Cutscene03_2>().StartCutscene();
				}
			}
			
			if (interactWhat.collider.gameObject.name == "MachineEnterance")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				
				// The crawl cutscene starts with neither a pause nor a menu block from this
				// branch.
				interactWhat.collider.GetComponent<MachineCrawl>().StartCutscene();
			}
			
			if (interactWhat.collider.gameObject.name == "ShedDoor")
			{
				// Locked doors record a Locked flag in ProgressManager before showing their text
				// under a pause. Writing true each time means repeated presses leave the flag
				// unchanged. ShedDoor, LibraryDoor, LibraryDoor2 and DoorToLowerCorridor also play
				// lockedSimpleDoorSound; GardenDoor plays none.
				ProgressManager.instance.data.shedDoorLocked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			if (interactWhat.collider.gameObject.name == "GardenDoor")
			{
				ProgressManager.instance.data.gardenDoorLocked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "LibraryDoor")
			{
				ProgressManager.instance.data.libraryDoor1Locked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			if (interactWhat.collider.gameObject.name == "LibraryDoor2")
			{
				ProgressManager.instance.data.libraryDoor2Locked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			if (interactWhat.collider.gameObject.name == "DoorToLowerCorridor")
			{
				ProgressManager.instance.data.lowerCorridorDoorLocked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToUpperCorridor")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				// This door and the garden and heaven doors below freeze movement through
				// player.GetComponent rather than the movement field; the rest of the pattern is
				// the same.
				StartCoroutine (UpperCorridorFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "TreasureDoor")
			{
				// Which treasure flag is set depends on the active scene's name. In a scene other
				// than these three no flag is set, but the text and the pause still happen.
				if (SceneManager.GetActiveScene().name == "Corridor01")
				{
					ProgressManager.instance.data.funTreasureLocked = true;
				}
				else if (SceneManager.GetActiveScene().name == "DeepMaze")
				{
					ProgressManager.instance.data.deepTreasureLocked = true;
				}
				else if (SceneManager.GetActiveScene().name == "GardenPart03")
				{
					ProgressManager.instance.data.gardenTreasureLocked = true;
				}

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenPart3")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DoorToGardenPart3 ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenEnterance")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenEnteranceFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenPart02")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenPart02Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenPart05")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenPart05Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenPart01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenPart01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenBoss")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenBossFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToGardenBridge")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenBridgeFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "RopeToGarden")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (RopeGardenPart04Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorBackToMasterBedroom01")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ToMasterBedroom01Fade ());
			}
			
			if (interactWhat.collider.gameObject.name == "HeavensGate")
			{
				// The heaven gate records heavensGateLocked and shows text under a pause, with no
				// locked sound.
				ProgressManager.instance.data.heavensGateLocked = true;

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToUpperHeaven")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (UpperHeavenFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToArchive")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (ArchiveFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToCandleRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (CandleRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToSwitchRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (SwitchRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToAltarRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (AltarRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToDevilRoom")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DevilRoomFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToDeepTreasure")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (DeepTreasureFade ());
			}
			if (interactWhat.collider.gameObject.name == "DoorToGardenTreasure")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				player.GetComponent<AlisaMovement>().cantMove = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				anim.SetBool ("isInteracting", true);
				
				StartCoroutine (GardenTreasureFade ());
			}
			
			if (interactWhat.collider.gameObject.name == "DialogueCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			// Three water dialogue names share one branch, each showing the text found on the hit
			// collider.
			if (interactWhat.collider.gameObject.name == "DialogueColliderWater01" || interactWhat.collider.gameObject.name == "DialogueColliderWater02" || interactWhat.collider.gameObject.name == "DialogueColliderWater03")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "StatueBlock")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "DialogueColliderDrawer")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				// Drawer01Interaction is enabled only after its text has started, and the display
				// case below follows the same order with DisplayCaseInteraction.
				interactWhat.collider.GetComponent<Drawer01Interaction>().enabled = true;
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "DialogueColliderDisplayCase")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				interactWhat.collider.GetComponent<DisplayCaseInteraction>().enabled = true;
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "PuzzleStand")
			{
				// Until puzzle01Done, the stand also puts Puzzle01Interaction into its interacting
				// start state and lets it fetch the camera after the text starts. Once the puzzle
				// is done, only the text shows. Both paths pause.
				if (ProgressManager.instance.data.puzzle01Done == false)
				{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				interactWhat.collider.GetComponent<Puzzle01Interaction>().interacting = true;
				interactWhat.collider.GetComponent<Puzzle01Interaction>().startState = true;
				interactWhat.collider.GetComponent<Puzzle01Interaction>().GetCamera();
					pauze.pauzeOn();
				}
				else
				{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;

				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					pauze.pauzeOn();
				}
			}
			
			if (interactWhat.collider.gameObject.name == "ClimbHole")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "MachineHatch")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "TorsoPuzzleCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<TorsoPuzzleInteract>().Activate();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "BlueSmallCabinet")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<CabinetteInteract>().Activate();
				pauze.pauzeOn();
			}
			
			if (interactWhat.collider.gameObject.name == "DevilCollider")
			{ 
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				// The devil shop pauses before its menu opens, and this branch leaves canOpenMenu
				// as it is.
				pauze.pauzeOn();
				
				GameObject.Find("DevilShop").GetComponent<DevilShop>().OpenMenu();
			}
			
			// The component's canTalk is checked in the same condition as the name, so a character
			// that cannot talk is ignored. Dialogue runs under SoftPauzeOn rather than a full
			// pause.
			if (interactWhat.collider.gameObject.name == "JeanFrancois" && interactWhat.collider.GetComponent<JeanBehaviour>().canTalk)
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				
				interactWhat.collider.GetComponent<JeanBehaviour>().StartDialogue01();
				pauze.SoftPauzeOn();
			}
			
			//funfair doors
			
			if (interactWhat.collider.gameObject.name == "DoorToFun")
			{
				// While puzzle02Done is false, the gate records funGateLocked, writes its own
				// start and end range into the text component, and enables Puzzle02Interaction
				// with normalInteractionActive. Once the flag is true, it fades to the house
				// instead. The flag is tested by two separate ifs.
				if (ProgressManager.instance.data.puzzle02Done == false)
				{
					ProgressManager.instance.data.funGateLocked = true;
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 34;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 39;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					interactWhat.collider.GetComponent<Puzzle02Interaction>().enabled = true;
					interactWhat.collider.GetComponent<Puzzle02Interaction>().normalInteractionActive = true;
					pauze.pauzeOn();
				}
				if (ProgressManager.instance.data.puzzle02Done == true)
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					player.GetComponent<AlisaMovement>().cantMove = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					anim.SetBool ("isInteracting", true);
				
					StartCoroutine (ToHouseOfFunFade ());
				}
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToLounge01")
			{
				// The door component's unlocked field, not a ProgressManager flag, decides between
				// locked feedback and the fade. Only the locked path records stockroomDoorLocked
				// and plays the sound.
				if (interactWhat.collider.gameObject.GetComponent<Stockroom01Door>().unlocked == false)
				{
					ProgressManager.instance.data.stockroomDoorLocked = true;
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					pauze.pauzeOn();
					audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
				}
				else
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					player.GetComponent<AlisaMovement>().cantMove = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					anim.SetBool ("isInteracting", true);
				
					StartCoroutine (ToLounge01Fade ());
				}
			}
			
			if (interactWhat.collider.gameObject.name == "DoorToMasterBedroom01")
			{
				// Same rule as the lounge door, with MasterBedroom01Door.unlocked choosing and
				// masterbedroomDoorLocked recorded when locked.
				if (interactWhat.collider.gameObject.GetComponent<MasterBedroom01Door>().unlocked == false)
				{
					ProgressManager.instance.data.masterbedroomDoorLocked = true;
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					pauze.pauzeOn();
					audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
				}
				else
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					player.GetComponent<AlisaMovement>().cantMove = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					anim.SetBool ("isInteracting", true);
				
					StartCoroutine (ToMasterBedroom01Fade ());
				}
			}
			
			if (interactWhat.collider.gameObject.name == "CageKeyDoor")
			{
				// whatDoor selects which progress flag the key door records. An enum value that
				// matches none of the tests records nothing, but the text, the pause and the
				// locked sound still play.
				if (interactWhat.collider.GetComponent<CageKeyDoor>().whatDoor == CageKeyDoor.doorName.boxesRoomDoor)
				{
					ProgressManager.instance.data.boxesRoomDoorLocked = true;
				}
				if (interactWhat.collider.GetComponent<CageKeyDoor>().whatDoor == CageKeyDoor.doorName.spaceRoomDoor)
				{
					ProgressManager.instance.data.spaceRoomDoorLocked = true;
				}
				if (interactWhat.collider.GetComponent<CageKeyDoor>().whatDoor == CageKeyDoor.doorName.clockRoomDoor)
				{
					ProgressManager.instance.data.clockRoomLocked = true;
				}
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "EyeKeyDoor")
			{
				if (interactWhat.collider.GetComponent<EyeKeyDoor>().whatDoor == EyeKeyDoor.doorName.libraryDoor)
				{
					// The eye-key library door records libraryDoor1Locked, the same flag that the
					// plain LibraryDoor branch writes.
					ProgressManager.instance.data.libraryDoor1Locked = true;
				}
				if (interactWhat.collider.GetComponent<EyeKeyDoor>().whatDoor == EyeKeyDoor.doorName.midStairsDoor)
				{
					ProgressManager.instance.data.upperCorridorDoorLocked = true;
				}
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "FishKeyDoor")
			{
				if (interactWhat.collider.GetComponent<FishKeyDoor>().whatDoor == FishKeyDoor.doorName.SanctumGate)
				{
					ProgressManager.instance.data.sanctumDoorLocked = true;
				}
				if (interactWhat.collider.GetComponent<FishKeyDoor>().whatDoor == FishKeyDoor.doorName.MazeDoor)
				{
					ProgressManager.instance.data.mazeDoorLocked = true;
				}
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "TreeKeyDoor")
			{
				// TreeKeyDoor records shedDoorLocked, the same flag as the ShedDoor branch.
				ProgressManager.instance.data.shedDoorLocked = true;
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}

			if (interactWhat.collider.gameObject.name == "AppleKeyDoor")
			{
				// Each garden gate records the locked flag AppleKeyDoor.UnlockDoor clears, and they
				// play the fence sound instead of the door sound.
				if (interactWhat.collider.GetComponent<AppleKeyDoor>().whatDoor == AppleKeyDoor.doorName.GardenPart2Gate)
				{
					ProgressManager.instance.data.gardenGatePart02Locked = true;
				}
				if (interactWhat.collider.GetComponent<AppleKeyDoor>().whatDoor == AppleKeyDoor.doorName.GardenPart5Gate)
				{
					ProgressManager.instance.data.gardenGatePart01Locked = true;
				}
				if (interactWhat.collider.GetComponent<AppleKeyDoor>().whatDoor == AppleKeyDoor.doorName.GardenBossGate)
				{
					ProgressManager.instance.data.gardenBossGateLocked = true;
				}

				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(fenceGateLocked, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "RightHandKeyDoor")
			{
				if (interactWhat.collider.GetComponent<RightHandKeyDoor>().whatDoor == RightHandKeyDoor.doorName.archiveDoor)
				{
					// The archive door here records archiveDoorLocked. The back-side archive door
					// below uses the separate archiveDoor2Locked.
					ProgressManager.instance.data.archiveDoorLocked = true;
				}
				if (interactWhat.collider.GetComponent<RightHandKeyDoor>().whatDoor == RightHandKeyDoor.doorName.elevatorDoor)
				{
					ProgressManager.instance.data.lowerElevatorLocked = true;
				}
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				pauze.pauzeOn();
				audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
			}
			
			if (interactWhat.collider.gameObject.name == "BackSideLockedDoor")
			{
				BackSideLockedDoor doorRef = interactWhat.collider.GetComponent<BackSideLockedDoor>();
				// From the side that can open it, the door clears its progress flag, shows text,
				// pauses and calls UnlockDoor. From the other side it sets the same flag and plays
				// the locked sound instead. The heaven door maps to libraryUpperDoorLocked, not
				// heavensGateLocked.
				if (doorRef.UnlockableSide)
				{
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.libraryDoor)
					{
						ProgressManager.instance.data.libraryDoor2Locked = false;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.lowerCorridorDoor)
					{
						ProgressManager.instance.data.lowerCorridorDoorLocked = false;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.archiveDoor)
					{
						ProgressManager.instance.data.archiveDoor2Locked = false;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.heavenDoor)
					{
						ProgressManager.instance.data.libraryUpperDoorLocked = false;
					}
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					pauze.pauzeOn();
					doorRef.UnlockDoor();
				}
				else
				{
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.libraryDoor)
					{
						ProgressManager.instance.data.libraryDoor2Locked = true;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.lowerCorridorDoor)
					{
						ProgressManager.instance.data.lowerCorridorDoorLocked = true;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.archiveDoor)
					{
						ProgressManager.instance.data.archiveDoor2Locked = true;
					}
					if (doorRef.whatDoor == BackSideLockedDoor.doorName.heavenDoor)
					{
						ProgressManager.instance.data.libraryUpperDoorLocked = true;
					}
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					pauze.pauzeOn();
					audioSource.PlayOneShot(lockedSimpleDoorSound, 1.0F);
				}
			}
			
			
			//Items
			
			if (interactWhat.collider.tag == "Item") 
			{
				// Items in front of the player are tested with separate ifs that each read
				// WhatItem again. The types above Rope do not return, so execution continues
				// through the name checks that follow. Every forward pickup pauses, and pistol
				// ammo, M1 ammo and health packs use their non-ground variants here.
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.PistolAmmo)
				{
				interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPistolAmmoPickup();
				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.M1Ammo)
				{
				interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartM1AmmoPickup();
				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.BobAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartBobShellsPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.HanzAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartHanzAmmoPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.BoltAmmo)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartBoltAmmoPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				
				// Letter blocks, tooth wheel bundles, torso wheels, hats, discs, the winding
				// mechanism and chemicals appear only in this forward list, not in the downward
				// one.
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.LetterBlock)
				{
				interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupLetterBlock();
				interactionIsActive = true;
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				pauze.pauzeOn();
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.HealthPack)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartHealItemPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.ToothWheelBundle)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartTWBundlePickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.TorsoToothwheels)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartTorsoTWPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.RedHat)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupRedHat();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.YellowHat)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupYellowHat();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.GreenHat)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPickupGreenHat();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.poseidonDisc)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartPoseidonDiscPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.WarriorDisc)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartWarriorDiscPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.WindingMechanism)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartWindingMechanismPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.Chemical_A)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartChemicalAPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.Chemical_C)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartChemicalCPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.Rope)
				{
					// From Rope onward each pickup returns, ending the frame's checks before the
					// shop and later names are tested.
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartRopePickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.Crossbow)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartCrossbowPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.StraightJacket)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartStraightJacketPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
				
				if (interactWhat.collider.gameObject.GetComponent<ItemIdentity>().WhatItem == ItemIdentity.ItemType.fishingRod)
				{
					interactWhat.collider.gameObject.GetComponent<ItemIdentity>().StartFishingRodPickup();
					interactionIsActive = true;
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					pauze.pauzeOn();
					return;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "ShopCollider")
			{
				anim.SetFloat("inputV", 0);
				anim.SetFloat("inputH", 0);
				anim.SetBool("sprinting", false);
				playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
				// StartCoroutine runs OpenShopMenu up to its first yield before returning, so
				// buttonLock is set on the equipment menu after that first part has already run.
				StartCoroutine(OpenShopMenu());
				equipmentMenuScript.buttonLock = true;
			}
			
			if (interactWhat.collider.gameObject.name == "Bathroom01Sink")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				pauze.pauzeOn();

				// The pause comes first in both outcomes. Without make-up, the sink shows its text
				// and starts SinkInteraction with interactionIsActive set. With make-up, the
				// MakeUpMenu is searched for among the children of the object found by name and
				// opened.
				if (ProgressManager.instance.data.makeUp == false)
				{
					interactionIsActive = true;
					
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
					interactWhat.collider.gameObject.GetComponent<SinkInteraction>().StartInteraction();
					
				}
				else
				{
					GameObject.Find("MakeUpSet").GetComponentInChildren<MakeUpMenu>().OpenMenu();
				}
			}
			
			if (interactWhat.collider.gameObject.name == "ElevatorInteraction")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				
				interactionIsActive = true;
				
				// The elevator sets interactionIsActive before starting and neither pauses nor
				// blocks the equipment menu.
				interactWhat.collider.GetComponent<ElevatorInteraction>().StartElevator();
			}
			
			if (interactWhat.collider.gameObject.name == "LetterBlockInteraction")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				
				interactionIsActive = true;
				
				interactWhat.collider.GetComponent<LastLetterBlockInteraction>().Activate();
			}
			
			if (interactWhat.collider.gameObject.name == "InvestigatePointAlisa")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				interactionIsActive = true;
				
				interactWhat.collider.GetComponent<InvestigationObject>().InvestigateStart();
			}
			
			if (interactWhat.collider.gameObject.name == "HouseDoor")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				interactionIsActive = true;
				// interactionIsActive is set before the check, so it stays set in both cases. The
				// prologue cutscene runs while prologueHalfDone is false; afterwards the door
				// shows text under a pause.
				if (ProgressManager.instance.data.prologueHalfDone == false)
				{
					interactWhat.collider.GetComponent<PrologueCutscene01>().ActivateCutscene();
				}
				else
				{
					pauze.pauzeOn();
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				}
			}
			
			if (interactWhat.collider.gameObject.name == "Clock")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				interactionIsActive = true;
				// The clock branches are tested in order. With pointers used and the puzzle done,
				// text shows. With pointers used and the puzzle not done, the pointer interaction
				// runs. With only the pulse meter used, the pulse interaction runs. Anything else
				// falls back to text: for example, pulseMeterUsed true, clockPointersUsed false
				// and clockPuzzleIsDone true shows text.
				if (ProgressManager.instance.data.clockPointersUsed && ProgressManager.instance.data.clockPuzzleIsDone)
				{
					interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				}
				else if (ProgressManager.instance.data.clockPointersUsed && !ProgressManager.instance.data.clockPuzzleIsDone)
				{
					interactWhat.collider.GetComponent<ClockInteraction>().InteractWithPointersConnected();
				}
				else if (ProgressManager.instance.data.pulseMeterUsed && !ProgressManager.instance.data.clockPointersUsed && !ProgressManager.instance.data.clockPuzzleIsDone)
				{
					interactWhat.collider.gameObject.GetComponent<ClockInteraction>().InteractionWithPulseMeterConnected();
				}
				else
				{
				interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
				}
			}
			
			if (interactWhat.collider.name == "JackBoxInteract")
			{
				// The box's script is found on the collider's object or an ancestor. Only a box
				// whose awake is false reacts. The movement component is disabled after
				// JumpOutInteract has been called.
				JackBox parentScr = interactWhat.collider.GetComponentInParent<JackBox>();
				if (parentScr.awake == false)
				{
					anim.SetFloat ("inputV", 0);
					anim.SetFloat ("inputH", 0);
					anim.SetBool ("sprinting", false);
					playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
					interactionIsActive = true;
					anim.SetBool ("isInteracting", true);
				
					parentScr.JumpOutInteract();
					
					player.GetComponent<AlisaMovement>().disabled = true;
				}
			}
			
			if (interactWhat.collider.gameObject.name == "LeverHandle")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				pauze.pauzeOn();
				interactWhat.collider.GetComponent<LeverHandle>().UseSwitch();
			}
			
			if (interactWhat.collider.gameObject.name == "BathInteract")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				pauze.pauzeOn();
				interactWhat.collider.GetComponent<BathInteraction>().Activate();
			}
			
			// Instantiated objects carry the (Clone) suffix, so this matches a spawned
			// FlyingTrident only while its pickup value is 1.
			if (interactWhat.collider.gameObject.name == "FlyingTrident(Clone)" &&  interactWhat.collider.GetComponent<FlyingTrident>().pickup == 1)
			{
				trident = interactWhat.collider.gameObject;
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				weaponControl.disabled = true;
				movement.disabled = true;
				// Disabling this component, movement and weapons stops every further interaction
				// through the gate at the top until they are re-enabled.
				disabled = true;
				equipmentMenuScript.canOpenMenu = false;
				
				// GameObject.FindWithTag returns one active object tagged Enemy. The player faces
				// it, then pitch and roll are zeroed so only yaw remains. The player is then
				// placed on the trident's pickupSpot before the counter animation triggers and the
				// trident is holstered.
				player.transform.LookAt(GameObject.FindWithTag("Enemy").transform);
				player.transform.eulerAngles = new Vector3(0, player.transform.eulerAngles.y, 0);
				player.transform.position = trident.GetComponent<FlyingTrident>().pickupSpot;
				anim.SetTrigger("TridentCounter");
				trident.GetComponent<FlyingTrident>().WeaponHolster();
			}
			
			if (interactWhat.collider.gameObject.name == "QuestCollider")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				pauze.pauzeOn();
				// The quest component is looked up on the collider's object or an ancestor, after
				// the pause is on.
				interactWhat.collider.GetComponentInParent<EliseQuest>().ActivateQuestLine();
			}
			
			if (interactWhat.collider.gameObject.name == "GardenPuzzle")
			{
				anim.SetFloat ("inputV", 0);
				anim.SetFloat ("inputH", 0);
				anim.SetBool ("sprinting", false);
				pauze.pauzeOn();
				// As with the library puzzle, the slash limits the search to a root-level active
				// object named GardenPuzzle.
				GameObject.Find("/GardenPuzzle").GetComponent<GardenPuzzle>().ActivatePuzzle();
			}
		}
		}
	}
}
