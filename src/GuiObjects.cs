/*
 * Keeps the 3D preview models for two weapon slots, one dress slot, a closet display and a medkit
 * in step with saved progress data, switching them on or off and spinning them every frame. Each
 * Update reads the slot indices from ProgressManager.instance.data and activates one preview per
 * slot for each index it recognises. It then shows or hides each closet item from its public
 * in-use flag, spins the stand whose selected flag is set, and shows the medkit while the saved
 * count is positive. After that, each slot whose rotate flag is true spins its previews at
 * rotateSpeed degrees per second, and a slot whose flag is false is snapped back to its rest pose.
 * Nothing in this class writes the in-use, selected or rotate flags, so other components drive the
 * display by setting them. The object survives scene loads and destroys itself when more than one
 * object tagged RenderTextureSet exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single MonoBehaviour that holds every preview reference directly. All behaviour runs from
/// Unity's Awake, Start and Update callbacks, plus the public ResetRotation and WhichObjectToShow,
/// which other code can also call.
/// </summary>
public class GuiObjects : MonoBehaviour {

    /// <summary>
    /// Slot one previews. WhichObjectToShow turns on one of these fifteen objects according to
    /// ProgressManager's slot01Weapon index and turns off the other fourteen. The None object is
    /// shown for an index of zero or below, and every one of the fifteen must be assigned, because
    /// each is touched on every frame.
    /// </summary>
    public GameObject Slot01_None_Obj;
    public GameObject Slot01_M1_Obj;
    public GameObject Slot01_PPK_Obj;
    public GameObject Slot01_Saber_Obj;
    /// <summary>
    /// These slot one weapons are matched to indices 4 to 14 in WhichObjectToShow, but not in
    /// declaration order. Blunderbuss, revolver, shotgun and crossbow take 4 to 7, rifle takes 8,
    /// then trap 9, dual pistols 10, LMG 11, sword and shield 12, hammer 13 and javelin 14.
    /// </summary>
    public GameObject slot01_Blunderbuss_Obj;
    public GameObject slot01_Revolver_Obj;
    public GameObject slot01_Shotgun_Obj;
    public GameObject slot01_Crossbow_Obj;
    public GameObject slot01_Rifle_Obj;
    public GameObject slot01_SwordAndShield_Obj;
    public GameObject slot01_Hammer_Obj;
    public GameObject slot01_Trap_Obj;
    public GameObject slot01_Javelin_Obj;
    public GameObject slot01_DualPistols_Obj;
    public GameObject slot01_LMG_Obj;


    /// <summary>
    /// Slot two previews mirror slot one object for object. They are driven by slot02Weapon with
    /// exactly the same index-to-object mapping, and by slot02Rotate for spinning.
    /// </summary>
    public GameObject Slot02_None_Obj;
    public GameObject Slot02_M1_Obj;
    public GameObject Slot02_PPK_Obj;
    public GameObject Slot02_Saber_Obj;
    public GameObject slot02_Blunderbuss_Obj;
    public GameObject slot02_Revolver_Obj;
    public GameObject slot02_Shotgun_Obj;
    public GameObject slot02_Crossbow_Obj;
    public GameObject slot02_Rifle_Obj;
    public GameObject slot02_SwordAndShield_Obj;
    public GameObject slot02_Hammer_Obj;
    public GameObject slot02_Trap_Obj;
    public GameObject slot02_Javelin_Obj;
    public GameObject slot02_DualPistols_Obj;
    public GameObject slot02_LMG_Obj;

    /// <summary>
    /// Dress slot previews: a None object plus twelve dresses, chosen by slot03Dress. Index 0 shows
    /// None, indices 1 to 12 each show one dress in the order these fields are declared, and
    /// slot03Rotate controls spinning.
    /// </summary>
    public GameObject Slot03_None_Obj;
    public GameObject blueDress_Obj;
    public GameObject militaryDress_Obj;
    public GameObject wetSuit_Obj;
    public GameObject leatherArmor_Obj;
    public GameObject nurseDress_Obj;
    public GameObject eyeDress_Obj;
    public GameObject whiteDress_Obj;
    public GameObject bulletBelts_Obj;
    public GameObject blackNurse_Obj;
    public GameObject demon_Obj;
    public GameObject ironArmor_Obj;
    public GameObject straightJacket_Obj;

    /// <summary>
    /// Page arrow models in the closet. ClosetObjects spins each one about its local Y axis while
    /// its matching closetNextPage or closetPreviousPage flag is true, and otherwise rewrites its
    /// rest rotation every frame.
    /// </summary>
    public GameObject nextPage01_Obj;
    public GameObject previousPage01_Obj;
    public GameObject nextPage02_Obj;
    public GameObject previousPage02_Obj;

    public GameObject keyMenu_Camera;
    public GameObject slot01_Camera;
    public GameObject slot02_Camera;
    public GameObject slot03_Camera;

    /// <summary>
    /// Spin rate in degrees per second for every spinning preview, stand and arrow, multiplied by
    /// Time.deltaTime so the speed does not depend on frame rate. At 60 frames per second deltaTime
    /// is about 0.0167, giving roughly -1.42 degrees a frame, so a full turn takes 360 / 85, about
    /// 4.2 seconds. The negative sign sets the direction of turn about whichever axis each call
    /// uses.
    /// </summary>
    private float rotateSpeed = -85.0f;

    /// <summary>
    /// When one of these is true, that slot's previews spin a little every frame. When it is false,
    /// Update writes the rest pose every frame, so clearing the flag snaps the model straight back
    /// instead of easing it.
    /// </summary>
    public bool slot01Rotate = false;
    public bool slot02Rotate = false;
    public bool slot03Rotate = false;

    /// <summary>
    /// Local copies of the three slot indices. WhichObjectToShow brings them in line with
    /// ProgressManager.instance.data at the start of every call, so between frames they hold the
    /// values read on the last frame; they start at 0, which selects the None previews.
    /// </summary>
    private int slot01Weapon = 0;
    private int slot02Weapon = 0;
    private int slot03Dress = 0;

    /// <summary>
    /// Set in Start from the AlisaAttributes component on the object tagged Player.
    /// </summary>
    private AlisaAttributes attributes;
    /// <summary>
    /// Set in Awake from the EquipmentMenuButtons component on the object tagged PlayerUI; Awake
    /// needs that object to exist when this one wakes.
    /// </summary>
    EquipmentMenuButtons equipment;
    public bool keysMenuIsActive = false;
    public RaycastHit rayHit;

    public GameObject keysMenuCanvas;

    //weapon and dresses in use
    public bool M1_inUse = false;
    /// <summary>
    /// ClosetObjects reads each in-use flag every frame. True hides the matching ForCloset model
    /// and false shows it, so the closet only displays items whose flag is clear. The dress flags
    /// further down work the same way.
    /// </summary>
    public bool PPK_inUse = false;
    public bool saber_inUse = false;
    public bool blunderbuss_InUse = false;
    public bool revolver_InUse = false;
    public bool shotgun_InUse = false;
    public bool crossbow_InUse = false;
    public bool SwordShield_InUse = false;
    public bool hammer_InUse = false;
    public bool trap_InUse = false;
    public bool javelin_InUse = false;
    public bool dualPisols_InUse = false;
    public bool lmg_InUse = false;
    public bool rifle_InUse = false;

    /// <summary>
    /// Dress in-use flags; each one hides the ForCloset dress model with the same name prefix while
    /// it is true.
    /// </summary>
    public bool BlueDress_inUse = false;
    public bool MilitaryDress_inUse = false;
    public bool wetSuit_inUse = false;
    public bool leatherArmor_inUse = false;
    public bool nurseDress_inUse = false;
    public bool eyeDress_inUse = false;
    public bool whiteDress_inUse = false;
    public bool bulletBelts_inUse = false;
    public bool blackNurse_inUse = false;
    public bool demon_inUse = false;
    public bool ironArmor_inUse = false;
    public bool straightJacket_inUse = false;

    //weapons and clothes on closet
    public GameObject M1ForCloset;
    /// <summary>
    /// Closet display models switched by the in-use flags above. Every one must be assigned,
    /// because ClosetObjects calls SetActive on each of them every frame whatever the flag value.
    /// </summary>
    public GameObject PPKForCloset;
    public GameObject SaberForCloset;
    public GameObject blunderbussForCloset;
    public GameObject revolverForCloset;
    public GameObject shotgunForCloset;
    public GameObject crossbowForCloset;
    /// <summary>
    /// Dress models in the closet, switched by the dress in-use flags in the same way as the weapon
    /// models.
    /// </summary>
    public GameObject BlueDressForCloset;
    public GameObject MilitaryDressForCloset;
    public GameObject wetSuitForCloset;
    public GameObject leatherArmorForCloset;
    public GameObject nurseDressForCloset;
    public GameObject eyeDressForCloset;
    public GameObject whiteDressForCloset;
    public GameObject bulletBeltsForCloset;
    public GameObject blackNurseForCloset;
    public GameObject demonForCloset;
    public GameObject ironArmorForCloset;
    public GameObject straightJacketForCloset;
    public GameObject rifleForCloset;
    public GameObject swordShieldForCloset;
    public GameObject HammerForCloset;
    public GameObject trapForCloset;
    public GameObject javelinForCloset;
    public GameObject DualPistolsForCloset;
    public GameObject lmgForCloset;

    //equipmentbools
    public bool ClosetM1Selected = false;
    /// <summary>
    /// Selection flags for the weapon stands. While a flag is true, ClosetObjects spins the
    /// matching Stand about its local Z axis; while it is false, the stand is held at its rest
    /// rotation.
    /// </summary>
    public bool ClosetPPKSelected = false;
    public bool ClosetSaberSelected = false;
    public bool ClosetBlunderbussSelected = false;
    public bool ClosetRevolverSelected = false;
    public bool closetShotgunSelected = false;
    public bool closetCrossbowSelected = false;
    public bool closetSwordShieldSelected = false;
    public bool closetRifleSelected = false;
    public bool closetTrapSelected = false;
    public bool closetHammerSelected = false;
    public bool closetJavelinSelected = false;
    public bool closetDualPisolsSelected = false;
    public bool closetLMGSelected = false;

    /// <summary>
    /// Selection flags for the dress stands, handled like the weapon stand flags but using the
    /// dress rest pose.
    /// </summary>
    public bool ClosetBlueDressSelected = false; 
    public bool ClosetMilitaryDressSelected = false; 
    public bool ClosetWetSuitSelected = false; 
    public bool ClosetLeatherArmorSelected = false; 
    public bool ClosetNurseDressSelected = false; 
    public bool ClosetEyeDressSelected = false; 
    public bool ClosetWhiteDressSelected = false; 
    public bool ClosetBulletBeltsSelected = false; 
    public bool ClosetBlackNurseSelected = false; 
    public bool ClosetDemonSelected = false; 
    public bool ClosetIronArmorSelected = false; 
    public bool ClosetStraightJacketSelected = false; 

    /// <summary>
    /// Selection flags for the four page arrows. They work like the stand flags but spin each arrow
    /// about its local Y axis.
    /// </summary>
    public bool closetNextPage01Selected = false;
    public bool closetPreviousPage01Selected = false;
    public bool closetNextPage02Selected = false;
    public bool closetPreviousPage02Selected = false;

    //show weapon and clothes stands on closet
    public GameObject M1Stand;
    /// <summary>
    /// Stands that spin when selected. The three here and blunderbuss through crossbow rest at
    /// Euler(-96, 0, -90), like the rest of the weapon stands.
    /// </summary>
    public GameObject PPKStand;
    public GameObject SaberStand;


    public GameObject blunderbussStand;
    public GameObject revolverStand;
    public GameObject shotgunStand;
    public GameObject crossbowStand;
    /// <summary>
    /// Dress stands rest at Euler(-96, 0, 180). The weapon stands that follow, rifle through LMG,
    /// go back to the weapon rest pose.
    /// </summary>
    public GameObject BlueDressStand;
    public GameObject MilitaryDressStand;
    public GameObject wetSuitStand;
    public GameObject leatherArmorStand;
    public GameObject nurseDressStand;
    public GameObject eyeDressStand;
    public GameObject whiteDressStand;
    public GameObject bulletBeltsStand;
    public GameObject blackNurseStand;
    public GameObject demonStand;
    public GameObject ironArmorStand;
    public GameObject straightJacketStand;
    public GameObject rifleStand;
    public GameObject swordShieldStand;
    public GameObject hammerStand;
    public GameObject javelinStand;
    public GameObject dualPisolsStand;
    public GameObject TrapStand;
    public GameObject lmgStand;


    //medkit
    public GameObject medkit = null;

    //=============================================

    void Awake() {
        // Gathers every active object carrying the RenderTextureSet tag. If more than one is
        // found, this instance destroys its own GameObject.
        var instances = GameObject.FindGameObjectsWithTag("RenderTextureSet");
        // Runs before the duplicate check, so the PlayerUI object must be findable for every
        // instance, including one that is about to be removed.
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
        // Unity waits until the end of the current frame to carry out Destroy, so execution still
        // goes on to DontDestroyOnLoad below for an instance that is being removed.
        if (instances.Length > 1) {
            Destroy(gameObject);
        }
        // Keeps this GameObject and its children across scene loads, so the preview objects and
        // the references held here stay valid after a new scene loads.
        DontDestroyOnLoad(gameObject);
    }
	
    void Start() {
        // Fetched in Start rather than Awake, so the object tagged Player only has to exist by the
        // time Start runs. If it is missing, this line throws.
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
	}

    /// <summary>
    /// Work on each frame runs in a fixed order: slot visibility, then closet state, then the
    /// medkit, then slot rotation. A preview turned on this frame therefore also gets its spin or
    /// rest pose this frame.
    /// </summary>
    void Update () {
        WhichObjectToShow();
        ClosetObjects();
        Medkit();
        // The None model spins about its local X axis while every weapon spins about local Y, and
        // each has its own rest pose below. Transform.Rotate works in local space by default and
        // also turns inactive objects, so hidden weapons keep turning in step with the visible
        // one.
        if (slot01Rotate == true) {
            // Example: with slot01Rotate true at 30 frames per second, each object turns about
            // -2.83 degrees per frame, that is -85 × 0.0333.
            Slot01_None_Obj.transform.Rotate(rotateSpeed * Time.deltaTime, 0, 0);
            Slot01_M1_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            Slot01_PPK_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            Slot01_Saber_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Blunderbuss_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Revolver_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Shotgun_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Crossbow_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Rifle_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_SwordAndShield_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Hammer_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Trap_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_Javelin_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_DualPistols_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot01_LMG_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);

        }
        else {
            // This rest pose is written every frame while slot01Rotate is false: Euler(0, 90, 90)
            // for the None model and Euler(0, 90, 0) for each weapon. Any spin picked up while the
            // flag was true is discarded at once.
            Slot01_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
            Slot01_M1_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            Slot01_PPK_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            Slot01_Saber_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Blunderbuss_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Revolver_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Shotgun_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Crossbow_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Rifle_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_SwordAndShield_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Hammer_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Trap_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_Javelin_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_DualPistols_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot01_LMG_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        }

        // Slot two repeats slot one's spin and rest logic for its own fifteen objects and its own
        // flag, so the two slots can spin on their own.
        if (slot02Rotate == true) {
            // As in slot one, only the None model turns about X and the weapons turn about Y.
            Slot02_None_Obj.transform.Rotate(rotateSpeed * Time.deltaTime, 0, 0);
            Slot02_M1_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            Slot02_PPK_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            Slot02_Saber_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Blunderbuss_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Revolver_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Shotgun_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Crossbow_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Rifle_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_SwordAndShield_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Hammer_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Trap_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_Javelin_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_DualPistols_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            slot02_LMG_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else
        {
            // Same rest poses as slot one: Euler(0, 90, 90) for None and Euler(0, 90, 0) for
            // weapons.
            Slot02_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
            Slot02_M1_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            Slot02_PPK_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            Slot02_Saber_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Blunderbuss_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Revolver_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Shotgun_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Crossbow_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Rifle_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_SwordAndShield_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Hammer_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Trap_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_Javelin_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_DualPistols_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
            slot02_LMG_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        }

        // The dress slot follows the same pattern: None spins about X and the twelve dresses spin
        // about local Y.
        if (slot03Rotate == true) {
            Slot03_None_Obj.transform.Rotate(rotateSpeed * Time.deltaTime, 0, 0);
            blueDress_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            militaryDress_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            wetSuit_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            leatherArmor_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            nurseDress_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            eyeDress_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            whiteDress_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            bulletBelts_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            blackNurse_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            demon_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            ironArmor_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            straightJacket_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else
        {
            // The None model keeps the weapon slots' rest pose, while each dress rests at Euler(6,
            // 180, 0): tipped 6 degrees about X and turned 180 about Y.
            Slot03_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
            blueDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            militaryDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            wetSuit_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            leatherArmor_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            nurseDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            eyeDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            bulletBelts_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            whiteDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            blackNurse_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            demon_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            ironArmor_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
            straightJacket_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        }
    }

    /// <summary>
    /// Writes the same rest poses that Update applies when the rotate flags are false, but for all
    /// three slots at once and whatever the flags say. If a rotate flag is still true, the next
    /// Update goes on spinning from this pose; if it is false, Update would have written these
    /// values anyway.
    /// </summary>
    public void ResetRotation() {
        Slot01_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
        Slot01_M1_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        Slot01_PPK_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        Slot01_Saber_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        // Slot two's None and first three weapons; the groups here are listed in a different order
        // from Update, but every object in both slots ends up at the same pose Update uses.
        Slot02_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
        Slot02_M1_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        Slot02_PPK_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        Slot02_Saber_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        // Blunderbuss and revolver for both slots at Euler(0, 90, 0).
        slot01_Blunderbuss_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_Revolver_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Blunderbuss_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Revolver_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        slot01_Shotgun_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_Crossbow_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Shotgun_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Crossbow_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        // The slot one and slot two groups below cover the last seven weapons of each slot, which
        // completes all fifteen objects per weapon slot.
        slot01_Rifle_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_SwordAndShield_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_Trap_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_Hammer_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_Javelin_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_LMG_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot01_DualPistols_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        slot02_Rifle_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_SwordAndShield_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Trap_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Hammer_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_Javelin_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_LMG_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);
        slot02_DualPistols_Obj.transform.rotation = Quaternion.Euler(0, 90, 00);

        // Dress slot rest poses, identical to the values in Update's slot03 else branch.
        Slot03_None_Obj.transform.rotation = Quaternion.Euler(0, 90, 90);
        blueDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        militaryDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        wetSuit_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        leatherArmor_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        nurseDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        eyeDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        bulletBelts_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        whiteDress_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        blackNurse_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        demon_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        ironArmor_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
        straightJacket_Obj.transform.rotation = Quaternion.Euler(6, 180, 00);
    }

    /// <summary>
    /// Public, and also called on every frame from Update. It first brings the cached indices in
    /// line with the saved data, then runs three separate if/else-if chains, one per slot. Each
    /// chain turns on a single preview and turns off all the others in that slot.
    /// </summary>
    public void WhichObjectToShow() {

        // Each check copies the saved value only when it differs, so after these three steps the
        // cached fields always equal the saved data. ProgressManager.instance and its data must
        // exist, or reading them throws.
        if (slot01Weapon != ProgressManager.instance.data.slot01Weapon) {
            slot01Weapon = ProgressManager.instance.data.slot01Weapon;
        }
        if (slot02Weapon != ProgressManager.instance.data.slot02Weapon) {
            slot02Weapon = ProgressManager.instance.data.slot02Weapon;
        }
        if (slot03Dress != ProgressManager.instance.data.slot03Dress) {
            slot03Dress = ProgressManager.instance.data.slot03Dress;
        }

        // Zero and any negative index show the None model. This is the only branch in the two
        // weapon chains that tests a range; every other index must match exactly.
        if (slot01Weapon <= 0) {
            Slot01_None_Obj.SetActive(true);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);

            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 2) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(true);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 1) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(true);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 3) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(true);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 4) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(true);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 5) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(true);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 6) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(true);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 7) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(true);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 8) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(true);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 9) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(true);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 10) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(true);
        }
        else if (slot01Weapon == 11) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(true);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 12) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(true);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 13) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(true);
            slot01_Javelin_Obj.SetActive(false);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }
        else if (slot01Weapon == 14) {
            Slot01_None_Obj.SetActive(false);
            Slot01_M1_Obj.SetActive(false);
            Slot01_PPK_Obj.SetActive(false);
            Slot01_Saber_Obj.SetActive(false);

            slot01_Blunderbuss_Obj.SetActive(false);
            slot01_Revolver_Obj.SetActive(false);
            slot01_Shotgun_Obj.SetActive(false);
            slot01_Crossbow_Obj.SetActive(false);
            
            slot01_Rifle_Obj.SetActive(false);
            slot01_SwordAndShield_Obj.SetActive(false);
            slot01_Trap_Obj.SetActive(false);
            slot01_Hammer_Obj.SetActive(false);
            slot01_Javelin_Obj.SetActive(true);
            slot01_LMG_Obj.SetActive(false);
            slot01_DualPistols_Obj.SetActive(false);
        }





        //-------------------
        if (slot02Weapon <= 0) {
            // Slot two uses the same mapping as slot one: zero or below shows None, 1 the PPK, 2
            // the M1, 3 the saber, 4 to 7 blunderbuss through crossbow, 8 the rifle, then trap,
            // dual pistols, LMG, sword and shield, hammer and javelin up to 14.
            Slot02_None_Obj.SetActive(true);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 2) {
            // Example: a saved slot02Weapon of 2 lands here, turning on Slot02_M1_Obj and turning
            // off the other fourteen slot two objects.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(true);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 1) {
            // Index 1 selects slot two's PPK.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(true);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 3) {
            // Index 3 selects slot two's saber.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(true);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 4) {
            // Indices 4 to 7 select the blunderbuss, revolver, shotgun and crossbow in turn, this
            // branch being the blunderbuss.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(true);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
           
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 5) {
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(true);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 6) {
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(true);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 7) {
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(true);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 8) {
            // Index 8 selects slot two's rifle, and the out-of-order part of the mapping follows,
            // just as in slot one.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(true);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 9) {
            // Index 9 selects slot two's trap.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(true);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 10) {
            // Index 10 selects slot two's dual pistols.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(true);
        }
        else if (slot02Weapon == 11) {
            // Index 11 selects slot two's LMG.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(true);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 12) {
            // Index 12 selects slot two's sword and shield.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(true);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 13) {
            // Index 13 selects slot two's hammer.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(true);
            slot02_Javelin_Obj.SetActive(false);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }
        else if (slot02Weapon == 14) {
            // Index 14 selects slot two's javelin. As in slot one, indices above 14 leave slot
            // two's previews exactly as they were.
            Slot02_None_Obj.SetActive(false);
            Slot02_M1_Obj.SetActive(false);
            Slot02_PPK_Obj.SetActive(false);
            Slot02_Saber_Obj.SetActive(false);

            slot02_Blunderbuss_Obj.SetActive(false);
            slot02_Revolver_Obj.SetActive(false);
            slot02_Shotgun_Obj.SetActive(false);
            slot02_Crossbow_Obj.SetActive(false);
            
            slot02_Rifle_Obj.SetActive(false);
            slot02_SwordAndShield_Obj.SetActive(false);
            slot02_Trap_Obj.SetActive(false);
            slot02_Hammer_Obj.SetActive(false);
            slot02_Javelin_Obj.SetActive(true);
            slot02_LMG_Obj.SetActive(false);
            slot02_DualPistols_Obj.SetActive(false);
        }



        //-------------------
        if (slot03Dress == 0) {
            // Unlike the weapon slots, the dress chain tests for exactly 0. A negative slot03Dress
            // matches no branch and, like a value above 12, leaves the previous frame's dress
            // showing.
            Slot03_None_Obj.SetActive(true);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 1) {
            // Indices 1 to 12 follow the dress field order: blue, military, wet suit, leather
            // armor, nurse, eye, white, bullet belts, black nurse, demon, iron armor and straight
            // jacket.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(true);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 2) {
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(true);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 3) {
            // Index 3 selects the wet suit.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(true);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 4) {
            // Index 4 selects the leather armor.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(true);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 5) {
            // Index 5 selects the nurse dress.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(true);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 6) {
            // Index 6 selects the eye dress.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(true);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 7) {
            // Index 7 selects the white dress.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(true);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 8) {
            // Example: a slot03Dress of 8 lands here and turns on only bulletBelts_Obj; the None
            // object and the other eleven dresses are turned off.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(true);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 9) {
            // Index 9 selects the black nurse dress.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(true);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 10) {
            // Index 10 selects the demon dress.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(true);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 11) {
            // Index 11 selects the iron armor.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(true);
            straightJacket_Obj.SetActive(false);
        }
        else if (slot03Dress == 12) {
            // Index 12 selects the straight jacket, the highest dress index handled.
            Slot03_None_Obj.SetActive(false);
            blueDress_Obj.SetActive(false);
            militaryDress_Obj.SetActive(false);
            wetSuit_Obj.SetActive(false);
            leatherArmor_Obj.SetActive(false);
            nurseDress_Obj.SetActive(false);
            eyeDress_Obj.SetActive(false);
            whiteDress_Obj.SetActive(false);
            bulletBelts_Obj.SetActive(false);
            blackNurse_Obj.SetActive(false);
            demon_Obj.SetActive(false);
            ironArmor_Obj.SetActive(false);
            straightJacket_Obj.SetActive(true);
        }
    }

    /// <summary>
    /// Called from Update on every frame, in three passes. The first shows or hides closet items
    /// from the in-use flags, the second spins or pins each stand from its selection flag, and the
    /// last does the same for the page arrows. Every object referenced here is touched on every
    /// call.
    /// </summary>
    private void ClosetObjects() {
        // An item whose in-use flag is set disappears from the closet. True hides the ForCloset
        // model and false shows it, so the closet matches the flags within one frame of a change.
        if (M1_inUse) {
            M1ForCloset.SetActive(false);
        }
        else {
            M1ForCloset.SetActive(true);
        }
        if (PPK_inUse) {
            PPKForCloset.SetActive(false);
        }
        else {
            PPKForCloset.SetActive(true);
        }
        if (saber_inUse) {
            SaberForCloset.SetActive(false);
        }
        else {
            SaberForCloset.SetActive(true);
        }
        if (blunderbuss_InUse) {
            blunderbussForCloset.SetActive(false);
        }
        else {
            blunderbussForCloset.SetActive(true);
        }
        if (revolver_InUse) {
            revolverForCloset.SetActive(false);
        }
        else {
            revolverForCloset.SetActive(true);
        }
        if (shotgun_InUse) {
            shotgunForCloset.SetActive(false);
        }
        else {
            shotgunForCloset.SetActive(true);
        }
        if (crossbow_InUse) {
            crossbowForCloset.SetActive(false);
        }
        else {
            crossbowForCloset.SetActive(true);
        }

        // The rifle, hammer, sword and shield, trap, javelin, dual pistols and LMG follow the same
        // hide-while-in-use rule.
        if (rifle_InUse) {
            rifleForCloset.SetActive(false);
        }
        else {
            rifleForCloset.SetActive(true);
        }
        if (hammer_InUse) {
            HammerForCloset.SetActive(false);
        }
        else {
            HammerForCloset.SetActive(true);
        }
        if (SwordShield_InUse) {
            swordShieldForCloset.SetActive(false);
        }
        else {
            swordShieldForCloset.SetActive(true);
        }
        if (trap_InUse) {
            trapForCloset.SetActive(false);
        }
        else {
            trapForCloset.SetActive(true);
        }
        if (javelin_InUse) {
            javelinForCloset.SetActive(false);
        }
        else {
            javelinForCloset.SetActive(true);
        }
        if (dualPisols_InUse) {
            DualPistolsForCloset.SetActive(false);
        }
        else {
            DualPistolsForCloset.SetActive(true);
        }
        if (lmg_InUse) {
            lmgForCloset.SetActive(false);
        }
        else {
            lmgForCloset.SetActive(true);
        }

        // Dress models follow the same rule, using the dress in-use flags.
        if (BlueDress_inUse) {
            BlueDressForCloset.SetActive(false);
        }
        else {
            BlueDressForCloset.SetActive(true);
        }
        if (MilitaryDress_inUse) {
            MilitaryDressForCloset.SetActive(false);
        }
        else {
            MilitaryDressForCloset.SetActive(true);
        }
        if (wetSuit_inUse) {
            wetSuitForCloset.SetActive(false);
        }
        else {
            wetSuitForCloset.SetActive(true);
        }
        if (leatherArmor_inUse) {
            leatherArmorForCloset.SetActive(false);
        }
        else {
            leatherArmorForCloset.SetActive(true);
        }
        if (nurseDress_inUse) {
            nurseDressForCloset.SetActive(false);
        }
        else {
            nurseDressForCloset.SetActive(true);
        }
        if (eyeDress_inUse) {
            eyeDressForCloset.SetActive(false);
        }
        else {
            eyeDressForCloset.SetActive(true);
        }
        if (whiteDress_inUse) {
            whiteDressForCloset.SetActive(false);
        }
        else {
            whiteDressForCloset.SetActive(true);
        }
        if (bulletBelts_inUse) {
            bulletBeltsForCloset.SetActive(false);
        }
        else {
            bulletBeltsForCloset.SetActive(true);
        }
        if (blackNurse_inUse) {
            blackNurseForCloset.SetActive(false);
        }
        else {
            blackNurseForCloset.SetActive(true);
        }
        if (demon_inUse) {
            demonForCloset.SetActive(false);
        }
        else {
            demonForCloset.SetActive(true);
        }
        if (ironArmor_inUse) {
            ironArmorForCloset.SetActive(false);
        }
        else {
            ironArmorForCloset.SetActive(true);
        }
        if (straightJacket_inUse) {
            straightJacketForCloset.SetActive(false);
        }
        else {
            straightJacketForCloset.SetActive(true);
        }


        // Selected stands spin about their local Z axis by rotateSpeed × deltaTime each frame. An
        // unselected stand has its rotation rewritten every frame, so deselecting one snaps it
        // back to Euler(-96, 0, -90) at once.
        if (ClosetM1Selected == true) {
            M1Stand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            M1Stand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (ClosetPPKSelected == true) {
            PPKStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            PPKStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (ClosetSaberSelected == true) {
            SaberStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            SaberStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (ClosetBlunderbussSelected == true) {
            blunderbussStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            blunderbussStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (ClosetRevolverSelected == true) {
            revolverStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            revolverStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetShotgunSelected == true) {
            shotgunStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            shotgunStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetCrossbowSelected == true) {
            crossbowStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            crossbowStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }

        // The later weapon stands share the same spin axis and rest pose as the first seven.
        if (closetRifleSelected == true) {
            rifleStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            rifleStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetSwordShieldSelected == true) {
            swordShieldStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            swordShieldStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetHammerSelected == true) {
            hammerStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            hammerStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetTrapSelected == true) {
            TrapStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            TrapStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetJavelinSelected == true) {
            javelinStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            javelinStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetDualPisolsSelected == true) {
            dualPisolsStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            dualPisolsStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }
        if (closetLMGSelected == true) {
            lmgStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            lmgStand.transform.rotation = Quaternion.Euler(-96, 0, -90);
        }

        // Dress stands rest at Euler(-96, 0, 180) instead of the weapon stands' -90 about Z. While
        // selected they spin about local Z in the same way.
        if (ClosetBlueDressSelected == true) {
            BlueDressStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            BlueDressStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetMilitaryDressSelected == true) {
            MilitaryDressStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            MilitaryDressStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetWetSuitSelected == true) {
            wetSuitStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            wetSuitStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetLeatherArmorSelected == true) {
            leatherArmorStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            leatherArmorStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetNurseDressSelected == true) {
            nurseDressStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            nurseDressStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetEyeDressSelected == true) {
            eyeDressStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            eyeDressStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetWhiteDressSelected == true) {
            whiteDressStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            whiteDressStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetBulletBeltsSelected == true) {
            bulletBeltsStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            bulletBeltsStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetBlackNurseSelected == true) {
            blackNurseStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            blackNurseStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetDemonSelected == true) {
            demonStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            demonStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        if (ClosetIronArmorSelected == true) {
            ironArmorStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            ironArmorStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }
        // The straight jacket stand is the last of the twelve dress stands; each has its own
        // selection flag, so more than one stand can spin at once.
        if (ClosetStraightJacketSelected == true) {
            straightJacketStand.transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
        }
        else {
            straightJacketStand.transform.rotation = Quaternion.Euler(-96, 0, 180);
        }

        // Page arrows spin about local Y. The two next arrows rest at 90 degrees about Z and the
        // two previous arrows at -90, and each rest pose is rewritten every frame while its flag
        // is false.
        if (closetNextPage01Selected == true) {
            nextPage01_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else {
            nextPage01_Obj.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (closetNextPage02Selected == true) {
            nextPage02_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else {
            nextPage02_Obj.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (closetPreviousPage01Selected == true) {
            previousPage01_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else {
            previousPage01_Obj.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        if (closetPreviousPage02Selected == true) {
            previousPage02_Obj.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        }
        else {
            previousPage02_Obj.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
    }

    /// <summary>
    /// Shows the medkit model while the saved medkitAmount is positive and hides it when the amount
    /// is exactly zero. Because of the activeSelf checks, SetActive is called only when the state
    /// has to change. A negative amount matches neither branch and leaves the model as it was.
    /// </summary>
    private void Medkit() {
        // Example: an amount of 3 with the model hidden turns it on; a later amount of 0 with it
        // showing turns it off. The medkit field starts as null, so it must be assigned before the
        // first Update, or reading activeSelf throws.
        if (ProgressManager.instance.data.medkitAmount > 0 && medkit.activeSelf == false) {
            medkit.SetActive(true);
        }
        else if (ProgressManager.instance.data.medkitAmount == 0 && medkit.activeSelf == true) {
            medkit.SetActive(false);
        }
    }

}
