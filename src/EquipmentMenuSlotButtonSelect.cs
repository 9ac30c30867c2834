/*
 * Shows the information panel for whatever is stored in one of three equipment slots, each time a
 * menu button carrying this component is selected by the UI event system. Awake caches a
 * GuiObjects component from renderTextureSet, plus components from the object tagged PlayerUI and
 * from the object named ScenePersistenceManager. OnSelect reads live values from
 * ProgressManager.instance.data on every call, so nothing about the slots is cached between
 * selections. Four Inspector booleans decide what a button stands for: two weapon slots read
 * numbers 1 to 14, the third slot reads a dress number 1 to 12, and noSlotButton clears
 * everything. Each branch writes all 28 panels and the three rotate flags on GuiObjects, so what
 * is visible depends only on the latest selection. A move sound plays first, only when a
 * navigation axis is non-zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class EquipmentMenuSlotButtonSelect : MonoBehaviour, ISelectHandler
{

    /// <summary>
    /// Inspector reference whose GuiObjects component Awake caches. It must be assigned, because
    /// Awake calls GetComponent on it without any check.
    /// </summary>
    public GameObject renderTextureSet;
    /// <summary>
    /// Shared with GuiObjects through its three public slot rotate flags. Each slot block in
    /// OnSelect sets one of them true and the other two false, and the noSlotButton block sets all
    /// three false. After any of those blocks runs, at most one flag is true.
    /// </summary>
    private GuiObjects renderTextureScript;
    /// <summary>
    /// Inspector flag for the first equipment slot. When ticked, OnSelect reads slot01Weapon and
    /// shows the weapon panel whose trailing number matches that value.
    /// </summary>
    public bool slotButton01;
    /// <summary>
    /// Inspector flag for the second slot. OnSelect reads slot02Weapon and maps it to weapon panels
    /// exactly as the first slot does, so a given number means the same weapon in either slot.
    /// </summary>
    public bool slotButton02;
    /// <summary>
    /// Inspector flag for the third slot, which holds clothing rather than a weapon. OnSelect
    /// compares slot03Dress with the numbers noted beside the dress panels.
    /// </summary>
    public bool slotButton03;
    /// <summary>
    /// Hides every panel and clears the rotate flags. The four flags are tested by separate if
    /// statements, in the order slot 1, slot 2, slot 3, none. When several are ticked, each
    /// matching block runs and the writes of the last one are what remain. With none ticked,
    /// OnSelect does nothing beyond the optional sound.
    /// </summary>
    public bool noSlotButton;
    private EquipmentMenuButtons equipmentScript;
    /// <summary>
    /// Cached in Awake from the ScenePersistenceManager object. OnSelect reads
    /// customHorizontalAxis, customVerticalAxis and keyboardAlt from it on every selection, so
    /// runtime changes to those values take effect at the next selection without Awake running
    /// again.
    /// </summary>
    private Settings settings;

	//équipements
    //armes
    public GameObject unarmed_Info;
    /// <summary>
    /// The trailing number on each weapon field is the slot01Weapon or slot02Weapon value at which
    /// OnSelect activates that panel. Declaration order does not follow those numbers: hammer (13)
    /// and swordShield (12) sit before trap (9). Match panels by number, not by position.
    /// </summary>
    public GameObject PPK_Info; // 1
    public GameObject M1_Info; // 2
    public GameObject saber_Info; // 3
    public GameObject blunderbuss_Info; // 4
    public GameObject revolver_Info; // 5
    public GameObject shotgun_Info; // 6
    public GameObject crossbow_Info; // 7
    public GameObject rifle_Info; // 8
    /// <summary>
    /// Activated only by the value 13, the second-highest weapon number that has a branch in each
    /// weapon chain.
    /// </summary>
    public GameObject hammer_Info; // 13
    public GameObject swordShield_Info; // 12
    public GameObject trap_Info; // 9
    public GameObject javelin_Info; // 14
    /// <summary>
    /// Value 10. dualPistols and lmg (11) close the weapon declarations, but the numbering runs on
    /// to javelin at 14.
    /// </summary>
    public GameObject dualPistols_Info; // 10
    public GameObject lmg_Info; // 11

	//tenues
    public GameObject undressed_Info;
    /// <summary>
    /// The trailing numbers on the dress fields are the slot03Dress values OnSelect tests.
    /// undressed_Info has no number because it is the fallback shown for every slot03Dress value
    /// outside 1 to 12.
    /// </summary>
    public GameObject blueDress_Info; //1
    public GameObject militaryDress_Info; //2
    public GameObject wetSuit_Info; //3
    public GameObject leatherArmor_Info; //4
    public GameObject nurseDress_Info; //5
    public GameObject eyeDress_Info; //6
    public GameObject whiteDress_Info; //7
    /// <summary>
    /// From here down, the dress fields are declared in descending numeric order, 12 to 8, while
    /// OnSelect tests them in ascending order. straightJacket (12) is the highest dress value that
    /// has its own branch.
    /// </summary>
    public GameObject straightJacket_Info; //12
    public GameObject ironArmor_Info; //11
    public GameObject demon_Info; //10
    public GameObject blackNurse_Info; //9
    public GameObject bulletBelts_Info; //8

    /// <summary>
    /// Looked up on the PlayerUI-tagged object rather than on this button, so every button using
    /// this component plays its move sound through that one source. PlayOneShot layers overlapping
    /// clips instead of stopping one that is already playing.
    /// </summary>
    private AudioSource audioSource;
    /// <summary>
    /// Played by OnSelect at volume scale 1, and only when some movement axis is non-zero at the
    /// moment this button becomes selected.
    /// </summary>
    public AudioClip moveSelected;

    /// <summary>
    /// Resolves all references once, when the object first becomes active. In Unity that happens
    /// before the EventSystem can select the object, so OnSelect uses the cached fields without
    /// checks. Errors show up in two ways. A lookup that returns no object throws here straight
    /// away, because its result is dereferenced on the same line. A missing component instead
    /// leaves its field null, and the failure appears later, when OnSelect first touches that
    /// field.
    /// </summary>
    void Awake()
    {
        // Throws if renderTextureSet is not assigned. If the object lacks GuiObjects, the field
        // stays null and the first slot block in OnSelect fails instead.
        renderTextureScript = renderTextureSet.GetComponent<GuiObjects>();
        // FindWithTag returns a single active object, and GetComponent is called on it directly,
        // so a scene with no active PlayerUI-tagged object fails here. If several objects carry
        // the tag, which one is returned is not specified.
        equipmentScript = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
        // A second, separate lookup of the same tag. Both EquipmentMenuButtons and AudioSource are
        // expected on whichever object FindWithTag returns.
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        // GameObject.Find matches the exact name and skips inactive objects, so the persistence
        // manager must be active when this Awake runs. A missing object throws here. A missing
        // Settings component throws later, on the first selection, when OnSelect reads the custom
        // axis names.
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    /// <summary>
    /// The EventSystem calls this each time this object becomes the selected UI element: by
    /// keyboard or pad navigation, by a click on a selectable, or by a script call such as
    /// SetSelectedGameObject. Work happens in two stages, an optional sound and then the update for
    /// the button's slot. Because it reads save data live, selecting a slot again after its
    /// equipment changed shows the new panel.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        //On joue le son de sélection
        if (Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f || Input.GetAxis(settings.customHorizontalAxis) != 0f || Input.GetAxis(settings.customVerticalAxis) != 0f
                                                   || (settings.keyboardAlt > 0 && (Input.GetAxis("Horizontal_WASD") != 0f || Input.GetAxis("Vertical_WASD") != 0f))
                                                   || (settings.keyboardAlt < 0 && (Input.GetAxis("Horizontal_ZQSD") != 0f || Input.GetAxis("Vertical_ZQSD") != 0f)))
        {
            // The sound plays only when some movement axis reads non-zero as the selection
            // arrives, so a selection made while every axis is at rest, such as a click or a
            // script call, stays silent. The standard Horizontal and Vertical axes and the two
            // custom ones named in Settings are checked first. The WASD pair is added only when
            // keyboardAlt is positive, and the ZQSD pair only when it is negative, so with
            // keyboardAlt at 0 neither alternative layout counts. Every axis name tested must
            // exist in the Input Manager, because Input.GetAxis throws for an unknown name.
            audioSource.PlayOneShot(moveSelected, 1f);
        }

        // First-slot block: it sets the rotate flags, then picks a panel from slot01Weapon. The
        // chain below has one branch for each weapon number from 1 to 14 and a final branch for
        // zero or less. A value above 14 matches none of them, so the panels keep whatever state
        // the previous selection left and only the flags change.
        if (slotButton01)
        {
            // Exactly one rotate flag ends up true here. Clearing the other two matters because
            // the GuiObjects fields keep their values between selections, and a flag left over
            // from a slot 2 or slot 3 selection would otherwise stay true alongside this one.
            renderTextureScript.slot01Rotate = true;
            renderTextureScript.slot02Rotate = false;
            renderTextureScript.slot03Rotate = false;

            // ProgressManager.instance.data is read again for each comparison in the chain.
            // Nothing is stored locally, so every test sees the current save data.
            if (ProgressManager.instance.data.slot01Weapon == 1)
            {
                // Example, slot01Weapon 1: PPK_Info turns on and the other 27 panels, weapons and
                // dresses alike, turn off. All 28 panels are written once in this branch, so the
                // result never depends on which panel an earlier selection left active, and the
                // order of the calls inside the branch does not matter.
                PPK_Info.SetActive(true);
                // Any panel field left unassigned in the Inspector makes its SetActive call throw.
                // That aborts OnSelect part-way through the list, leaving the earlier panels
                // switched and the later ones untouched.
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 2)
            {
                // slot01Weapon 2 shows M1_Info. The activating call comes first here, which is
                // harmless because M1_Info does not appear again among the deactivations that
                // follow.
                M1_Info.SetActive(true);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 3)
            {
                // slot01Weapon 3 shows saber_Info. As in the two branches above, the single true
                // call is placed first and that panel is not repeated below it.
                saber_Info.SetActive(true);
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 4)
            {
                // slot01Weapon 4 shows blunderbuss_Info. From this branch on, the list keeps one
                // fixed order and the true call moves to that panel's own place in it, here tenth.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(true);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 5)
            {
                // slot01Weapon 5 shows revolver_Info. The branches test equality one after
                // another, so a value of 5 fails four comparisons against the save data before it
                // matches here.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(true);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 6)
            {
                // slot01Weapon 6 shows shotgun_Info and turns off every other panel, including any
                // dress panel that a third-slot selection may have left active.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(true);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 7)
            {
                // slot01Weapon 7 shows crossbow_Info. Selecting the first slot again with an
                // unchanged value rewrites the same 28 states, so a repeated selection changes
                // nothing apart from possibly playing the sound.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(true);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 8)
            {
                // slot01Weapon 8 shows rifle_Info, the last of the numbers 1 to 8 whose panels are
                // declared in numeric order.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(true);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 9)
            {
                // slot01Weapon 9 shows trap_Info, even though trap_Info is declared after the
                // fields for 12 and 13. Only the number in the condition decides which panel a
                // branch activates.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(true);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 10)
            {
                // slot01Weapon 10 shows dualPistols_Info. From this branch on, M1_Info is switched
                // off before PPK_Info, a reordering that has no effect on the outcome.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(true);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 11)
            {
                // slot01Weapon 11 shows lmg_Info. A new weapon number needs its own branch in this
                // chain and in the second-slot chain. Its panel also needs a SetActive(false) line
                // in every existing branch and in the noSlotButton block. Without those, the new
                // value matches nothing and the panels stay as they were.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(true);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 12)
            {
                // slot01Weapon 12 shows swordShield_Info, the panel declared after hammer_Info
                // despite its lower number.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(true);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 13)
            {
                // slot01Weapon 13 shows hammer_Info, with swordShield_Info (12) and javelin_Info
                // (14) on either side of it turned off.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(true);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon == 14)
            {
                // slot01Weapon 14 shows javelin_Info, the highest weapon number with a branch. A
                // value of 15 or more fails every test here and also the zero-or-less test below,
                // so no SetActive call runs and the rotate flags are the only change.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(true);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot01Weapon <= 0)
            {
                // Zero or any negative slot01Weapon lands here. All 28 panels go off, unarmed_Info
                // included, so no panel is shown for the slot while slot01Rotate stays true.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
        }

        // The second-slot block mirrors the first: it reads slot02Weapon and sets only
        // slot02Rotate. It is a separate if rather than an else if, so a button with both
        // slotButton01 and slotButton02 ticked runs both blocks and ends showing the slot 2 panel
        // and flag.
        if (slotButton02)
        {
            // slot01Rotate is cleared here as well. Selecting this button after the first slot
            // button therefore moves the single true flag from slot 1 to slot 2.
            renderTextureScript.slot01Rotate = false;
            renderTextureScript.slot02Rotate = true;
            renderTextureScript.slot03Rotate = false;

            // Uses the same number-to-panel mapping as the first-slot chain, read from
            // slot02Weapon. For example, 11 shows lmg_Info whichever weapon slot holds it. Any
            // change to the weapon numbering must be made in both chains to keep them matching.
            if (ProgressManager.instance.data.slot02Weapon == 1)
            {
                // slot02Weapon 1 shows PPK_Info. Example: with slot01Weapon 3 and slot02Weapon 1,
                // moving from the first slot button to this one turns saber_Info off and PPK_Info
                // on.
                PPK_Info.SetActive(true);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 2)
            {
                // slot02Weapon 2 shows M1_Info. The activating call is written first and M1_Info
                // is not repeated in the deactivations below it.
                M1_Info.SetActive(true);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 3)
            {
                // slot02Weapon 3 shows saber_Info. If both weapon slots hold 3, moving between
                // their buttons leaves the same panel on and only changes which rotate flag is
                // true.
                saber_Info.SetActive(true);
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 4)
            {
                // slot02Weapon 4 shows blunderbuss_Info. The value is read at selection time, so
                // if slot02Weapon changes while the menu is open, the new panel appears the next
                // time this button is selected, not before.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(true);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 5)
            {
                // slot02Weapon 5 shows revolver_Info. Nothing in OnSelect writes back to the save
                // data: it only reads slot02Weapon and changes visibility and flags.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(true);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 6)
            {
                // slot02Weapon 6 shows shotgun_Info. slot01Rotate was cleared above, so only
                // slot02Rotate is true while this panel is showing.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(true);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 7)
            {
                // slot02Weapon 7 shows crossbow_Info. The trailing field number 7 and this test
                // agree, as they do for all 14 numbered weapon panels.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(true);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 8)
            {
                // slot02Weapon 8 shows rifle_Info. This branch is reached only after seven failed
                // equality tests on slot02Weapon.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(true);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 9)
            {
                // slot02Weapon 9 shows trap_Info. The number 9 belongs to this panel in both
                // weapon chains, even though the declarations place it after 12 and 13.
                PPK_Info.SetActive(false);
                M1_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(true);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 10)
            {
                // slot02Weapon 10 shows dualPistols_Info. As in the first chain, M1_Info is turned
                // off before PPK_Info from here on, which does not change the result.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(true);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 11)
            {
                // slot02Weapon 11 shows lmg_Info. Example: with slot01Weapon 11 as well, both
                // weapon buttons show this same panel, and moving between them only changes the
                // rotate flags.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(true);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 12)
            {
                // slot02Weapon 12 shows swordShield_Info, while hammer_Info (13) is switched off
                // further down the list.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(true);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 13)
            {
                // slot02Weapon 13 shows hammer_Info. As in every branch, the dress panels are
                // switched off too, so a clothing panel from the third slot is hidden once this
                // weapon panel is shown.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(true);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon == 14)
            {
                // slot02Weapon 14 shows javelin_Info. Example: with slot01Weapon 11 and
                // slot02Weapon 14, moving between the two weapon buttons alternates between
                // lmg_Info and javelin_Info. A slot02Weapon above 14 skips this chain entirely.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(true);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot02Weapon <= 0)
            {
                // Zero or any negative slot02Weapon hides all 28 panels, unarmed_Info included,
                // while slot02Rotate remains the single true flag.
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                saber_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
        }

        // The third-slot block reads slot03Dress instead of a weapon number. Its chain ends in a
        // plain else rather than a zero-or-less test, so every possible slot03Dress value reaches
        // a branch and activates one panel.
        if (slotButton03)
        {
            // Clears both weapon flags and sets only slot03Rotate, so moving here from either
            // weapon button hands the single true flag to the third slot.
            renderTextureScript.slot01Rotate = false;
            renderTextureScript.slot02Rotate = false;
            renderTextureScript.slot03Rotate = true;


            // Tests slot03Dress from 1 to 12 in ascending order. These values match the trailing
            // numbers on the dress fields, not their declaration order.
            if (ProgressManager.instance.data.slot03Dress == 1)
            {
                // slot03Dress 1 shows blueDress_Info. The weapon panels are switched off too, so a
                // weapon panel from a previous slot selection is hidden.
                blueDress_Info.SetActive(true);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 2)
            {
                // slot03Dress 2 shows militaryDress_Info. Its activating call comes first and is
                // not repeated among the deactivations.
                militaryDress_Info.SetActive(true);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 3)
            {
                // slot03Dress 3 shows wetSuit_Info. From here on, the true call sits at the
                // panel's own place in the list rather than first.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(true);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 4)
            {
                // slot03Dress 4 shows leatherArmor_Info, the last dress whose declaration follows
                // its number in ascending order.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(true);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 5)
            {
                // slot03Dress 5 shows nurseDress_Info. All weapon panels, unarmed_Info included,
                // are forced off in this branch as in the others.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(true);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 6)
            {
                // slot03Dress 6 shows eyeDress_Info. The value is read at selection time, so a
                // dress changed while the menu is open appears only on the next selection of this
                // button.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(true);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 7)
            {
                // slot03Dress 7 shows whiteDress_Info, the highest of the dress numbers whose
                // fields are declared in ascending order.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(true);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 8)
            {
                // slot03Dress 8 shows bulletBelts_Info, the dress field declared last despite its
                // middle number.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(true);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 9)
            {
                // slot03Dress 9 shows blackNurse_Info, which is tested after bulletBelts (8) but
                // declared before it.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(true);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 10)
            {
                // slot03Dress 10 shows demon_Info. A value that matches an earlier branch never
                // reaches this one, since the tests form a single else-if chain.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(true);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 11)
            {
                // slot03Dress 11 shows ironArmor_Info. It is turned off in every other branch of
                // every chain, as well as in the noSlotButton block.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(true);
                straightJacket_Info.SetActive(false);
            }
            else if (ProgressManager.instance.data.slot03Dress == 12)
            {
                // slot03Dress 12 shows straightJacket_Info, the highest dress number with its own
                // branch. A value of 13 falls through to the else below.
                militaryDress_Info.SetActive(false);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                blueDress_Info.SetActive(false);
                undressed_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(true);
            }
            else
            {
                // Any slot03Dress outside 1 to 12, for instance 0, -1 or 13, lands here and shows
                // undressed_Info. A dress number added above 12 needs its own branch, or it will
                // display as undressed.
                blueDress_Info.SetActive(false);
                militaryDress_Info.SetActive(false);
                undressed_Info.SetActive(true);
                M1_Info.SetActive(false);
                PPK_Info.SetActive(false);
                unarmed_Info.SetActive(false);
                saber_Info.SetActive(false);
                wetSuit_Info.SetActive(false);
                leatherArmor_Info.SetActive(false);
                blunderbuss_Info.SetActive(false);
                revolver_Info.SetActive(false);
                shotgun_Info.SetActive(false);
                crossbow_Info.SetActive(false);
                rifle_Info.SetActive(false);
                hammer_Info.SetActive(false);
                swordShield_Info.SetActive(false);
                trap_Info.SetActive(false);
                javelin_Info.SetActive(false);
                dualPistols_Info.SetActive(false);
                lmg_Info.SetActive(false);
                nurseDress_Info.SetActive(false);
                eyeDress_Info.SetActive(false);
                whiteDress_Info.SetActive(false);
                demon_Info.SetActive(false);
                blackNurse_Info.SetActive(false);
                bulletBelts_Info.SetActive(false);
                ironArmor_Info.SetActive(false);
                straightJacket_Info.SetActive(false);
            }
        }

        // Runs last, so if it is ticked together with a slot flag it undoes that slot's panel and
        // flag. It reads no save data: the result is the same whatever the slots hold.
        if (noSlotButton)
        {
            // All three flags go false, so after this block no slot is marked in GuiObjects,
            // unlike the slot blocks, which each leave exactly one flag true.
            renderTextureScript.slot01Rotate = false;
            renderTextureScript.slot02Rotate = false;
            renderTextureScript.slot03Rotate = false;

            // Hides all 28 panels. As with the branches above, an unassigned panel field would
            // throw here and stop the remaining calls.
            M1_Info.SetActive(false);
            PPK_Info.SetActive(false);
            unarmed_Info.SetActive(false);
            saber_Info.SetActive(false);
            blueDress_Info.SetActive(false);
            militaryDress_Info.SetActive(false);
            undressed_Info.SetActive(false);
            wetSuit_Info.SetActive(false);
            leatherArmor_Info.SetActive(false);
            blunderbuss_Info.SetActive(false);
            revolver_Info.SetActive(false);
            shotgun_Info.SetActive(false);
            crossbow_Info.SetActive(false);
            rifle_Info.SetActive(false);
            hammer_Info.SetActive(false);
            swordShield_Info.SetActive(false);
            trap_Info.SetActive(false);
            javelin_Info.SetActive(false);
            dualPistols_Info.SetActive(false);
            lmg_Info.SetActive(false);
            nurseDress_Info.SetActive(false);
            eyeDress_Info.SetActive(false);
            whiteDress_Info.SetActive(false);
            demon_Info.SetActive(false);
            blackNurse_Info.SetActive(false);
            bulletBelts_Info.SetActive(false);
            ironArmor_Info.SetActive(false);
            straightJacket_Info.SetActive(false);
        }
    }
}
