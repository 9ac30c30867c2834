/*
 * Each frame this component works out whether the player is pulling back on the vertical input,
 * clears the stair-readiness flag while the player is busy, lets the player stand up from the
 * "Bikuri" animation, and casts a short ray forward to record what lies directly ahead. In each
 * physics step it copies the stair-walking flags into the Animator and, while a flag is set, moves
 * the player along a fixed slope. Awake caches scene objects found by tag and hierarchy path, and
 * the later methods use those references without checking them for null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Interaction : MonoBehaviour
{
    /// <summary>
    /// Filled by the forward raycast in Update each frame.
    /// </summary>
    public RaycastHit interactWhat;

    private GameObject player;
    private bool playerMovingDown;
    private bool playerMovingUp;
    private Animator anim;
    public bool readyForStairs;
    private GameObject fadeImage;
    private Animator fadeControl;
    public GameObject equipmentMenu;
    public GameObject equipmentIconHolder;
    public GameObject weaponMenu;
    public GameObject playerUI;
    public bool interactionIsActive;
    public bool disabled;

    public GameObject renderTextureSet;
    public GameObject mapScreen;
    public PuppetShopMenu shopMenu;

    private EquipmentMenu equipmentMenuScript;

    public AlisaAnimationEvents animEvents;
    private AlisaAttributes attributes;
    public MapMenu mapMenu;
    private WeaponControl weaponControl;
    private AlisaMovement movement;

    public GameObject closetSlot01Buttons;
    public GameObject closetSlot02Buttons;

    public ParticleSystem healingParticles;

    private PauzeGame pauze;
    private Settings settings;

    public bool watchingDoor;
    /// <summary>
    /// Length of the forward interaction ray in world units.
    /// </summary>
    [SerializeField] float interactionDistance = 0.45f;

    private AudioSource audioSource;

    public AudioClip openMenuSound;
    public AudioClip closeMenuSound;

    public AudioClip openSimpleDoorSound;
    public AudioClip closeSimpleDoorSound;
    public AudioClip lockedSimpleDoorSound;

    public AudioClip openBigDoor;
    public AudioClip closeBigDoor;

    public AudioClip openFunGateSound;
    public AudioClip closeFunGateSound;

    public AudioClip healingSound;

    public AudioClip closeHouseDoor;
    public AudioClip openHouseDoor;

    public AudioClip openDoor02;
    public AudioClip closeDoor02;

    public AudioClip openClothDoor;
    public AudioClip closeClothDoor;

    public AudioClip fenceGateLocked;

    public AudioClip openBigDoorInWater;
    public AudioClip closeBigDoorInWater;

    public AudioClip openWaterDoor_NoWater;
    public AudioClip closeWaterDoor_NoWater;

    public AudioClip openWaterDoor_InWater;
    public AudioClip closeWaterDoor_InWater;

    public AudioClip openIronGate;
    public AudioClip closeIronGate;

    public AudioClip openSimpleDoor_InWater;
    public AudioClip closeSimpleDoor_InWater;

    public AudioClip ropeSound;

    private MusicPlayer musicPlayer;
    private AudioSource musicAudio;

    public GameObject shopScreen;
    public GameObject shopButtons;
    public GameObject firstShopButton;

    ActivateTextAtLine activateText;

    public GameObject trident;
    public bool pressingBack;

    public bool grabStuck;
    /// <summary>
    /// The tags and hierarchy paths must exist when this runs, and mapScreen must already be
    /// assigned in the Inspector, or the lookups throw.
    /// </summary>
    void Awake()
    {
        playerUI = GameObject.FindWithTag("PlayerUI");
        equipmentMenu = GameObject.Find("PlayerUIHolder/PlayerUI/EquipmentScreen");
        equipmentIconHolder = GameObject.Find("PlayerUIHolder/PlayerUI/EquipmentIconHolder");
        weaponMenu = GameObject.Find("PlayerUIHolder/PlayerUI/WeaponClosetScreen");
        player = GameObject.FindWithTag("Player");
        anim = player.transform.GetComponentInChildren<Animator>();
        fadeImage = GameObject.FindWithTag("FadeEffect");
        fadeControl = fadeImage.GetComponent<Animator>();
        anim.SetBool("isInteracting", false);
        equipmentMenu.SetActive(false);
        playerUI = GameObject.FindGameObjectWithTag("PlayerUI");
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        equipmentMenuScript = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        musicAudio = GameObject.FindWithTag("MusicPlayer").GetComponent<AudioSource>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        attributes = player.GetComponent<AlisaAttributes>();
        weaponControl = player.GetComponent<WeaponControl>();
        activateText = GetComponent<ActivateTextAtLine>();
        movement = player.GetComponent<AlisaMovement>();
        mapMenu = mapScreen.GetComponent<MapMenu>();
    }

    // Update is called once per frame
    void Update()
    {
        // Back counts as the default vertical axis below zero, or the custom axis pushed against
        // the sign of settings.verticalAxis. For example, with verticalAxis = 1 a custom reading
        // of -0.5 counts, and with verticalAxis = -1 a reading of 0.5 counts. Because && binds
        // tighter than ||, each custom case pairs one sign test with one reading. None of this
        // counts when controlType is true.
        if ((Input.GetAxis("Vertical") < 0 || (settings.verticalAxis > 0 && Input.GetAxis(settings.customVerticalAxis) < 0 || settings.verticalAxis < 0 && Input.GetAxis(settings.customVerticalAxis) > 0))
            && settings.controlType == false)
        {
            pressingBack = true;
        }
        else
        {
            pressingBack = false;
        }
        // Any of these animation tags or weapon and movement states clears readyForStairs. Update
        // only ever clears the flag and never sets it to true.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") || weaponControl.isAiming == true || movement.quickTurning == true
            || disabled == true || weaponControl.isReloading == true || anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || pressingBack == true || anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") ||
            weaponControl.swapping == true || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming"))
        {
            readyForStairs = false;
        }
        // Unity's overloaded null check also catches a destroyed MapMenu, so the component is
        // fetched again from mapScreen.
        if (mapMenu == null)
        {
            mapMenu = mapScreen.GetComponent<MapMenu>();
        }
        if (disabled == false)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Bikuri") == true)
            {
                // Standing up waits until the animation is past 90% of its normalized time and not
                // blending, and then any key triggers it.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && anim.IsInTransition(0) == false && Input.anyKey == true)
                {
                    anim.SetTrigger("StandUp");
                    StartCoroutine(ActivateMovementAgain());
                    // The stand-up sound plays only when slot03Dress equals 11.
                    if (ProgressManager.instance.data.slot03Dress == 11)
                    {
                        attributes.ironArmorKnock.StandUpSound();
                    }
                }
            }
        }
        // The ray starts at this object's position and follows its forward axis. Only an exact,
        // case-sensitive name match on the hit object sets watchingDoor; a miss or any other
        // object clears it.
        if (Physics.Raycast(transform.position, transform.forward, out interactWhat, interactionDistance))
        {
            if (interactWhat.collider.gameObject.name == "DoorToLounge01")
            {
                watchingDoor = true;
            }
            else
            {
                watchingDoor = false;
            }
        }
        else
        {
            watchingDoor = false;
        }

        // Outside the "UpperHeaven" scene, Sneak is forced to zero. The preceding check skips the
        // write when the value is already zero.
        if (SceneManager.GetActiveScene().name != "UpperHeaven" && anim.GetFloat("Sneak") != 0)
        {
            anim.SetFloat("Sneak", 0);
        }

    }

    void FixedUpdate()
    {
        // The Animator's stair flags mirror the movement flags on every physics step.
        anim.SetBool("WalkingDownStairs", playerMovingDown);
        anim.SetBool("WalkingUpStairs", playerMovingUp);

        if (playerMovingDown == true)
        {
            // Translate works in the player's local space. At a fixedDeltaTime of 0.02 a step
            // moves 0.014 forward and 0.0095 down, which is a slope of about 34 degrees.
            player.transform.Translate(Vector3.forward * 0.7f * Time.fixedDeltaTime);
            player.transform.Translate(Vector3.down * 0.475f * Time.fixedDeltaTime);
            // Zeroing velocity stops gravity and leftover momentum from fighting the scripted
            // stair movement.
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        if (playerMovingUp == true)
        {
            player.transform.Translate(Vector3.forward * 0.7f * Time.fixedDeltaTime);
            // Climbing uses 0.48 instead of 0.475, so at the same forward speed the slope is
            // slightly steeper than going down.
            player.transform.Translate(Vector3.up * 0.48f * Time.fixedDeltaTime);
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
