/*
 * Lets the player use an inventory item on whatever lies just in front of them (or, for the bomb,
 * just below). Each public Unlock or Use method casts a short ray from this object and matches the
 * hit collider by name, and sometimes by tag or scene. On a match it calls the right door, puzzle,
 * quest or cutscene component; otherwise it shows a fallback text line from raycastPointObj. Start
 * caches the animator, UI, audio, pause, inventory and fade references these methods use, so none
 * of them can run before Start. Update runs ItemFix every frame to keep one pair of inventory
 * slots in step.
 */
using UnityEngine;

/// <summary>
/// Sits on the object whose position and forward direction aim every ray. The same object must also
/// carry a WeaponControl for the two magic items, and an Animator on itself or a child.
/// </summary>
public class UseKeys : MonoBehaviour {

    /// <summary>
    /// Each Raycast call fills this as an out argument, and it keeps the last hit afterwards. After
    /// a method returns it still describes whatever that method's ray struck, and since it is
    /// public other scripts can read it.
    /// </summary>
    public RaycastHit interactWhat;
    /// <summary>
    /// Ray length in world units for most checks. UseDollLeg doubles it to 1.2, and UseBomb uses it
    /// for a downward ray.
    /// </summary>
    private float interactionDistance = 0.6f;
    /// <summary>
    /// Found on this object or a child in Start. Nearly every use path zeroes inputV and inputH and
    /// clears sprinting on it, so no movement values stay set while text or a menu is up.
    /// </summary>
    private Animator anim;
    /// <summary>
    /// Object tagged PlayerUI. Every interaction path sets its EquipmentMenu.canOpenMenu to false,
    /// and nothing in this class sets it back to true.
    /// </summary>
    private GameObject playerUI;
    /// <summary>
    /// Object tagged RayCastPoint. Its ActivateTextAtLine shows the refusal and fallback lines,
    /// while a successful door unlock uses the door's own ActivateTextAtLine instead.
    /// </summary>
    private GameObject raycastPointObj;
    public GameObject mapScreen;
    /// <summary>
    /// PauzeGame found on the PersistenceManager object. Most paths call pauzeOn before showing
    /// text; UseIronThorns calls only pauzeOff, and UseCherub calls both.
    /// </summary>
    private PauzeGame pauze;
    /// <summary>
    /// Comes from the same PlayerUI tag lookup as playerUI. It plays unlockSimpleDoorSound at full
    /// volume on each successful door unlock.
    /// </summary>
    private AudioSource audioSource;
    public AudioClip unlockSimpleDoorSound;
    /// <summary>
    /// InventoryItems on the RenderTextureSet object. Its itemList array is read at fixed
    /// positions, and a successful use usually deactivates that item's entry.
    /// </summary>
    private InventoryItems itemList;
    /// <summary>
    /// Assigned in the Inspector. UseIronThorns spawns it 0.754 units below this object's position,
    /// with this object's rotation.
    /// </summary>
    public GameObject ironThornsSpawner;
    /// <summary>
    /// Assigned in the Inspector. UseCherub spawns it at cherubPosition, so cherubPosition must be
    /// assigned as well.
    /// </summary>
    public GameObject cherubPrefab;
    public Transform cherubPosition;
    /// <summary>
    /// Animator on the FadeEffect object. UseFishingRod clears its Fade bool on each path that
    /// shows text instead of opening the fishing menu.
    /// </summary>
    private Animator fadeControl;

    /// <summary>
    /// Caches every scene reference once, by tag. Each tag must belong to an object in the loaded
    /// scene: FindWithTag returns null otherwise, and the GetComponent call on that null throws.
    /// That leaves the fields unset for every later Use method.
    /// </summary>
    void Start ()
    {
        // GetComponentInChildren looks at this object before its children, so an Animator on the
        // root wins over one on a child.
        anim = gameObject.GetComponentInChildren<Animator>();
        // Stored once and reused for EquipmentMenu lookups on every path, rather than searched
        // again per call.
        playerUI = GameObject.FindGameObjectWithTag("PlayerUI");
        // The RayCastPoint object must carry an ActivateTextAtLine, because every fallback branch
        // in this class calls it.
        raycastPointObj = GameObject.FindGameObjectWithTag("RayCastPoint");
        // Both playerUI and audioSource come from a PlayerUI-tagged object, so that object must
        // carry an AudioSource as well as an EquipmentMenu.
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        // The PersistenceManager object must carry PauzeGame; most use paths call it before
        // anything else.
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        // The RenderTextureSet object must carry InventoryItems, whose itemList is indexed up to
        // at least 26 by the methods below.
        itemList = GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>();
        // Needed only by UseFishingRod, but looked up here with the rest, so the FadeEffect tag
        // must exist even in scenes without fishing.
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
    }

