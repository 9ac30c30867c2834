/*
 * Runs an equipment menu with two weapon slots and one dress slot, each stored as an integer code
 * in ProgressManager.instance.data. The public button handlers write those codes, play a sound,
 * move the EventSystem selection and zero the page fields on ClosetButtonsSorting. Pressing an
 * item that is already equipped removes it instead. Every frame, Update reads the codes back and
 * mirrors them into in-use flags on a GuiObjects component, then shows or hides the two ammo
 * displays. Through SetEverythingRight it also activates the matching slot icon and swaps the
 * player's skinned mesh and material for the dress code. The LMG code 11 fills both weapon slots
 * at once, and UnequipLMG clears it and moves its loaded rounds back into a shared total. Start
 * caches every reference the handlers and Update use, so it must run before any of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Everything this component shows is derived from ProgressManager.instance.data, so writing a code
/// there, from here or from any other script, is enough for icons, flags, ammo displays and the
/// player mesh to follow on the next Update. It declares IEventSystemHandler but implements none of
/// the EventSystem handler methods itself; selection is driven only through EventSystem.current.
/// </summary>
public class EquipmentMenuButtons : MonoBehaviour, UnityEngine.EventSystems.IEventSystemHandler
{
	/// <summary>
	/// Found by the Player tag in Start. WeaponControl and the Animator are cached from it, and
	/// AlisaAttributes is fetched from it when the white dress is applied.
	/// </summary>
	GameObject player;
    /// <summary>
    /// Holds the SkinnedMeshRenderer that Start reads into playerMesh and that SetEverythingRight
    /// reaches again by GetComponent when it assigns materials.
    /// </summary>
    public GameObject playerGraphics;
    /// <summary>
    /// Start overwrites any inspector value here with the renderer on playerGraphics.
    /// SetEverythingRight compares its sharedMesh against each dress mesh to decide whether a swap
    /// is needed.
    /// </summary>
    public SkinnedMeshRenderer playerMesh;
    /// <summary>
    /// Taken from renderTextureSet in Start. Update writes every in-use flag into it each frame,
    /// and each equip or unequip handler calls its ResetRotation.
    /// </summary>
    GuiObjects renderTextureScript;
    public GameObject renderTextureSet;

    /// <summary>
    /// Cached from the player in Start. SetWeaponAnimators is called after every weapon slot
    /// change, on both the equip and the remove path.
    /// </summary>
    WeaponControl weaponControl;
    /// <summary>
    /// Read from this same GameObject in Start. Every weapon and dress handler zeroes all three of
    /// its page fields, not only the field for the slot that changed.
    /// </summary>
    ClosetButtonsSorting closetButtons;

    public GameObject slotButtons;
    /// <summary>
    /// Selected by the slot coroutines 0.1 seconds after a slot button is pressed, so focus lands
    /// on an entry of the chosen slot's list.
    /// </summary>
    public GameObject slot03BlueDressButton;
    public GameObject slot01PPKButton;
    public GameObject slot02PPKButton;
    /// <summary>
    /// The slot buttons that selection returns to after an item is equipped or removed in that
    /// slot.
    /// </summary>
    public GameObject slot01Button;
    public GameObject slot02Button;
    public GameObject slot03Button;
	/// <summary>
	/// Slot icons. For each recognised weapon code, SetEverythingRight activates one of these
	/// seventeen objects per slot and deactivates the other sixteen of that slot.
	/// </summary>
	public GameObject noneAtSlot01;
    public GameObject noneAtSlot02;
    public GameObject PPKAtSlot01;
    public GameObject PPKAtSlot02;
    public GameObject M1AtSlot01;
    public GameObject M1AtSlot02;
    public GameObject saberAtSlot01;
    public GameObject saberAtSlot02;
    public GameObject blunderbussAtSlot01;
    public GameObject blunderbussAtSlot02;
    public GameObject revolverAtSlot01;
    public GameObject revolverAtSlot02;
    public GameObject shotgunAtSlot01;
    public GameObject shotgunAtSlot02;
    public GameObject crossbowAtSlot01;
    public GameObject crossbowAtSlot02;
    public GameObject fireBallsAtSlot01;
    public GameObject fireBallsAtSlot02;
    public GameObject straightJacketSlot01;
    public GameObject straightJacketSlot02;
    public GameObject rifleAtSlot01;
    public GameObject rifleAtSlot02;
    public GameObject hammerAtSlot01;
    public GameObject hammerAtSlot02;
    public GameObject trapAtSlot01;
    public GameObject trapAtSlot02;
    public GameObject javelinAtSlot01;
    public GameObject javelinAtSlot02;
    public GameObject dualPistolsAtSlot01;
    public GameObject dualPistolsAtSlot02;
    public GameObject lmgAtSlot01;
    public GameObject lmgAtSlot02;
    public GameObject swordShieldAtSlot01;
    public GameObject swordShieldAtSlot02;
    public GameObject imageAtSlot01;
    public GameObject imageAtSlot02;
    public GameObject imageAtSlot03;

    /// <summary>
    /// Dress meshes, each paired with the material of matching name. SetEverythingRight picks a
    /// pair from the slot03Dress codes 0 to 12. Both straight jacket meshes serve code 12, and the
    /// one used depends on health and on the Animator state.
    /// </summary>
    public Mesh undressedMesh;
    public Mesh blueDressMesh;
    public Mesh militaryMesh;
    public Mesh wetSuitMesh;
    public Mesh LeatherArmorMesh;
    public Mesh nurseDressMesh;
    public Mesh eyeDressMesh;
    public Mesh whiteDressMesh;
    public Mesh bulletBeltMesh;
    public Mesh blackNurseMesh;
    public Mesh demonMesh;
    public Mesh ironArmorMesh;
    public Mesh straigtJacketMesh01;
    public Mesh straigtJacketMesh02;

    /// <summary>
    /// Assigned to the renderer together with the paired mesh, in the same guarded step, so the
    /// mesh and the material change on the same frame.
    /// </summary>
    public Material undressedMaterial;
    public Material blueDressMaterial;
    public Material militaryMaterial;
    public Material wetSuitMaterial;
    public Material leatherArmorMaterial;
    public Material nurseDressMaterial;
    public Material eyeDressMaterial;
    public Material whiteDressMaterial;
    public Material bulletBeltMaterial;
    public Material blackNurseMaterial;
    public Material demonMaterial;
    public Material ironArmorMaterial;
    public Material straigtJacketMaterial;
    public Material straigtJacketMaterial02;

    public Mesh[] makeUpMeshs;
    public Material[] makeUpMaterials;

	public GameObject closetSlot01Background1;
    public GameObject closetSlot01Background2;
    public GameObject closetSlot02Background1;
    public GameObject closetSlot02Background2;
    public GameObject closetSlot03Background1;
    public GameObject closetSlot03Background2;
	/// <summary>
	/// Ammo displays for the two weapon slots, switched on or off every frame by ShowAmmoDisplay
	/// according to its code range test.
	/// </summary>
	public GameObject slot01Ammo;
    public GameObject slot02Ammo;

    /// <summary>
    /// Start replaces this with the AudioSource on this GameObject, so a different source assigned
    /// in the inspector is never used for playback.
    /// </summary>
    public AudioSource audioSource;
    /// <summary>
    /// The saber handlers play equipSwordSound, the other weapon equips play equipWeaponSound, and
    /// weapon removal plays cancelSound. Dress changes play equipDressSound or unequipDressSound,
    /// and the slot buttons play submitSound, all at volume 1 through PlayOneShot.
    /// </summary>
    public AudioClip selectSound;
    public AudioClip submitSound;
    public AudioClip cancelSound;
    public AudioClip equipWeaponSound;
    public AudioClip equipDressSound;
    public AudioClip unequipDressSound;
    public AudioClip equipSwordSound;

    /// <summary>
    /// The first Animator found in the player's children. It is read only by the straight jacket
    /// branch, which checks the current state of layer 0 for the Fishing and FishingAction tags.
    /// </summary>
    Animator anim;

	/// <summary>
	/// Takes over the player's appearance whenever currectMakeUp is non-zero. In that case
	/// SetEverythingRight calls its SetMakeUpRemotely and does no dress mesh swapping itself.
	/// </summary>
	public MakeUpMenu makeupMenu;
	
	/// <summary>
	/// The order matters: player must be found before weaponControl and anim are read from it. If
	/// no active object carries the Player tag, FindWithTag returns null, the next GetComponent
	/// call throws, and the references after it stay unset.
	/// </summary>
	void Start ()
	{
        // Reads the renderer from playerGraphics, so playerGraphics must be assigned in the
        // inspector before play starts.
        playerMesh = playerGraphics.transform.GetComponent<SkinnedMeshRenderer>();
        player = GameObject.FindWithTag("Player");
		renderTextureScript = renderTextureSet.GetComponent<GuiObjects>();
        audioSource = gameObject.GetComponent<AudioSource>();
        weaponControl = player.GetComponent<WeaponControl>();
        // GetComponent on this object, so ClosetButtonsSorting has to sit on the same GameObject
        // as this component.
        closetButtons = GetComponent<ClosetButtonsSorting>();
        anim = player.GetComponentInChildren<Animator>();
	}
	
	/// <summary>
	/// Rebuilds every flag from the saved codes on each frame rather than only on change. A weapon
	/// flag is true when either slot holds its code, and a dress flag is true only for the single
	/// matching slot03Dress value. Example: slot01Weapon 5 and slot02Weapon 0 gives revolver_InUse
	/// true and every other weapon flag false.
	/// </summary>
	void Update ()
	{
        // Code 1 is mirrored into PPK_inUse. With the LMG equipped, both slots hold 11, so this
        // and every other single-weapon flag are false on that frame.
        if (ProgressManager.instance.data.slot01Weapon == 1 || ProgressManager.instance.data.slot02Weapon == 1)
        {
            renderTextureScript.PPK_inUse = true;
        }
        else
        {
            renderTextureScript.PPK_inUse = false;
        }

        // Code 2 in either slot sets M1_inUse.
        if (ProgressManager.instance.data.slot01Weapon == 2 || ProgressManager.instance.data.slot02Weapon == 2)
        {
            renderTextureScript.M1_inUse = true;
        }
        else
        {
            renderTextureScript.M1_inUse = false;
        }

        // Code 3 in either slot sets saber_inUse. The same code is excluded from the ammo display
        // in ShowAmmoDisplay.
        if (ProgressManager.instance.data.slot01Weapon == 3 || ProgressManager.instance.data.slot02Weapon == 3)
        {
            renderTextureScript.saber_inUse = true;
        }
        else
        {
            renderTextureScript.saber_inUse = false;
        }

        // Code 4 in either slot sets blunderbuss_InUse.
        if (ProgressManager.instance.data.slot01Weapon == 4 || ProgressManager.instance.data.slot02Weapon == 4)
        {
            renderTextureScript.blunderbuss_InUse = true;
        }
        else
        {
            renderTextureScript.blunderbuss_InUse = false;
        }

        // Code 5 in either slot sets revolver_InUse.
        if (ProgressManager.instance.data.slot01Weapon == 5 || ProgressManager.instance.data.slot02Weapon == 5)
        {
            renderTextureScript.revolver_InUse = true;
        }
        else
        {
            renderTextureScript.revolver_InUse = false;
        }

        // Code 6 in either slot sets shotgun_InUse.
        if (ProgressManager.instance.data.slot01Weapon == 6 || ProgressManager.instance.data.slot02Weapon == 6)
        {
            renderTextureScript.shotgun_InUse = true;
        }
        else
        {
            renderTextureScript.shotgun_InUse = false;
        }

        // Code 7 in either slot sets crossbow_InUse. Weapon codes continue at 8 further down,
        // after the dress flags.
        if (ProgressManager.instance.data.slot01Weapon == 7 || ProgressManager.instance.data.slot02Weapon == 7)
        {
            renderTextureScript.crossbow_InUse = true;
        }
        else
        {
            renderTextureScript.crossbow_InUse = false;
        }

        // slot03Dress holds a single value, so at most one of the dress flags below is true on a
        // given frame. Code 0 leaves them all false.
        if (ProgressManager.instance.data.slot03Dress == 1)
        {
            renderTextureScript.BlueDress_inUse = true;
        }
        else
        {
            renderTextureScript.BlueDress_inUse = false;
        }

        // Dress code 2 sets MilitaryDress_inUse. The remaining dress checks follow the same
        // pattern up to code 12.
        if (ProgressManager.instance.data.slot03Dress == 2)
        {
            renderTextureScript.MilitaryDress_inUse = true;
        }
        else
        {
            renderTextureScript.MilitaryDress_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 3)
        {
            renderTextureScript.wetSuit_inUse = true;
        }
        else
        {
            renderTextureScript.wetSuit_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 4)
        {
            renderTextureScript.leatherArmor_inUse = true;
        }
        else
        {
            renderTextureScript.leatherArmor_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 5)
        {
            renderTextureScript.nurseDress_inUse = true;
        }
        else
        {
            renderTextureScript.nurseDress_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 6)
        {
            renderTextureScript.eyeDress_inUse = true;
        }
        else
        {
            renderTextureScript.eyeDress_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 7)
        {
            renderTextureScript.whiteDress_inUse = true;
        }
        else
        {
            renderTextureScript.whiteDress_inUse = false;
        }

        // Dress code 8 sets bulletBelts_inUse. Any slot03Dress value outside 1 to 12 leaves every
        // dress flag false.
        if (ProgressManager.instance.data.slot03Dress == 8)
        {
            renderTextureScript.bulletBelts_inUse = true;
        }
        else
        {
            renderTextureScript.bulletBelts_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 9)
        {
            renderTextureScript.blackNurse_inUse = true;
        }
        else
        {
            renderTextureScript.blackNurse_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 10)
        {
            renderTextureScript.demon_inUse = true;
        }
        else
        {
            renderTextureScript.demon_inUse = false;
        }

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            renderTextureScript.ironArmor_inUse = true;
        }
        else
        {
            renderTextureScript.ironArmor_inUse = false;
        }

        // Dress code 12 sets straightJacket_inUse whichever of the two straight jacket meshes is
        // currently shown.
        if (ProgressManager.instance.data.slot03Dress == 12)
        {
            renderTextureScript.straightJacket_inUse = true;
        }
        else
        {
            renderTextureScript.straightJacket_inUse = false;
        }

        // Code 8 in either slot sets rifle_InUse. Negative slot codes such as -1 to -3 match none
        // of these weapon checks, so they set no weapon flag.
        if (ProgressManager.instance.data.slot01Weapon == 8 || ProgressManager.instance.data.slot02Weapon == 8)
        {
            renderTextureScript.rifle_InUse = true;
        }
        else
        {
            renderTextureScript.rifle_InUse = false;
        }

        // Code 9 in either slot sets trap_InUse.
        if (ProgressManager.instance.data.slot01Weapon == 9 || ProgressManager.instance.data.slot02Weapon == 9)
        {
            renderTextureScript.trap_InUse = true;
        }
        else
        {
            renderTextureScript.trap_InUse = false;
        }

        // Code 10 in either slot sets dualPisols_InUse, spelled exactly as the GuiObjects field it
        // writes.
        if (ProgressManager.instance.data.slot01Weapon == 10 || ProgressManager.instance.data.slot02Weapon == 10)
        {
            renderTextureScript.dualPisols_InUse = true;
        }
        else
        {
            renderTextureScript.dualPisols_InUse = false;
        }

        // Code 11 is written to both slots by the LMG handlers, so this check is normally
        // satisfied by both sides at once.
        if (ProgressManager.instance.data.slot01Weapon == 11 || ProgressManager.instance.data.slot02Weapon == 11)
        {
            renderTextureScript.lmg_InUse = true;
        }
        else
        {
            renderTextureScript.lmg_InUse = false;
        }

        // Code 12 in either slot sets SwordShield_InUse.
        if (ProgressManager.instance.data.slot01Weapon == 12 || ProgressManager.instance.data.slot02Weapon == 12)
        {
            renderTextureScript.SwordShield_InUse = true;
        }
        else
        {
            renderTextureScript.SwordShield_InUse = false;
        }

        // Code 13 in either slot sets hammer_InUse. The hammer handlers use equipWeaponSound, not
        // the sword sound.
        if (ProgressManager.instance.data.slot01Weapon == 13 || ProgressManager.instance.data.slot02Weapon == 13)
        {
            renderTextureScript.hammer_InUse = true;
        }
        else
        {
            renderTextureScript.hammer_InUse = false;
        }

        // Code 14 in either slot sets javelin_InUse. It is the highest weapon code the handlers
        // write.
        if (ProgressManager.instance.data.slot01Weapon == 14 || ProgressManager.instance.data.slot02Weapon == 14)
        {
            renderTextureScript.javelin_InUse = true;
        }
        else
        {
            renderTextureScript.javelin_InUse = false;
        }

		// ShowAmmoDisplay touches only the two ammo objects, and SetEverythingRight handles the
		// slot icons and the player mesh, so both read the same codes without affecting each
		// other's objects.
		ShowAmmoDisplay();
		SetEverythingRight();
	}

	/// <summary>
	/// Clearing the selection first matters because the EventSystem ignores a request to select the
	/// object that is already selected. Going through null makes slot01Button receive a fresh
	/// selection either way.
	/// </summary>
	public void FirstSelection()
	{
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
	}
	
	/// <summary>
	/// Clears focus at once so input does not keep acting on the slot button during the short wait.
	/// The coroutine is started by its string name, so renaming Slot01ButtonWaitSelect without
	/// updating this string stops the selection from ever moving. The sound plays immediately,
	/// while the new selection arrives 0.1 seconds later.
	/// </summary>
	public void Slot01Button ()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine("Slot01ButtonWaitSelect");
        audioSource.PlayOneShot(submitSound, 1f);
    }

    /// <summary>
    /// Same flow as Slot01Button, but the coroutine selects slot02PPKButton.
    /// </summary>
    public void Slot02Button ()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine("Slot02ButtonWaitSelect");
        audioSource.PlayOneShot(submitSound, 1f);
    }

    /// <summary>
    /// Same flow for the dress slot: selection is cleared now, and slot03BlueDressButton is
    /// selected after the delay.
    /// </summary>
    public void Slot03Button ()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine("Slot03ButtonWaitSelect");
        audioSource.PlayOneShot(submitSound, 1f);
    }

    /// <summary>
    /// Empties slot 01 and returns focus straight to slot01Button without clearing it first. Every
    /// slot-01 weapon handler also uses this as its toggle-off path. If the LMG was equipped, both
    /// slots held 11: this sets slot 01 to 0, and UnequipLMG then clears slot 02 and banks the LMG
    /// rounds.
    /// </summary>
    public void NoneSlot01Button()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        // Writing 0 is enough for the icon change, because SetEverythingRight shows noneAtSlot01
        // on the next Update.
        ProgressManager.instance.data.slot01Weapon = 0;
        renderTextureScript.ResetRotation();
        audioSource.PlayOneShot(cancelSound, 1f);
        UnequipLMG();
    }

    /// <summary>
    /// Mirror of NoneSlot01Button for slot 02. UnequipLMG again clears the other slot if it still
    /// holds 11.
    /// </summary>
    public void NoneSlot02Button()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        ProgressManager.instance.data.slot02Weapon = 0;
        renderTextureScript.ResetRotation();
        audioSource.PlayOneShot(cancelSound, 1f);
        UnequipLMG();
    }

    /// <summary>
    /// The toggle test looks at both slots but always empties slot 01. For example, with slot01 at
    /// 5 and slot02 at 1, pressing this sets slot01 to 0 and slot02 keeps the PPK. Otherwise code 1
    /// is written to slot 01, even if slot 02 then holds something else.
    /// </summary>
    public void PPKSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 1 || ProgressManager.instance.data.slot02Weapon == 1)
        {
            NoneSlot01Button();
        }
        else
        {
            // Clearing and then reselecting slot01Button makes the EventSystem treat it as a new
            // selection even when it was already selected. Focus leaves the weapon list and goes
            // back to the slot button.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 1;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        // Runs after both branches, so the player's weapon animators follow the new codes whether
        // a weapon was added or removed.
        weaponControl.SetWeaponAnimators();
        // Zeroes the page index of all three slot lists, so any list opened next starts on its
        // first page.
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        // Also runs on the equip path. If the LMG held both slots, writing 1 here replaced only
        // slot 01; this call clears the 11 left in slot 02 and moves the loaded LMG rounds back to
        // the shared total. On the toggle-off path it is a second call that finds nothing left to
        // change.
        UnequipLMG();
    }

    /// <summary>
    /// Slot-02 twin of PPKSlot01Button: finding the PPK in either slot empties slot 02, otherwise
    /// slot 02 receives code 1.
    /// </summary>
    public void PPKSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 1 || ProgressManager.instance.data.slot02Weapon == 1)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 1;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 2. This follows the same toggle and cleanup sequence as the PPK buttons, including the
    /// check of both slots before emptying slot 01.
    /// </summary>
    public void M1Slot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 2 || ProgressManager.instance.data.slot02Weapon == 2)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 2;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 2 written to slot 02. An M1 already sitting in slot 01 makes this press empty slot 02
    /// instead.
    /// </summary>
    public void M1Slot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 2 || ProgressManager.instance.data.slot02Weapon == 2)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 2;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 3, announced with equipSwordSound instead of the gun sound. ShowAmmoDisplay hides the
    /// ammo display for a slot holding this code.
    /// </summary>
    public void SaberSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 3 || ProgressManager.instance.data.slot02Weapon == 3)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 3;
            renderTextureScript.ResetRotation();
            // The saber handlers are the only weapon handlers that play the sword sound. Every
            // other weapon code, including sword and shield, uses equipWeaponSound.
            audioSource.PlayOneShot(equipSwordSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 3 into slot 02, with the same sword sound and the same hidden ammo display for that
    /// slot.
    /// </summary>
    public void SaberSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 3 || ProgressManager.instance.data.slot02Weapon == 3)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 3;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipSwordSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 4, shown with ammo because it lies between 1 and 11 and is not 3.
    /// </summary>
    public void BlunderbussSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 4 || ProgressManager.instance.data.slot02Weapon == 4)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 4;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 4 into slot 02. As with the other pairs, the toggle check spans both slots.
    /// </summary>
    public void BlunderbussSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 4 || ProgressManager.instance.data.slot02Weapon == 4)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 4;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 5. Selecting it while the LMG fills both slots leaves slot 01 at 5 and, through
    /// UnequipLMG, slot 02 at 0.
    /// </summary>
    public void RevolverSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 5 || ProgressManager.instance.data.slot02Weapon == 5)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 5;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 5 into slot 02. UnequipLMG then clears slot 01 if that slot still held 11.
    /// </summary>
    public void RevolverSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 5 || ProgressManager.instance.data.slot02Weapon == 5)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 5;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 6 into slot 01, with the usual sound, animator refresh, page reset and LMG cleanup.
    /// </summary>
    public void ShotgunSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 6 || ProgressManager.instance.data.slot02Weapon == 6)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 6;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 6 into slot 02. The same weapon cannot end up in both slots through these handlers,
    /// because a match in either slot takes the remove path.
    /// </summary>
    public void ShotgunSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 6 || ProgressManager.instance.data.slot02Weapon == 6)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 6;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 7 into slot 01. Crossbow ammo is shown because 7 passes the ShowAmmoDisplay range test.
    /// </summary>
    public void CrossbowSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 7 || ProgressManager.instance.data.slot02Weapon == 7)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 7;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 7 into slot 02.
    /// </summary>
    public void CrossbowSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 7 || ProgressManager.instance.data.slot02Weapon == 7)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 7;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 8 into slot 01. The icon for it is rifleAtSlot01, handled in SetEverythingRight after
    /// the negative-code blocks.
    /// </summary>
    public void RifleSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 8 || ProgressManager.instance.data.slot02Weapon == 8)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 8;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 8 into slot 02.
    /// </summary>
    public void RifleSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 8 || ProgressManager.instance.data.slot02Weapon == 8)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 8;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 9 into slot 01. It counts as an ammo weapon for ShowAmmoDisplay, since 9 is below 12.
    /// </summary>
    public void TrapSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 9 || ProgressManager.instance.data.slot02Weapon == 9)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 9;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 9 into slot 02.
    /// </summary>
    public void TrapSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 9 || ProgressManager.instance.data.slot02Weapon == 9)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 9;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 10 into slot 01, the highest code below the LMG. An equipped LMG is removed by the
    /// UnequipLMG call at the end.
    /// </summary>
    public void DualPistolsSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 10 || ProgressManager.instance.data.slot02Weapon == 10)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 10;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 10 into slot 02.
    /// </summary>
    public void DualPistolsSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 10 || ProgressManager.instance.data.slot02Weapon == 10)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 10;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Writes 11 to both slots, so whatever was in either slot is overwritten. For example, slot01
    /// 5 and slot02 7 become 11 and 11. UnequipLMG is not called on this path, which keeps the LMG
    /// loaded. Pressing it again takes NoneSlot01Button, which empties slot 01, and its UnequipLMG
    /// empties slot 02 as well.
    /// </summary>
    public void LMGSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 11 || ProgressManager.instance.data.slot02Weapon == 11)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            // Both writes are needed; each slot's icon, ammo display and in-use flag read their
            // own slot code independently.
            ProgressManager.instance.data.slot01Weapon = 11;
            ProgressManager.instance.data.slot02Weapon = 11;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        // No UnequipLMG here, unlike every other weapon handler, so LMG_CurrentAmmo is left
        // untouched on equip.
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Same as LMGSlot01Button with the writes in the other order, which gives the same result, but
    /// focus returns to slot02Button instead.
    /// </summary>
    public void LMGSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 11 || ProgressManager.instance.data.slot02Weapon == 11)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 11;
            ProgressManager.instance.data.slot01Weapon = 11;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Code 12 into slot 01. Because ShowAmmoDisplay only shows ammo for codes below 12, this
    /// slot's ammo display goes dark.
    /// </summary>
    public void SwordShieldSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 12 || ProgressManager.instance.data.slot02Weapon == 12)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 12;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 12 into slot 02, with no ammo display for that slot.
    /// </summary>
    public void SwordShieldSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 12 || ProgressManager.instance.data.slot02Weapon == 12)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 12;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 13 into slot 01, with no ammo display since 13 is above the range test.
    /// </summary>
    public void HammerSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 13 || ProgressManager.instance.data.slot02Weapon == 13)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 13;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 13 into slot 02.
    /// </summary>
    public void HammerSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 13 || ProgressManager.instance.data.slot02Weapon == 13)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 13;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 14 into slot 01, the last weapon code the handlers produce. It has no ammo display.
    /// </summary>
    public void JavelinSlot01Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 14 || ProgressManager.instance.data.slot02Weapon == 14)
        {
            NoneSlot01Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot01Weapon = 14;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Code 14 into slot 02. Like the other pairs, it ends with the animator refresh, page reset
    /// and LMG cleanup.
    /// </summary>
    public void JavelinSlot02Button()
    {
        if(ProgressManager.instance.data.slot01Weapon == 14 || ProgressManager.instance.data.slot02Weapon == 14)
        {
            NoneSlot02Button();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot02Weapon = 14;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipWeaponSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02Button);
        }
        weaponControl.SetWeaponAnimators();
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
        UnequipLMG();
    }

    /// <summary>
    /// Clears code 11 from each slot that holds it, then banks the loaded LMG rounds. Example:
    /// LMG_CurrentAmmo 30 and luisBullets_Total 120 become 0 and 150. The ammo transfer does not
    /// depend on the slot checks; any positive LMG_CurrentAmmo is moved whether or not a slot held
    /// 11.
    /// </summary>
    void UnequipLMG()
    {
        if(ProgressManager.instance.data.slot01Weapon == 11)
        {
            ProgressManager.instance.data.slot01Weapon = 0;
        }

        if(ProgressManager.instance.data.slot02Weapon == 11)
        {
            ProgressManager.instance.data.slot02Weapon = 0;
        }

        // The greater-than-zero test means zero or negative values stay where they are and are
        // never added to the total.
        if(ProgressManager.instance.data.LMG_CurrentAmmo > 0)
        {
            ProgressManager.instance.data.luisBullets_Total += ProgressManager.instance.data.LMG_CurrentAmmo;
            ProgressManager.instance.data.LMG_CurrentAmmo = 0;
        }
    }

    /// <summary>
    /// Sets the dress code to 0 and returns focus to slot03Button. Like the other dress handlers,
    /// it neither refreshes weapon animators nor touches weapon slots. The mesh changes on the next
    /// Update, and only while currectMakeUp is 0.
    /// </summary>
    public void UndressedButton()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        ProgressManager.instance.data.slot03Dress = 0;
        renderTextureScript.ResetRotation();
        audioSource.PlayOneShot(unequipDressSound, 1f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
    }

    /// <summary>
    /// Dress code 1. There is a single dress slot, so the toggle test only compares slot03Dress
    /// with this button's own code; pressing it again while worn calls UndressedButton.
    /// </summary>
    public void BlueDressButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 1)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 1;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        // Runs after either branch, so taking off a dress by pressing it again also resets the
        // pages.
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 2, with the same toggle and selection steps as the blue dress.
    /// </summary>
    public void MilitaryDressButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 2)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 2;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 3. The wet suit's mesh and material are applied by SetEverythingRight on the next
    /// frame.
    /// </summary>
    public void WetSuitButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 3)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 3;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 4. It is paired with LeatherArmorMesh and leatherArmorMaterial in
    /// SetEverythingRight.
    /// </summary>
    public void LeatherButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 4)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 4;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 5.
    /// </summary>
    public void NurseDressButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 5)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 5;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 6.
    /// </summary>
    public void EyeDressButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 6)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 6;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 7. Applying it also recomputes a value on AlisaAttributes through
    /// CalculateWhiteDressDef when the mesh is swapped in.
    /// </summary>
    public void WhiteDressButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 7)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 7;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 8.
    /// </summary>
    public void BulletBeltsButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 8)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 8;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 9.
    /// </summary>
    public void BlackNurseButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 9)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 9;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }
        
    /// <summary>
    /// Dress code 10.
    /// </summary>
    public void DemonButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 10)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 10;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 11, the last of the single-mesh dresses.
    /// </summary>
    public void IronArmorButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 11)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 11;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

    /// <summary>
    /// Dress code 12. SetEverythingRight shows one of two meshes for it, depending on PlayerHealth
    /// and the Animator state.
    /// </summary>
    public void StraightJacketButton()
    {
        if(ProgressManager.instance.data.slot03Dress == 12)
        {
            UndressedButton();
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            ProgressManager.instance.data.slot03Dress = 12;
            renderTextureScript.ResetRotation();
            audioSource.PlayOneShot(equipDressSound, 1f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03Button);
        }
        closetButtons.slot01Page = 0;
        closetButtons.slot02Page = 0;
        closetButtons.slot03Page = 0;
    }

	/// <summary>
	/// Forces slot 01 to the PPK without a toggle check, sound, selection change, page reset or
	/// UnequipLMG, so a slot 02 holding 11 keeps it. Only noneAtSlot01 is hidden here. Because
	/// PPKAtSlot01 is then already active, the matching guard in SetEverythingRight skips its block
	/// and leaves any other slot-01 icon as it was.
	/// </summary>
	public void PickedUpPPK()
	{
        ProgressManager.instance.data.slot01Weapon = 1;
        noneAtSlot01.SetActive(false);
        PPKAtSlot01.SetActive(true);
        // Sets fields directly on the player's WeaponControl and Animator. The animator bool
        // equipPPK is raised here and is not lowered anywhere in this class.
        player.GetComponent<WeaponControl>().weaponSwitched = false;
		player.GetComponentInChildren<Animator>().SetBool("equipPPK", true);
	}
	
	/// <summary>
	/// A slot shows ammo only for codes 1 to 11 other than 3. Examples: 0 hides it, 3 hides it, 5
	/// shows it, 11 shows it, and 12, 13 and 14 hide it. Any negative code also hides it.
	/// </summary>
	void ShowAmmoDisplay()
	{
		if(ProgressManager.instance.data.slot01Weapon > 0 && ProgressManager.instance.data.slot01Weapon != 3 && ProgressManager.instance.data.slot01Weapon < 12)
		{
			slot01Ammo.SetActive(true);
		}
		else
		{
			slot01Ammo.SetActive(false);
		}
		
		if(ProgressManager.instance.data.slot02Weapon > 0 && ProgressManager.instance.data.slot02Weapon != 3 && ProgressManager.instance.data.slot02Weapon < 12)
		{
			slot02Ammo.SetActive(true);
		}
		else
		{
			slot02Ammo.SetActive(false);
		}
	}

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is zero this selection does not
    /// arrive until time runs again.
    /// </summary>
    IEnumerator Slot01ButtonWaitSelect()
    {
       yield return new WaitForSeconds(0.1f);
       UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot01PPKButton);
    }

    /// <summary>
    /// Same delayed selection for the slot 02 list.
    /// </summary>
    IEnumerator Slot02ButtonWaitSelect()
    {
       yield return new WaitForSeconds(0.1f);
       UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot02PPKButton);
    }

    /// <summary>
    /// Same delayed selection for the dress list.
    /// </summary>
    IEnumerator Slot03ButtonWaitSelect()
    {
       yield return new WaitForSeconds(0.1f);
       UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(slot03BlueDressButton);
    }

	/// <summary>
	/// Called every frame. Each icon block first checks activeSelf on the icon it wants, so the run
	/// of SetActive calls happens only on the frame a code changes. A code matching no block, such
	/// as 15 or -4, leaves the slot's icons exactly as they were.
	/// </summary>
	void SetEverythingRight()
	{
        // Code 0 shows the empty icon and hides all sixteen weapon icons of slot 01.
        if(ProgressManager.instance.data.slot01Weapon == 0)
        {
            if(noneAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(true);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        // Empty-slot icon for slot 02, guarded the same way.
        if(ProgressManager.instance.data.slot02Weapon == 0)
        {
            if(noneAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(true);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 1. Each later block repeats this shape: activate one icon, deactivate the remaining
        // sixteen of the same slot.
        if(ProgressManager.instance.data.slot01Weapon == 1)
        {
            if(PPKAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(true);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 1)
        {
            if(PPKAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(true);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 2 shows M1AtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 2)
        {
            if(M1AtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(true);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 2)
        {
            if(M1AtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(true);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 3 shows saberAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 3)
        {
            if(saberAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(true);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 3)
        {
            if(saberAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(true);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 4 shows blunderbussAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 4)
        {
            if(blunderbussAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(true);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 4)
        {
            if(blunderbussAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(true);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 5 shows revolverAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 5)
        {
            if(revolverAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(true);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 5)
        {
            if(revolverAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(true);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 6 shows shotgunAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 6)
        {
            if(shotgunAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(true);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 6)
        {
            if(shotgunAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(true);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 7 shows crossbowAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 7)
        {
            if(crossbowAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(true);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 7)
        {
            if(crossbowAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(true);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Negative codes are not written by any handler here but still get icons: both -1 and -2
        // show the straight jacket icon in slot 01.
        if(ProgressManager.instance.data.slot01Weapon == -1 || ProgressManager.instance.data.slot01Weapon == -2)
        {
            if(straightJacketSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(true);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        // The same pair of negative codes shows the straight jacket icon in slot 02.
        if(ProgressManager.instance.data.slot02Weapon == -1 || ProgressManager.instance.data.slot02Weapon == -2)
        {
            if(straightJacketSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(true);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code -3 shows the fireballs icon in slot 01.
        if(ProgressManager.instance.data.slot01Weapon == -3)
        {
            if(fireBallsAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(true);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        // Code -3 shows the fireballs icon in slot 02.
        if(ProgressManager.instance.data.slot02Weapon == -3)
        {
            if(fireBallsAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(true);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 8 shows rifleAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 8)
        {
            if(rifleAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(true);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 8)
        {
            if(rifleAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(true);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 9 shows trapAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 9)
        {
            if(trapAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(true);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 9)
        {
            if(trapAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(true);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 10 shows dualPistolsAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 10)
        {
            if(dualPistolsAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(true);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 10)
        {
            if(dualPistolsAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(true);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 11 shows the LMG icon. The LMG handlers put 11 into both slots, so this block and
        // its slot 02 twin normally switch together.
        if(ProgressManager.instance.data.slot01Weapon == 11)
        {
            if(lmgAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(true);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 11)
        {
            if(lmgAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(true);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 12 shows swordShieldAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 12)
        {
            if(swordShieldAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(true);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 12)
        {
            if(swordShieldAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(true);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }

        // Code 13 shows hammerAtSlot01.
        if(ProgressManager.instance.data.slot01Weapon == 13)
        {
            if(hammerAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(false);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(true);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 13)
        {
            if(hammerAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(false);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(true);
            }
        }

        // Code 14 shows javelinAtSlot01, the last weapon block.
        if(ProgressManager.instance.data.slot01Weapon == 14)
        {
            if(javelinAtSlot01.activeSelf == false)
            {
                noneAtSlot01.SetActive(false);
                PPKAtSlot01.SetActive(false);
                M1AtSlot01.SetActive(false);
                saberAtSlot01.SetActive(false);
                blunderbussAtSlot01.SetActive(false);
                revolverAtSlot01.SetActive(false);
                shotgunAtSlot01.SetActive(false);
                crossbowAtSlot01.SetActive(false);
                fireBallsAtSlot01.SetActive(false);
                straightJacketSlot01.SetActive(false);
                rifleAtSlot01.SetActive(false);
                swordShieldAtSlot01.SetActive(false);
                javelinAtSlot01.SetActive(true);
                lmgAtSlot01.SetActive(false);
                trapAtSlot01.SetActive(false);
                dualPistolsAtSlot01.SetActive(false);
                hammerAtSlot01.SetActive(false);
            }
        }

        if(ProgressManager.instance.data.slot02Weapon == 14)
        {
            if(javelinAtSlot02.activeSelf == false)
            {
                noneAtSlot02.SetActive(false);
                PPKAtSlot02.SetActive(false);
                M1AtSlot02.SetActive(false);
                saberAtSlot02.SetActive(false);
                blunderbussAtSlot02.SetActive(false);
                revolverAtSlot02.SetActive(false);
                shotgunAtSlot02.SetActive(false);
                crossbowAtSlot02.SetActive(false);
                fireBallsAtSlot02.SetActive(false);
                straightJacketSlot02.SetActive(false);
                rifleAtSlot02.SetActive(false);
                swordShieldAtSlot02.SetActive(false);
                javelinAtSlot02.SetActive(true);
                lmgAtSlot02.SetActive(false);
                trapAtSlot02.SetActive(false);
                dualPistolsAtSlot02.SetActive(false);
                hammerAtSlot02.SetActive(false);
            }
        }
                            
        // With a makeup selected, no dress mesh is applied here; the look is handed to MakeUpMenu
        // every frame instead.
        if(ProgressManager.instance.data.currectMakeUp == 0)        
        {                                                           
            // Each dress branch compares sharedMesh first, so the mesh and material are assigned
            // only on the frame the dress changes. A slot03Dress value above 12 matches no branch
            // and keeps the current mesh.
            if(ProgressManager.instance.data.slot03Dress == 0)
            {                       
                if(playerMesh.sharedMesh != undressedMesh)          
                {                                                   
                    playerMesh.sharedMesh = undressedMesh;          
                    // Start read playerMesh from this same object, so this GetComponent reaches
                    // the renderer whose mesh was just set.
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = undressedMaterial;
                }       
            }       
            else if(ProgressManager.instance.data.slot03Dress == 1)
            {                       
                if(playerMesh.sharedMesh != blueDressMesh)          
                {                                                   
                    playerMesh.sharedMesh = blueDressMesh;          
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = blueDressMaterial;    
                }       
            }       
            else if(ProgressManager.instance.data.slot03Dress == 2)
            {                       
                if(playerMesh.sharedMesh != militaryMesh)           
                {                                                   
                    playerMesh.sharedMesh = militaryMesh;           
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = militaryMaterial;
                }                       
            }                       
            else if(ProgressManager.instance.data.slot03Dress == 3)
            {                       
                if(playerMesh.sharedMesh != wetSuitMesh)            
                {                                                   
                    playerMesh.sharedMesh = wetSuitMesh;            
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = wetSuitMaterial;
                }                       
            }                       
            else if(ProgressManager.instance.data.slot03Dress == 4)
            {                       
                if(playerMesh.sharedMesh != LeatherArmorMesh)       
                {                                                   
                    playerMesh.sharedMesh = LeatherArmorMesh;       
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = leatherArmorMaterial;
                }                        
            }
            else if(ProgressManager.instance.data.slot03Dress == 5)
            {                       
                if(playerMesh.sharedMesh != nurseDressMesh)         
                {                                                   
                    playerMesh.sharedMesh = nurseDressMesh;         
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = nurseDressMaterial;
                }                        
            }                        
            else if(ProgressManager.instance.data.slot03Dress == 6)
            {                        
                if(playerMesh.sharedMesh != eyeDressMesh)           
                {                                                   
                    playerMesh.sharedMesh = eyeDressMesh;           
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = eyeDressMaterial;
                }                        
            }       
            else if(ProgressManager.instance.data.slot03Dress == 7)
            {                       
                if(playerMesh.sharedMesh != whiteDressMesh)         
                {                                                   
                    playerMesh.sharedMesh = whiteDressMesh;         
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = whiteDressMaterial;
                    // Sits inside the sharedMesh guard, so it runs once each time the white dress
                    // mesh is applied, not every frame.
                    player.GetComponent<AlisaAttributes>().CalculateWhiteDressDef();
                }                        
            }                        
            else if(ProgressManager.instance.data.slot03Dress == 8)
            {                        
                if(playerMesh.sharedMesh != bulletBeltMesh)         
                {                                                   
                    playerMesh.sharedMesh = bulletBeltMesh;         
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = bulletBeltMaterial;
                }                        
            }                        
            else if(ProgressManager.instance.data.slot03Dress == 9)
            {                        
                if(playerMesh.sharedMesh != blackNurseMesh)         
                {                                                   
                    playerMesh.sharedMesh = blackNurseMesh;         
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = blackNurseMaterial;
                }                        
            }                        
            else if(ProgressManager.instance.data.slot03Dress == 10)
            {                        
                if(playerMesh.sharedMesh != demonMesh)              
                {                                                   
                    playerMesh.sharedMesh = demonMesh;              
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = demonMaterial;
                }
            }
            else if(ProgressManager.instance.data.slot03Dress == 11)
            {                       
                if(playerMesh.sharedMesh != ironArmorMesh)          
                {                                                   
                    playerMesh.sharedMesh = ironArmorMesh;          
                    playerGraphics.GetComponent<SkinnedMeshRenderer>().material = ironArmorMaterial;
                }                        
            }
            else if(ProgressManager.instance.data.slot03Dress == 12)
            {
                // Shows the first jacket mesh only while PlayerHealth is above 40 and layer 0 is
                // in neither fishing state. Example: health 50, not fishing, gives mesh 01; at
                // health 40 this test fails and the next block switches to mesh 02.
                if(playerMesh.sharedMesh != straigtJacketMesh01 && ProgressManager.instance.data.PlayerHealth > 40)
                {
                    if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Fishing") == false && anim.GetCurrentAnimatorStateInfo(0).IsTag("FishingAction") == false)
                    {
                        playerMesh.sharedMesh = straigtJacketMesh01;
                        playerGraphics.GetComponent<SkinnedMeshRenderer>().material = straigtJacketMaterial;
                    }
                }

                // Covers the opposite case: health at or below 40, or a fishing state, brings in
                // mesh 02. Once mesh 02 is shown under those conditions, neither block changes
                // anything on later frames, so the swap happens once per transition.
                if(playerMesh.sharedMesh != straigtJacketMesh02)
                {
                    if(ProgressManager.instance.data.PlayerHealth <= 40 || anim.GetCurrentAnimatorStateInfo(0).IsTag("Fishing") || anim.GetCurrentAnimatorStateInfo(0).IsTag("FishingAction"))
                    {
                        playerMesh.sharedMesh = straigtJacketMesh02;
                        playerGraphics.GetComponent<SkinnedMeshRenderer>().material = straigtJacketMaterial02;
                    }
                }
            }   
        }
        else
        {
			// Called every frame while currectMakeUp is non-zero, with no check for change on this
			// side.
			makeupMenu.SetMakeUpRemotely();
        }
	}
}