	/// <summary>
	/// Runs ItemFix every frame. All item use happens through the public methods, which are called
	/// from outside this class.
	/// </summary>
	void Update ()
    {
        ItemFix();
    }

    /// <summary>
    /// Uses the stockroom key on whatever lies within 0.6 units straight ahead. If the named door
    /// is still locked, it is unlocked. An already unlocked door, any other Door-tagged collider,
    /// any other collider, and no hit at all each show one text line from raycastPointObj: index 71
    /// for other doors, 32 for the rest. No path in this method calls pauze.pauzeOn.
    /// </summary>
    public void UnlockStockroom01Door()
    {
        // Physics.Raycast fills interactWhat and returns false when no collider lies within
        // interactionDistance, which sends control to the final else.
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // Matching uses the exact name of the collider's object, so renaming the door in the
            // scene makes it fall through to the tag or fallback branch.
            if (interactWhat.collider.name == "DoorToLounge01")
            {
                // Reads the door's own unlocked flag. The hit object must carry a Stockroom01Door
                // component, or this access throws.
                if (!interactWhat.collider.gameObject.GetComponent<Stockroom01Door>().unlocked)
                {
                    // Zeroing both axes and clearing sprinting keeps the animator from holding a
                    // movement state while the dialogue is shown.
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    // Blocks the equipment menu so it cannot open over the dialogue; this method
                    // never re-enables it.
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // Both bounds are written before ActivateText runs. This text comes from the
                    // door's own ActivateTextAtLine, not from raycastPointObj's.
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // Unlocking is recorded only in the ProgressManager data: the locked flag is
                    // cleared and the unlock flag is set. This method does not write the door
                    // component's unlocked field.
                    ProgressManager.instance.data.stockroomDoorLocked = false;
                    ProgressManager.instance.data.stockroomDoorUnlock = true;
                    // PlayOneShot at volume 1 lets the clip overlap anything else already playing
                    // on that AudioSource.
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // An already unlocked door takes this branch, and it stops movement just as
                    // the unlock path does.
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // The text for an already unlocked door comes from raycastPointObj, with the
                    // same index 32 the miss and fallback paths use.
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "DoorToLounge01")
            {
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Index 71 is used only for Door-tagged objects other than the target door, in
                // this method and in the other door methods.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "DoorToLounge01")
            {
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // A hit on a non-door object shows the same index 32 as an already unlocked door.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // No collider within 0.6 units: movement stops and the same index 32 text appears as
            // on the other fallbacks.
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
        // print runs after every branch, misses included, and writes to the Unity console.
        print("did the key thing with stockroomdoor");
    }

    /// <summary>
    /// Same branch layout as UnlockStockroom01Door, for DoorToMasterBedroom01 and its
    /// MasterBedroom01Door component, except that each path first calls pauze.pauzeOn. A successful
    /// unlock again writes only the ProgressManager flags, not the component.
    /// </summary>
    public void UnlockMasterBedroom01Door()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "DoorToMasterBedroom01")
            {
                if (!interactWhat.collider.gameObject.GetComponent<MasterBedroom01Door>().unlocked)
                {
                    // pauzeOn runs first on every branch, before the animator changes, the menu
                    // block and the text.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // The success text comes from the bedroom door's own ActivateTextAtLine, so
                    // that object needs one as well as MasterBedroom01Door.
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // The two flags are set together, locked cleared and unlock set, just as the
                    // stockroom method does for its own pair.
                    ProgressManager.instance.data.masterbedroomDoorLocked = false;
                    ProgressManager.instance.data.masterBedroomDoorUnlock = true;
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: pauzeOn, stopped movement, a blocked menu, then index 32
                    // from raycastPointObj.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "DoorToMasterBedroom01")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Any other Door-tagged collider gets index 71, as in the stockroom method.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "DoorToMasterBedroom01")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Every non-door hit shows index 32.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // No hit within range: the same index 32 fallback, preceded by pauzeOn.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
        // Logs to the console on every branch, after the text has been triggered.
        print("did the key thing with bedroomdoor");
    }

    /// <summary>
    /// Uses the cage key. The ray must hit a collider named CageKeyDoor that carries a CageKeyDoor
    /// component. Unlike the two earlier door methods, a successful use calls that component's
    /// UnlockDoor instead of writing ProgressManager flags here. The other branches show index 32
    /// or 71 as before, each after pauze.pauzeOn.
    /// </summary>
    public void UnlockCageKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "CageKeyDoor")
            {
                // This is reached only when the name matches, so no other object ever needs a
                // CageKeyDoor component.
                if (!interactWhat.collider.gameObject.GetComponent<CageKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // The door's own text is triggered before UnlockDoor and the sound. All six
                    // key methods that call UnlockDoor keep this same order.
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // Reached only while the component's unlocked flag is false; using the key on
                    // an open door takes the index 32 branch below instead.
                    interactWhat.collider.gameObject.GetComponent<CageKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: shows raycastPointObj's index 32 and calls no method on
                    // the door.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "CageKeyDoor")
            {
                // Another Door-tagged object: index 71, the same as in every door method.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "CageKeyDoor")
            {
                // Any other object: index 32.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // Miss: pauzeOn, movement stopped, menu blocked, index 32.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }

    }

    /// <summary>
    /// Same flow as UnlockCageKeyDoor, for a collider named EyeKeyDoor and its EyeKeyDoor
    /// component. The hit object must carry both that component and an ActivateTextAtLine.
    /// </summary>
    public void UnlockEyeKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "EyeKeyDoor")
            {
                // Checked only after the name matches, so a differently named object never needs
                // an EyeKeyDoor component.
                if (!interactWhat.collider.gameObject.GetComponent<EyeKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // Runs after the door's text starts and before the unlock sound plays.
                    interactWhat.collider.gameObject.GetComponent<EyeKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: no UnlockDoor call and no sound, only index 32.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "EyeKeyDoor")
            {
                // A Door-tagged object with another name shows index 71 and changes nothing on
                // that door.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "EyeKeyDoor")
            {
                // Non-door hits fall here and show index 32.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // Miss path: pauzeOn, stopped movement, blocked menu, then index 32 from
            // raycastPointObj.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }

    }

    /// <summary>
    /// Applies the fish key to a collider named FishKeyDoor. The unlock path calls the FishKeyDoor
    /// component's UnlockDoor and then plays unlockSimpleDoorSound; every path blocks the equipment
    /// menu.
    /// </summary>
    public void UnlockFishKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "FishKeyDoor")
            {
                // The hit object must carry FishKeyDoor, or this access throws.
                if (!interactWhat.collider.gameObject.GetComponent<FishKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // UnlockDoor belongs to the FishKeyDoor component; this class only calls it
                    // and plays the sound afterwards.
                    interactWhat.collider.gameObject.GetComponent<FishKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: index 32 from raycastPointObj and no sound.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "FishKeyDoor")
            {
                // Index 71 for any other Door-tagged object.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "FishKeyDoor")
            {
                // Index 32 for every remaining hit.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // Index 32 when nothing lies within 0.6 units ahead.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
    }

    /// <summary>
    /// Tree key version of the same flow. It matches the name TreeKeyDoor and reads the TreeKeyDoor
    /// component's unlocked flag before calling its UnlockDoor.
    /// </summary>
    public void UnlockTreeKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "TreeKeyDoor")
            {
                if (!interactWhat.collider.gameObject.GetComponent<TreeKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // Success text comes from the tree door's own ActivateTextAtLine, set to index
                    // 30 as in the other door methods.
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // The door component changes its own state; this method only plays the sound
                    // after it.
                    interactWhat.collider.gameObject.GetComponent<TreeKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // A door whose unlocked flag is already true gets index 32.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "TreeKeyDoor")
            {
                // Another Door-tagged object gets index 71.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "TreeKeyDoor")
            {
                // A non-door hit gets index 32.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // A miss gets index 32.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
    }

    /// <summary>
    /// Apple key version of the same flow. The hit collider's name must be exactly AppleKeyDoor,
    /// and its object must carry an AppleKeyDoor component.
    /// </summary>
    public void UnlockAppleKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "AppleKeyDoor")
            {
                // Read only after the name matches.
                if (!interactWhat.collider.gameObject.GetComponent<AppleKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // Called after the text starts and before the sound plays, the same order as
                    // the other five key methods.
                    interactWhat.collider.gameObject.GetComponent<AppleKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: index 32.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "AppleKeyDoor")
            {
                // Another Door-tagged collider: index 71.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "AppleKeyDoor")
            {
                // Any other collider: index 32.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // No collider in range: index 32.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
    }

    /// <summary>
    /// Right-hand key version, matching RightHandKeyDoor. The six methods that call UnlockDoor
    /// (cage, eye, fish, tree, apple and this one) share this exact branch order.
    /// </summary>
    public void UnlockRightHandKeyDoor()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "RightHandKeyDoor")
            {
                // The hit object must carry RightHandKeyDoor, or this access throws.
                if (!interactWhat.collider.gameObject.GetComponent<RightHandKeyDoor>().unlocked)
                {
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 30;
                    interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                    // UnlockDoor runs only while unlocked was false when read just above.
                    interactWhat.collider.gameObject.GetComponent<RightHandKeyDoor>().UnlockDoor();
                    audioSource.PlayOneShot(unlockSimpleDoorSound, 1f);
                }
                else
                {
                    // Already unlocked: index 32 and no sound.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                }
            }
            else if (interactWhat.collider.tag == "Door" && interactWhat.collider.name != "RightHandKeyDoor")
            {
                // Another Door-tagged object: index 71.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 71;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
            else if (interactWhat.collider.name != "RightHandKeyDoor")
            {
                // Any other object: index 32.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            }
        }
        else
        {
            // Miss: index 32 after pauzeOn.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 32;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        }
    }

    /// <summary>
    /// Uses the menu item on a collider named DoorToFun. It shows index 41 from the door's own
    /// ActivateTextAtLine and enables the door's Puzzle02Interaction component, which stays enabled
    /// after this call. Any other hit, or a miss, shows index 76 from raycastPointObj, the fallback
    /// index most item methods share.
    /// </summary>
    public void UseMenuItem()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // Compares the hit object's name; the else-if below takes every hit that does not
            // match.
            if (interactWhat.collider.gameObject.name == "DoorToFun")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Text on the success path comes from the door itself, not from raycastPointObj.
                interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 41;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 41;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                // Setting enabled to true lets Unity call that component's update methods. The
                // door must carry a Puzzle02Interaction, or this access throws.
                interactWhat.collider.GetComponent<Puzzle02Interaction>().enabled = true;
                print("I did it correctly");
                // The menu is blocked last on this path, after the text and the component change.
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.gameObject.name != "DoorToFun")
            {
                // Wrong target: no item entry is hidden and nothing on the hit object changes.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // On these paths canOpenMenu is set false both before and after the text; the
                // second write keeps the same value.
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                print("I didn't do it");
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // No hit: the same index 76 text as the wrong-target branch.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            print("I didn't do it");
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Connects the pulse meter to a collider named Clock through
    /// ClockInteraction.ConnectPulseMeter and hides inventory slot 5. The Clock object must carry
    /// both ActivateTextAtLine and ClockInteraction. Other hits and misses show index 76.
    /// </summary>
    public void UsePulseMeter()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.gameObject.name == "Clock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // The success text, index 257, comes from the Clock's own ActivateTextAtLine.
                interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 257;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 257;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                // Runs after the clock's text has been triggered.
                interactWhat.collider.GetComponent<ClockInteraction>().ConnectPulseMeter();
                // Slot 5 is hidden only on success, so a missed use leaves the item in the
                // inventory.
                itemList.itemList[5].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.gameObject.name != "Clock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Wrong target: index 76, and slot 5 stays visible.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76, and slot 5 stays visible.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Like UsePulseMeter, it targets the same Clock object, but it calls ConnectPointers and shows
    /// index 261. No itemList entry is hidden on this path.
    /// </summary>
    public void UseClockPointers()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.gameObject.name == "Clock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // The Clock's own ActivateTextAtLine shows index 261 here, where UsePulseMeter
                // shows 257.
                interactWhat.collider.GetComponent<ActivateTextAtLine>().startLine = 261;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().endLine = 261;
                interactWhat.collider.GetComponent<ActivateTextAtLine>().ActivateText();
                // ClockInteraction must be present on the Clock object, or this call throws.
                interactWhat.collider.GetComponent<ClockInteraction>().ConnectPointers();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.gameObject.name != "Clock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Wrong target: index 76 from raycastPointObj.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            // Miss: index 76 from raycastPointObj.
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Places the red hat on one of three busts named HeadStatue01 to HeadStatue03, but only on a
    /// bust whose ProgressManager hat value is 0. The BackstageWallPuzzle is looked up from the hit
    /// collider upward. A bust with a non-zero value, any other object, or a miss falls through to
    /// index 76.
    /// </summary>
    public void UseRedHat()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // Example: with bust01Hat at 0 and bust02Hat non-zero, aiming at HeadStatue02 skips
            // its branch and shows index 76, while HeadStatue01 would accept the hat.
            if (interactWhat.collider.name == "HeadStatue01" && ProgressManager.instance.data.bust01Hat == 0)
            {
                // The success paths show no text from this method; the puzzle call is the only
                // visible effect started here.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // GetComponentInParent starts at the hit object and walks up, so the puzzle script
                // can sit on the bust itself or on any ancestor.
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetRedHat_Bust01();
                // Slot 6 is hidden on each of the three success branches in this method.
                itemList.itemList[6].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue02" && ProgressManager.instance.data.bust02Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // On this branch the slot is hidden before the puzzle call; both happen in the
                // same call either way.
                itemList.itemList[6].SetActive(false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetRedHat_Bust02();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue03" && ProgressManager.instance.data.bust03Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetRedHat_Bust03();
                itemList.itemList[6].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Reached by a bust whose hat value is non-zero as well as by any unrelated hit.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76, and slot 6 stays visible.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;

        }

    }

    /// <summary>
    /// Yellow hat counterpart of UseRedHat, using slot 7 and the SetYellowHat methods. The same
    /// rule decides each bust: a hat value of 0 is required.
    /// </summary>
    public void UseYellowHat()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // The bust's name and its ProgressManager value must both match; if either fails, the
            // next bust is tested.
            if (interactWhat.collider.name == "HeadStatue01" && ProgressManager.instance.data.bust01Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetYellowHat_Bust01();
                itemList.itemList[7].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue02" && ProgressManager.instance.data.bust02Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Hidden before SetYellowHat_Bust02 here, but after the puzzle call on the other
                // two branches.
                itemList.itemList[7].SetActive(false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetYellowHat_Bust02();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue03" && ProgressManager.instance.data.bust03Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetYellowHat_Bust03();
                itemList.itemList[7].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Every unmatched case, an occupied bust included, shows index 76.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76, and slot 7 stays visible.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Green hat counterpart, using slot 8, which is hidden before each SetGreenHat call on all
    /// three branches.
    /// </summary>
    public void UseGreenHat()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // Busts are tested in the order 01, 02, 03; a ray hits only one collider, so at most
            // one name can match.
            if (interactWhat.collider.name == "HeadStatue01" && ProgressManager.instance.data.bust01Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[8].SetActive(false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetGreenHat_Bust01();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue02" && ProgressManager.instance.data.bust02Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 8 is hidden before the puzzle method runs.
                itemList.itemList[8].SetActive(false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetGreenHat_Bust02();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "HeadStatue03" && ProgressManager.instance.data.bust03Hat == 0)
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[8].SetActive(false);
                interactWhat.collider.GetComponentInParent<BackstageWallPuzzle>().SetGreenHat_Bust03();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // An occupied bust or any other object shows index 76 and keeps slot 8.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Applies the T-handle to a collider named MachineHatch. It hides slot 9 and calls
    /// MachineCrawl.OpenHatch on a separate scene object rather than on the hit collider.
    /// </summary>
    public void UseTHandle()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "MachineHatch")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // The slot is hidden before the hatch opens.
                itemList.itemList[9].SetActive(false);
                // With a leading slash, GameObject.Find matches only an active root-level object
                // named MachineEnterance; if none exists the result is null and GetComponent
                // throws.
                GameObject.Find("/MachineEnterance").GetComponent<MachineCrawl>().OpenHatch();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Any hit other than MachineHatch: index 76, and slot 9 stays visible.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Places the Poseidon disc when the ray hits StatueBlock, choosing one of two slots on the
    /// BlockingStatues manager from this object's z position. Slot 10 is hidden first.
    /// </summary>
    public void UsePoseidonDisc()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "StatueBlock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[10].SetActive(false);
                // Looked up by root path on each use rather than cached in Start, so
                // StatuePuzzleManager only has to exist when the disc is used.
                BlockingStatues statueBlocker = GameObject.Find("/StatuePuzzleManager").GetComponent<BlockingStatues>();
                // Example: at z = -8.0 the player is below -7.58 and slot 01 is set; at z = -7.0
                // slot 02 is set. At exactly -7.58 neither slot method is called.
                if (transform.position.z < (-7.58f))
                {
                    statueBlocker.SetPoseidonDiscAtSlot01();
                }
                else if (transform.position.z > (-7.58f))
                {
                    statueBlocker.SetPoseidonDiscAtSlot02();
                }
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Wrong target: index 76, and slot 10 stays visible.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Gives the doll leg using a ray twice the usual length, 1.2 units. Elise and QuestCollider
    /// both reach EliseQuest.GiveLeg and hide slot 11. ShopCollider completes the PierLegQuest
    /// found by name and leaves slot 11 as it is.
    /// </summary>
    public void UseDollLeg()
    {
        // interactionDistance * 2 is computed on each call, so changing interactionDistance scales
        // this reach too.
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance * 2))
        {
            // The Elise object itself must carry EliseQuest for this branch.
            if (interactWhat.collider.name == "Elise")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 11 is hidden before the quest call.
                itemList.itemList[11].SetActive(false);
                interactWhat.collider.gameObject.GetComponent<EliseQuest>().GiveLeg();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "QuestCollider")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[11].SetActive(false);
                // QuestCollider is a separate collider, so EliseQuest is searched from it upward
                // through its parents.
                interactWhat.collider.gameObject.GetComponentInParent<EliseQuest>().GiveLeg();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else if (interactWhat.collider.name == "ShopCollider")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // GameObject.Find without a leading slash searches active objects at any depth for
                // PierQuestManager.
                GameObject.Find("PierQuestManager").GetComponent<PierLegQuest>().CompleteQuest();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Any other collider within 1.2 units shows index 76.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Logs the unmatched collider's name to the console after the fallback text.
                print(interactWhat.collider.name);
            }
        }
        else
        {
            // Nothing within 1.2 units: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Starts the library puzzle when the ray hits LibraryPuzzleCollider. It hides slot 12 and
    /// calls ActivatePuzzle on the root object LibraryPuzzle. Failures show index 438 rather than
    /// 76.
    /// </summary>
    public void UseWoodenBook()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // The collider is matched by name; the puzzle component is found on a different root
            // object.
            if (interactWhat.collider.name == "LibraryPuzzleCollider")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[12].SetActive(false);
                // The leading slash limits the search to a root-level active object named
                // LibraryPuzzle.
                GameObject.Find("/LibraryPuzzle").GetComponent<LibraryPuzzle>().ActivatePuzzle();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Wrong target: index 438, and slot 12 stays visible.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 438;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 438;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 438.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 438;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 438;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Sets the climbing shortcut when the ray hits ClimbHole. It hides slot 13 and calls
    /// SetShortcut on the root-level ShortCutManager object. The fallback shows the two-line range
    /// 557 to 558.
    /// </summary>
    public void UseRope()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "ClimbHole")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[13].SetActive(false);
                // The Find string must match the scene object's name; the component type fetched
                // from it is ShortcutManager.
                GameObject.Find("/ShortCutManager").GetComponent<ShortcutManager>().SetShortcut();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // The only fallback in this method whose end index differs from its start.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 557;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 558;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: the same 557 to 558 range.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 557;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 558;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Warrior disc counterpart of UsePoseidonDisc. It uses the same StatueBlock target and the
    /// same z split at -7.58 between slot 01 and slot 02, and hides slot 14.
    /// </summary>
    public void UseWarriorDisc()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "StatueBlock")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 14 is hidden before the slot is chosen, so it is hidden even when z is
                // exactly -7.58.
                itemList.itemList[14].SetActive(false);
                BlockingStatues statueBlocker = GameObject.Find("/StatuePuzzleManager").GetComponent<BlockingStatues>();
                // Both disc methods compare this object's z, not the hit point's, so where the
                // player stands decides the slot.
                if (transform.position.z < (-7.58f))
                {
                    statueBlocker.SetWarriorDiscAtSlot01();
                }
                else if (transform.position.z > (-7.58f))
                {
                    statueBlocker.SetWarriorDiscAtSlot02();
                }
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Wrong target: index 76.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Adds chemical A to a collider named CraftTable. It hides slot 16, calls BombCraft.AddItem on
    /// the table and adds 2 to ProgressManager's bombCraftState. Anywhere else it shows index 616.
    /// </summary>
    public void UseChemical_A()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // The table object must carry BombCraft, or the AddItem call throws.
            if (interactWhat.collider.name == "CraftTable")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[16].SetActive(false);
                // AddItem runs before the counter is increased.
                interactWhat.collider.GetComponent<BombCraft>().AddItem();
                // The three crafting items add 1 (winding mechanism), 2 (chemical A) and 4
                // (chemical C). Each added once, in any order, gives 7, and every subset gives a
                // different total; for example, A plus C is 6.
                ProgressManager.instance.data.bombCraftState += 2;
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Wrong target: index 616, and slot 16 stays visible.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 616;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 616;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 616.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 616;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 616;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Chemical C counterpart. It hides slot 17, adds 4 to bombCraftState, and shares index 616
    /// with chemical A for its fallback.
    /// </summary>
    public void UseChemical_C()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "CraftTable")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[17].SetActive(false);
                interactWhat.collider.GetComponent<BombCraft>().AddItem();
                // Adds 4, so after chemical A (2) the state reads 6.
                ProgressManager.instance.data.bombCraftState += 4;
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
            else
            {
                // Wrong target: index 616.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 616;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 616;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 616.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 616;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 616;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Winding mechanism counterpart. It hides slot 15 and adds 1; here the menu is blocked before
    /// AddItem and the counter change, not after. Its fallback uses the range 618 to 619.
    /// </summary>
    public void UseWindingMechanism()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "CraftTable")
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                itemList.itemList[15].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                interactWhat.collider.GetComponent<BombCraft>().AddItem();
                // Adds 1, so together with both chemicals the state reaches 7.
                ProgressManager.instance.data.bombCraftState += 1;
            }
            else
            {
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // Wrong target: the two-line range 618 to 619.
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 618;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 619;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: range 618 to 619.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 618;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 619;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Uses the bomb on the surface below rather than ahead: the ray points along -transform.up for
    /// 0.6 units. Hitting FingerOfGod hides slot 18 and starts the DollMasterCutscenes cutscene
    /// without calling pauzeOn. Anything else, or nothing below, shows index 621.
    /// </summary>
    public void UseBomb()
    {
        // Example: standing on FingerOfGod with its collider within 0.6 units below this object's
        // origin gives a hit; a surface farther down gives a miss and the fallback text.
        if (Physics.Raycast(transform.position, -transform.up, out interactWhat, interactionDistance))
        {
            // Only the success branch skips pauzeOn; both fallbacks below call it.
            if (interactWhat.collider.name == "FingerOfGod")
            {
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 18 is hidden before the cutscene is started.
                itemList.itemList[18].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // The cutscene manager is found by name at use time, after movement is stopped and
                // the menu is blocked.
                GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().StartCutscene();
            }
            else
            {
                // Wrong surface below: index 621.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 621;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 621;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Nothing below within 0.6 units: index 621.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 621;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 621;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Uses the devil coin on a collider named SpecialDialogueCollider, but only while the active
    /// scene is named WarmRoom; the same collider in another scene gets index 76. Success hides
    /// slot 21 and calls DevilGate.UnlockDevilGate without pausing.
    /// </summary>
    public void UseDevilCoin()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // Both conditions must hold. GetActiveScene returns only the active scene, so with
            // several scenes loaded additively only that one's name counts.
            if (interactWhat.collider.name == "SpecialDialogueCollider" && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "WarmRoom")
            {
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 21 is also the slot ItemFix hides when the last inventory entry is
                // inactive.
                itemList.itemList[21].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                // The hit collider's object must carry DevilGate, or this call throws.
                interactWhat.collider.GetComponent<DevilGate>().UnlockDevilGate();
            }
            else
            {
                // Wrong target or wrong scene: index 76.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Uses the teeth on a collider named TreasureDoor. It hides slot 22 and unlocks the
    /// TreasureDoor component found on the collider's object or, failing that, on one of its
    /// parents. This path does not call pauzeOn.
    /// </summary>
    public void UseTeeth()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.name == "TreasureDoor")
            {
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                // Slot 22 is hidden before the door component is looked up.
                itemList.itemList[22].SetActive(false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                TreasureDoor treasureDoor = interactWhat.collider.GetComponent<TreasureDoor>();
                // Unity's null test covers the case where the named collider carries no
                // TreasureDoor itself.
                if (treasureDoor != null)
                {
                    treasureDoor.UnlockDoor();
                }
                else
                {
                    // GetComponentInParent checks the hit object first and then its ancestors for
                    // the script.
                    interactWhat.collider.GetComponentInParent<TreasureDoor>().UnlockDoor();
                }
            }
            else
            {
                // Wrong target: index 76.
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: index 76.
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Casts no ray: using the glass orb anywhere pauses, stops movement, blocks the menu and shows
    /// the range 692 to 693 from raycastPointObj. No item entry is hidden.
    /// </summary>
    public void UseGlassOrb()
    {
        pauze.pauzeOn();
        anim.SetFloat("inputV", 0f);
        anim.SetFloat("inputH", 0f);
        anim.SetBool("sprinting", false);
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        // Both bounds are set before ActivateText runs, as on every text path here.
        raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 692;
        raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 693;
        raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
    }

    /// <summary>
    /// Opens the fishing game only at one of three water colliders, and only when no enemy is still
    /// active. The count takes each EnemyController in SceneContent that is awake with health above
    /// 0, plus each GlassHag in the fishing game not flagged enemyIsDeadReally. A count above zero
    /// shows index 698 instead; otherwise the collider name picks posNumber 0, 1 or 2 and
    /// OpenFishingMenu runs.
    /// </summary>
    public void UseFishingRod()
    {
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            // The three accepted names are tested with ||, so any one of them enters this branch.
            if (interactWhat.collider.name == "DialogueColliderWater01" || interactWhat.collider.name == "DialogueColliderWater02" || interactWhat.collider.name == "DialogueColliderWater03")
            {
                // Both objects are found by name at use time, so FishingCanvas and SceneContent
                // must be active whenever the rod is aimed at water.
                FishingGame fish = GameObject.Find("FishingCanvas").GetComponent<FishingGame>();
                SceneContent bugs = GameObject.Find("SceneContent").GetComponent<SceneContent>();
                // Starts at 0 and only increases, once per living enemy from either list.
                int bugsMax = 0;
                foreach (EnemyController enemy in bugs.enemies)
                {
                    // Example: one awake enemy at health 3 and one asleep enemy at health 5 add 1;
                    // an awake enemy at health 0 adds nothing.
                    if (enemy.enemyHealth > 0 && enemy.awake == true) { bugsMax += 1; }
                }
                foreach (GlassHag hag in fish.enemies)
                {
                    // Example: of two hags, one not yet flagged dead raises the count by 1, which
                    // alone is enough to block fishing.
                    if (!hag.enemyIsDeadReally) { bugsMax += 1; }
                }
                // Any single living enemy blocks fishing; there is no threshold above 1.
                if (bugsMax > 0)
                {
                    // Fade is cleared on each text path in this method, but not on the branch that
                    // opens the fishing menu.
                    fadeControl.SetBool("Fade", false);
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 698;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 698;
                    raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                }
                else
                {
                    // Clear water: the game is paused before the fishing menu opens.
                    pauze.pauzeOn();
                    anim.SetFloat("inputV", 0f);
                    anim.SetFloat("inputH", 0f);
                    anim.SetBool("sprinting", false);
                    playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                    // Water01, 02 and 03 map to posNumber 0, 1 and 2. The outer test guarantees
                    // one of these names, so posNumber is set before OpenFishingMenu.
                    if (interactWhat.collider.name == "DialogueColliderWater01") { fish.posNumber = 0; }
                    else if (interactWhat.collider.name == "DialogueColliderWater02") { fish.posNumber = 1; }
                    else if (interactWhat.collider.name == "DialogueColliderWater03") { fish.posNumber = 2; }
                    // Opens with the posNumber just chosen.
                    fish.OpenFishingMenu();
                }
            }
            else
            {
                // Non-water hit: Fade cleared, then index 76.
                fadeControl.SetBool("Fade", false);
                pauze.pauzeOn();
                anim.SetFloat("inputV", 0f);
                anim.SetFloat("inputH", 0f);
                anim.SetBool("sprinting", false);
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
                raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
                raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
                playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            }
        }
        else
        {
            // Miss: Fade cleared, then index 76.
            fadeControl.SetBool("Fade", false);
            pauze.pauzeOn();
            anim.SetFloat("inputV", 0f);
            anim.SetFloat("inputH", 0f);
            anim.SetBool("sprinting", false);
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
            raycastPointObj.GetComponent<ActivateTextAtLine>().startLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().endLine = 76;
            raycastPointObj.GetComponent<ActivateTextAtLine>().ActivateText();
            playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        }
    }

    /// <summary>
    /// Casts the iron thorns without a ray. It stops movement, blocks the menu, holsters the weapon
    /// through WeaponControl on this object, spawns ironThornsSpawner, fires the Magic trigger,
    /// calls pauzeOff and hides slot 25. It is the only method here that calls pauzeOff without
    /// also calling pauzeOn.
    /// </summary>
    public void UseIronThorns()
    {
        anim.SetFloat("inputV", 0f);
        anim.SetFloat("inputH", 0f);
        anim.SetBool("sprinting", false);
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        // This object must carry a WeaponControl, or this call throws.
        GetComponent<WeaponControl>().WeaponHolster();
        // Example: with this object at y = 1.0, the spawner appears at y = 0.246 with the same x
        // and z and this object's rotation.
        Instantiate(ironThornsSpawner, new Vector3(transform.position.x, transform.position.y - .754f, transform.position.z), transform.rotation);
        // Fires once per use; the Animator must define a Magic trigger parameter.
        anim.SetTrigger("Magic");
        pauze.pauzeOff();
        // Slot 25 is hidden last, after the spawn and the pause change.
        itemList.itemList[25].SetActive(false);
    }

    /// <summary>
    /// Summons the cherub at cherubPosition. pauzeOn runs at the start and pauzeOff just before
    /// slot 26 is hidden, so the last pause call this method makes is pauzeOff.
    /// </summary>
    public void UseCherub()
    {
        pauze.pauzeOn();
        anim.SetFloat("inputV", 0f);
        anim.SetFloat("inputH", 0f);
        anim.SetBool("sprinting", false);
        playerUI.GetComponent<EquipmentMenu>().canOpenMenu = false;
        // Holsters through the WeaponControl on this object before the spawn, as UseIronThorns
        // does.
        GetComponent<WeaponControl>().WeaponHolster();
        // The prefab takes cherubPosition's world position and rotation, not this object's.
        Instantiate(cherubPrefab, cherubPosition.position, cherubPosition.rotation);
        anim.SetTrigger("Magic");
        pauze.pauzeOff();
        // Slot 26 is hidden after pauzeOff.
        itemList.itemList[26].SetActive(false);
    }

    /// <summary>
    /// Runs every frame from Update. When the last entry of itemList is inactive, it hides slot 21,
    /// the slot UseDevilCoin hides, and activates the last entry. Once the last entry is active the
    /// check fails, and nothing more happens until something deactivates it again.
    /// </summary>
    private void ItemFix()
    {
        // Length - 1 picks the last element, so this follows the array's length rather than a
        // fixed index. An empty array would make this index throw.
        if (!itemList.itemList[itemList.itemList.Length-1].activeSelf)
        {
            itemList.itemList[21].SetActive(false);
            // Activating the last entry here is what stops the swap from repeating on the next
            // frame.
            itemList.itemList[itemList.itemList.Length - 1].SetActive(true);
        }
    }
}
