/*
 * Reacts to the character's animation through public cue methods that take no arguments, in the
 * form Unity animation events can call. Each cue does one short job: it plays a one-shot sound,
 * forwards to the weapon controller, or passes a step on to an elevator, lever, cutscene or
 * fishing-game object found by name. Update, FixedUpdate and LateUpdate poll the Animator's base
 * layer to stop particle effects, move the player during slides, trigger standing up and set two
 * skirt blend shapes. Many branches read ProgressManager.instance.data for the dress, make-up,
 * weapon slots and health. Start caches every reference, so cues that arrive before it runs would
 * hit nulls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs an Animator and FootSteps on this object, a SkinnedMeshRenderer below it, and a Rigidbody
/// and WeaponControl on an ancestor, where AlisaMovement must sit beside the Rigidbody.
/// </summary>
public class AlisaAnimationEvents : MonoBehaviour
{
    /// <summary>
    /// This source comes from the object tagged Player, not from this object. GroundHit and the
    /// HitDoor cues instead call GetComponent&lt;AudioSource&gt;() on this object.
    /// </summary>
    AudioSource audioSource;
    public AudioClip groundFall01;
    public AudioClip groundFall02;
    public AudioClip elevatorSwitchSound;

    AlisaAttributes attributesScript;
    EquipmentMenu equipMenu;    
    Interaction interact;
    FootSteps footsteps;
    Animator anim;
    /// <summary>
    /// Moved directly by the slide code in FixedUpdate and used as the ray origin in RammingHit.
    /// </summary>
    public Transform player;
    Rigidbody rb;

    /// <summary>
    /// slideBack and slideForward request a slide that FixedUpdate applies every physics step until
    /// StopSlide clears them. sliding is derived from them and from the Animator state.
    /// </summary>
    public bool slideBack;
    public bool slideForward;
    public bool sliding;

    public GameObject weaponSlot01;
    public GameObject weaponSlot02;

    public ParticleSystem glitters;
    GameObject shadow;
    PauzeGame pauze;

    public AudioClip knockDoor;
    public AudioClip dirtLand;
    public AudioClip woodLand;
    public AudioClip jumpOffDirt;

    public AudioClip equipSwordSound;
    public AudioClip equipPPKSound;
    public AudioClip equipM1Sound;
    public AudioClip equipShotgun;
    public AudioClip equipCrossbow;
    public AudioClip equipHammer;
    public AudioClip equipJavelin;
    public AudioClip equipTrap;
    public AudioClip equipRifle;

    AlisaMovement movement;

    public AudioClip ladderStep;

    /// <summary>
    /// Read every LateUpdate to drive blend shape 0; only SkirtSqueezOn and SkirtSqueezOff change
    /// it.
    /// </summary>
    private bool skirtSqueezed;
    SkinnedMeshRenderer meshRenderer;
    WeaponControl weapon;

    public AudioClip goInWaterSound;
    public AudioClip goOutWaterSound;

    public AudioClip crawlSound;

    public AudioClip moveSwitchSound;

    public AudioClip hitWall;

    public AudioClip huhVoice01;
    public AudioClip huhVoice02;

    public AudioClip boardingSound;

    public AudioClip groundHitVoice;
    public AudioClip groundHitSound;

    public AudioClip hitDoor01;
    public AudioClip hitDoor02;
    public AudioClip hitDoor03;
    /// <summary>
    /// Shared by HideGuns and ShowGuns: 1 or 2 names the slot that was hidden, and ShowGuns resets
    /// it to 0.
    /// </summary>
    int myWeapon;

    GameObject weapon01;
    GameObject weapon02;

    // Ramming Stuff
    public RammingCollider rammingCollider;
    public ParticleSystem ramSparks;
    public ParticleSystem ramDust;

    public AudioClip rammingHitSound;

    public ParticleSystem magicShine;

    public AudioClip useMagicSound;

    // Start is called before the first frame update
    void Start()
    {
        // Looks up the Player tag twice, once for the shared audio source and once for the
        // attributes component whose ironArmorKnock sounds the armour branches use.
        audioSource = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
        attributesScript = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        anim = GetComponent<Animator>();
        rb = GetComponentInParent<Rigidbody>();
        pauze = GameObject.Find("ScenePersistenceManager").GetComponent<PauzeGame>();
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        equipMenu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        // Takes movement from the Rigidbody's object, so the Rigidbody lookup above must succeed
        // first.
        movement = rb.gameObject.GetComponent<AlisaMovement>();

        // The leading slash limits Find to a root object named AlisaController with a child
        // Blobshadow.
        shadow = GameObject.Find("/AlisaController/Blobshadow");
        footsteps = GetComponent<FootSteps>();
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        weapon = GetComponentInParent<WeaponControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // Health at or below zero cancels any slide each frame, so FixedUpdate stops pushing the
        // player after death.
        if (ProgressManager.instance.data.PlayerHealth <= 0f)
        {
            StopSlide();
        }

        // The shine stops only once layer 0 has finished transitioning and is outside the Magic
        // state, so it is not cut off mid-blend.
        if (magicShine.isPlaying)
        {
            if (!anim.IsInTransition(0))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Magic"))
                {
                    magicShine.Stop();
                    print("I stopped the magic...");
                }
            }
        }

        // Same pattern for the heal glitters: they stop once layer 0 is settled in a state without
        // the Heal tag.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Heal"))
        {
            if (glitters.isPlaying)
            {
                if (!anim.IsInTransition(0))
                {
                    glitters.Stop();
                }               
            }
        }
    }

    private void FixedUpdate()
    {
        // Moves the player 1.8 units per second backwards in its own local space. Inside
        // FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step moves it 0.036
        // units. Zeroing velocity keeps physics from adding motion. Interaction stays active and
        // movement stays disabled until StandUpEnd or AfterTrident undoes them.
        if (slideBack == true)
        {
            weapon.isAiming = false;
            weapon.isReloading = false;
            player.Translate(Vector3.forward * -1.8f * Time.deltaTime);
            rb.velocity = new Vector3(0f, 0f, 0f);
            sliding = true;
            interact.interactionIsActive = true;
            movement.disabled = true;
        }

        // Forward push at 2.3 units per second. If both flags are set, the two translations add up
        // to 0.5 units per second forward.
        if (slideForward == true)
        {
            weapon.isAiming = false;
            weapon.isReloading = false;
            player.Translate(Vector3.forward * 2.3f * Time.deltaTime);
            rb.velocity = new Vector3(0f, 0f, 0f);
            sliding = true;
            interact.interactionIsActive = true;
            movement.disabled = true;
        }

        // Runs after the slide blocks, so whenever the current state lacks the Slide tag, sliding
        // ends each step as false, even while a slide flag is still set.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            sliding = false;
        }

        // While lying in either down state, holding any key sets StandUp on every physics step
        // until the Animator consumes it.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Forward_Down") || anim.GetCurrentAnimatorStateInfo(0).IsName("Backwards_Down"))
        {
            if (Input.anyKey)
            {
                anim.SetTrigger("StandUp");

                // When slot03Dress is 11, the ironArmorKnock component adds its own sound. The
                // same check recurs in the fall, crawl, wall and step cues.
                if (ProgressManager.instance.data.slot03Dress == 11)
                {
                    attributesScript.ironArmorKnock.StandUpSound();
                }
            }
        }
    }

    private void LateUpdate()
    {
        // With currectMakeUp at 11, both blend shapes are left as they are. LateUpdate runs after
        // the Animator, so these weights hold for the frame.
        if (ProgressManager.instance.data.currectMakeUp != 11)
        {
            if (skirtSqueezed)
            {
                meshRenderer.SetBlendShapeWeight(0, 100f);
            }
            else
            {
                meshRenderer.SetBlendShapeWeight(0, 0f);
            }
        }

        if (ProgressManager.instance.data.currectMakeUp != 11)
        {
            // Blend shape 1 is fully on while crawling or sitting by tag, or when the Sneak float
            // is exactly 1. Any other value, such as 0.99, turns it off.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Crawl") || anim.GetFloat("Sneak") == 1f || anim.GetCurrentAnimatorStateInfo(0).IsTag("Sit"))
            {
                meshRenderer.SetBlendShapeWeight(1, 100f);
            }
            else
            {
                meshRenderer.SetBlendShapeWeight(1, 0f);
            }
        }
    }

    /// <summary>
    /// Clears only the request flags. sliding drops once the state leaves the Slide tag, and
    /// movement stays locked until StandUpEnd.
    /// </summary>
    public void StopSlide()
    {
        slideForward = false;
        slideBack = false;      
    }

    /// <summary>
    /// Starts the backward push that FixedUpdate applies every step until StopSlide.
    /// </summary>
    public void ImpactSlideBack()
    {
        slideBack = true;
    }

    /// <summary>
    /// Undoes the locks a slide sets. It re-enables the WeaponControl found on player, which is
    /// looked up separately from the cached weapon.
    /// </summary>
    public void StandUpEnd()
    {
        interact.interactionIsActive = false;
        player.GetComponent<WeaponControl>().disabled = false;
        movement.disabled = false;
    }

    public void GroundFall01Sound()
    {
        audioSource.PlayOneShot(groundFall01, 1f);

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.HitSound();
        }
    }

    /// <summary>
    /// HitGroundSound below plays the same clip and armour sound as this cue.
    /// </summary>
    public void GroundFall02Sound()
    {
        audioSource.PlayOneShot(groundFall02, 1f);

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.FallSound();
        }
    }

    /// <summary>
    /// Only plays while the Die bool is set, so the cue stays silent in any other state.
    /// </summary>
    public void PlayDeathSound()
    {
        if (anim.GetBool("Die") == true)
        {
            attributesScript.DeathSound();
        }
    }

    /// <summary>
    /// weaponSwitched false selects slot 1, and true selects slot 2. Because &amp;&amp; binds
    /// tighter than ||, each half pairs a slot with its flag. Example: slot01Weapon 2, slot02Weapon
    /// 1 and weaponSwitched true match only the id-1 branch, so the child PPKWeaponBehaviour
    /// reloads. Ids other than 1, 2, 10 and 11 do nothing.
    /// </summary>
    public void LoadAmmo()
    {
        if(ProgressManager.instance.data.slot01Weapon == 1 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 1 && weapon.weaponSwitched == true)
        {
            GetComponentInChildren<PPKWeaponBehaviour>().LoadTheAmmo();
        }

        if (ProgressManager.instance.data.slot01Weapon == 2 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 2 && weapon.weaponSwitched == true)
        {
            GetComponentInChildren<M1WeaponBehaviour>().LoadTheAmmo();
        }

        if (ProgressManager.instance.data.slot01Weapon == 10 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 10 && weapon.weaponSwitched == true)
        {
            GetComponentInChildren<DualPistols>().LoadTheAmmo();
        }

        if (ProgressManager.instance.data.slot01Weapon == 11 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 11 && weapon.weaponSwitched == true)
        {
            GetComponentInChildren<LMGWeapon>().LoadTheAmmo();
        }
    }

    /// <summary>
    /// Only weapon id 10 in the active slot has an abort step; any other id ignores this cue.
    /// </summary>
    public void StopReload()
    {
        if ((ProgressManager.instance.data.slot01Weapon == 10 && weapon.weaponSwitched == false) || (ProgressManager.instance.data.slot02Weapon == 10 && weapon.weaponSwitched == true))
        {
            GetComponentInChildren<DualPistols>().AbortReload();
        }
    }

    public void HitGroundSound()
    {
        audioSource.PlayOneShot(groundFall02, 1f);

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.FallSound();
        }
    }

    /// <summary>
    /// If both slots are inactive, it records 1 but hides nothing and leaves weapon control
    /// enabled. Otherwise it disables weapon control and hides one object. FindWithTag only returns
    /// active objects, so a null for WeaponSlot1 means the slot-2 object is looked up and hidden
    /// instead.
    /// </summary>
    public void HideGuns()
    {
        if(weapon.weaponSlot1.activeSelf == false && weapon.weaponSlot2.activeSelf == false)
        {
            myWeapon = 1;
        }
        else
        {
            weapon01 = GameObject.FindWithTag("WeaponSlot1");
            weapon.disabled = true;
            if (weapon01 == null)
            {
                weapon02 = GameObject.FindWithTag("WeaponSlot2");
                weapon02.SetActive(false);
                myWeapon = 2;
            }
            else
            {
                weapon01.SetActive(false);
                myWeapon = 1;
            }
        }       
    }

    /// <summary>
    /// Reactivates whatever HideGuns hid. Example: slot 1 inactive and slot 2 active gives myWeapon
    /// 2, so weapon02 comes back here. The references are then cleared, so a second call shows
    /// nothing more.
    /// </summary>
    public void ShowGuns()
    {
        if (myWeapon == 1 && weapon01 != null)
        {
            weapon01.SetActive(true);
        }
        if (myWeapon == 2)
        {
            weapon02.SetActive(true);
        }

        weapon01 = null;
        weapon02 = null;
        myWeapon = 0;
        weapon.disabled = false;
    }

    /// <summary>
    /// Adds 50 health, or 75 when slot03Dress is 5, then caps at 100. Example: 80 + 50 = 130, which
    /// is clamped to 100.
    /// </summary>
    public void Healed()
    {
        if (ProgressManager.instance.data.slot03Dress != 5)
        {
            ProgressManager.instance.data.PlayerHealth += 50f;
        }
        else
        {
            ProgressManager.instance.data.PlayerHealth += 75f;
        }
        
        if(ProgressManager.instance.data.PlayerHealth > 100f)
        {
            ProgressManager.instance.data.PlayerHealth = 100f;
        }
    }
    
    public void HealEffect()
    {
         glitters.Play();
    }

    public void ElevatorPull()
    {
        // Sets the Pull trigger on the first Animator under the root ElevatorCabin object.
        GameObject.Find("/ElevatorCabin").GetComponentInChildren<Animator>().SetTrigger("Pull");
        audioSource.PlayOneShot(elevatorSwitchSound, 1f);
    }

    /// <summary>
    /// Ends the ride, shows the cabin's text, pauses through PauzeGame and releases the skirt blend
    /// shape.
    /// </summary>
    public void ElevatorEnd()
    {
        GameObject.Find("/ElevatorCabin").GetComponentInChildren<ElevatorInteraction>().EndElevator();
        GameObject.Find("/ElevatorCabin").GetComponentInChildren<ActivateTextAtLine>().ActivateText();
        pauze.pauzeOn();
        SkirtSqueezOff();
    }

    /// <summary>
    /// Variant for a ride with a destination: instead of text and pause, it tells the root
    /// ElevatorManager to stop.
    /// </summary>
    public void ElevatorDestination()
    {
        GameObject.Find("/ElevatorCabin").GetComponentInChildren<ElevatorInteraction>().EndElevator();
        SkirtSqueezOff();
        GameObject.Find("/ElevatorManager").GetComponent<ElevatorManager>().ElevatorStop();
    }

    /// <summary>
    /// With make-up 11, the flag is not changed, matching LateUpdate, which ignores the blend
    /// shapes then.
    /// </summary>
    public void SkirtSqueezOn()
    {
        if (ProgressManager.instance.data.currectMakeUp != 11)
        {
            skirtSqueezed = true;
        }     
    }

    public void SkirtSqueezOff()
    {
        if (ProgressManager.instance.data.currectMakeUp != 11)
        {
            skirtSqueezed = false;
        }     
    }

    public void HideShadow()
    {
        shadow.SetActive(false);
    }

    public void ShowShadow()
    {
        shadow.SetActive(true);
    }

    public void TrainJumpLand()
    {
        audioSource.PlayOneShot(woodLand);
        // Stops the intro cutscene's follow behaviour as the landing sound plays.
        GameObject.Find("/IntroCutscene").GetComponent<PrologueIntro>().follow = false;
    }

    public void DirtJumpLand()
    {
        audioSource.PlayOneShot(dirtLand);      
    }

    public void KnockDoor()
    {
        audioSource.PlayOneShot(knockDoor);
    }

    public void JumpOffDirt()
    {
        audioSource.PlayOneShot(jumpOffDirt);
    }

    public void LadderStep()
    {
        audioSource.PlayOneShot(ladderStep, 0.7f);
    }

    public void WoodLand()
    {
        audioSource.PlayOneShot(woodLand);
    }

    public void WaterSplash()
    {
        // Emits 3 particles from the FootSteps water splash system.
        GetComponent<FootSteps>().waterSplashes.Emit(3);
    }

    public void WaterSprinkle()
    {
        GameObject.Find("/CutsceneManager").GetComponent<OutOfTubeCutscene>().WaterSprinkle();
    }

    public void CutsceneWaterFall()
    {
        GameObject.Find("/CutsceneManager").GetComponent<OutOfTubeCutscene>().WaterSplash();
    }

    public void BlockImpactEnd()
    {
        anim.ResetTrigger("BlockImpact");
    }

    public void EquipSword()
    {
        audioSource.PlayOneShot(equipSwordSound, 1f);
    }

    public void EquipPPK()
    {
        audioSource.PlayOneShot(equipPPKSound, 1f);
    }

    public void EquipM1()
    {
        audioSource.PlayOneShot(equipM1Sound, 1f);
    }

    public void EquipCrossbow()
    {
        audioSource.PlayOneShot(equipCrossbow, 1f);
    }

    public void EquipShotgun()
    {
        audioSource.PlayOneShot(equipShotgun, 1f);
    }

    public void EquipHammer()
    {
        audioSource.PlayOneShot(equipHammer, 1f);
    }

    public void EquipJavelin()
    {
        audioSource.PlayOneShot(equipJavelin, 1f);
    }

    public void EquipTrap()
    {
        audioSource.PlayOneShot(equipTrap, 1f);
    }

    public void EquipRifle()
    {
        audioSource.PlayOneShot(equipRifle, 1f);
    }

    /// <summary>
    /// Forces footsteps into ground type 10 before the deep splash, so later steps use that type.
    /// </summary>
    public void GoInWater()
    {
        if (footsteps.groundType != 10)
        {
            footsteps.groundType = 10;
        }

        footsteps.DeepWaterSplash();
        audioSource.PlayOneShot(goInWaterSound);
    }

    public void OutOfWater()
    {
        audioSource.PlayOneShot(goOutWaterSound);
    }

    public void GetWet()
    {
        GetComponentInParent<AlisaAttributes>().ActivateWetEffect();
    }

    public void StopWet()
    {
        GetComponentInParent<AlisaAttributes>().StopWetEffect();
    }

    /// <summary>
    /// Picks the lever by exact float equality on the player's z position: 2.395 drives
    /// leverSwitch[1], 3.46 drives leverSwitch[0], and any other z animates the root LeverHandle.
    /// Resetting LeverHandle to 0 on the character's Animator ends the lever request.
    /// </summary>
    public void LeverDown()
    {
        // ONLY USED IN THE SWITCH ROOM!
        if (GameObject.FindWithTag("Player").transform.position.z == 2.395f) // LastSecurityTerminal (In exit machine)
        {
            GameObject.Find("/Switches").GetComponent<SwitchRoomSwitch>().leverSwitch[1].SetBool("Activated", true);
        }
        else if (GameObject.FindWithTag("Player").transform.position.z == 3.46f)  // Terminal 01
        {
            GameObject.Find("/Switches").GetComponent<SwitchRoomSwitch>().leverSwitch[0].SetBool("Activated", true);
        }
        else // Terminal 02
        {
            GameObject.Find("/LeverHandle").GetComponent<Animator>().SetBool("Activated", true);
        }
        anim.SetInteger("LeverHandle", 0);

        LeverSound();
    }

    /// <summary>
    /// LeverUp, LeverOut and LeverIn only drive the root LeverHandle: true for out, false for up or
    /// in. Each resets the character's LeverHandle int and plays the switch sound.
    /// </summary>
    public void LeverUp()
    {
        GameObject.Find("/LeverHandle").GetComponent<Animator>().SetBool("Activated", false);
        anim.SetInteger("LeverHandle", 0);
        LeverSound();
    }

    public void LeverOut()
    {
        GameObject.Find("/LeverHandle").GetComponent<Animator>().SetBool("Activated", true);
        anim.SetInteger("LeverHandle", 0);
        LeverSound();
    }

    public void LeverIn()
    {
        GameObject.Find("/LeverHandle").GetComponent<Animator>().SetBool("Activated", false);
        anim.SetInteger("LeverHandle", 0);
        LeverSound();
    }

    public void TridentCounter()
    {
        // Needs interact.trident to hold the thrown trident's object; otherwise the GetComponent
        // call has nothing to act on.
        interact.trident.GetComponent<FlyingTrident>().StartThrowBack();
    }

    public void TridentEnd()
    {
        StartCoroutine(AfterTrident());
    }

    /// <summary>
    /// After 0.3 s, restores weapon control, movement, interaction and the equipment menu, then
    /// lets the trident unholster.
    /// </summary>
    IEnumerator AfterTrident()
    {
        yield return new WaitForSeconds(0.3f);
        player.GetComponent<WeaponControl>().disabled = false;
        movement.disabled = false;
        interact.disabled = false;
        equipMenu.canOpenMenu = true;
        interact.trident.GetComponent<FlyingTrident>().WeaponUnholster();
    }

    public void GrabKey()
    {
        GameObject.Find("/CutsceneManager").GetComponent<KnightFloraCutscene>().GrabKey();
    }

    public void BabaGrabElise()
    {
        GameObject.Find("/CutsceneManager").GetComponent<KnightFloraCutscene>().BabaGrabElise();
    }

    public void SwapCameras()
    {
        GameObject.Find("/CutsceneManager").GetComponent<KnightFloraCutscene>().SwapCameras();
    }

    public void PlantBomb()
    {
        GameObject.Find("/DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().PlantBomb();
    }

    public void BombRotOn()
    {
        GameObject.Find("/DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().BombRotOn();
    }

    public void BombTicking()
    {
        GameObject.Find("/DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().BombTickingFade();
    }

    public void BombRotOff()
    {
        GameObject.Find("/DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().bombRot = false;
    }

    public void PolFall()
    {
        GameObject.Find("/DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().PolFalls();
    }

    public void DropRevolverShells()
    {
        weapon.EjectShells();
    }

    public void LoadOne()
    {
        weapon.LoadAmmo();
    }

    public void OpenGun()
    {
        weapon.OpenGun();
    }

    public void CloseGun()
    {
        weapon.CloseGun();
    }

    public void CrossbowCharge()
    {
        weapon.CrossbowCharge();
    }
    public void Pumped()
    {
        weapon.Pumped();
    }

    public void Crawl()
    {
        audioSource.PlayOneShot(crawlSound, 0.4f);

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.WalkSound();
        }
    }

    public void LeverSound()
    {
        audioSource.PlayOneShot(moveSwitchSound);
    }

    public void HitWall()
    {
        audioSource.PlayOneShot(hitWall, 2.5f);

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.HitSound();
        }
    }

    public void Huh01()
    {
        audioSource.PlayOneShot(huhVoice01, 0.7f);
    }

    public void Huh02()
    {
        audioSource.PlayOneShot(huhVoice02, 0.7f);
    }

    public void MachinePull()
    {
        GameObject.Find("MachineEnterance").GetComponent<MachineCrawl>().MachinePull();
    }

    public void PumpFast()
    {
       weapon.CockFast();
    }

    public void PumpSlow()
    {
        weapon.CockSlow();
    }

    public void Boarding()
    {
        audioSource.PlayOneShot(boardingSound);
    }

    /// <summary>
    /// The voice goes through the player's source, and the impact through this object's own
    /// AudioSource at 1.5 volume scale.
    /// </summary>
    public void GroundHit()
    {
        audioSource.PlayOneShot(groundHitVoice);
        GetComponent<AudioSource>().PlayOneShot(groundHitSound, 1.5f);
    }

    public void HitDoor01()
    {
        GetComponent<AudioSource>().PlayOneShot(hitDoor01, 1.2f);
    }
    public void HitDoor02()
    {
        GetComponent<AudioSource>().PlayOneShot(hitDoor02, 0.75f);
    }
    public void HitDoor03()
    {
        GetComponent<AudioSource>().PlayOneShot(hitDoor03, 1.3f);
    }

    public void TrapFallGround()
    {
        GameObject.Find("CutsceneManager").GetComponent<SandwichRoomCutscene>().GroundFall();

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.FallSound();
        }
    }

    public void HandSwap()
    {
        weapon.HandSwap();
    }

    public void BathSplashOn()
    {
        GameObject.Find("BathInteract").GetComponent<BathInteraction>().splashFollow = true;
    }
    public void BathSplashOff()
    {
        GameObject.Find("BathInteract").GetComponent<BathInteraction>().splashFollow = false;
    }

    public void PickUpBomb()
    {
        GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().BombPickUp();
    }
    public void PlugBomb()
    {
        GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().BombPlug();
    }

    public void StepOnMaster()
    {
        GameObject.Find("DollMasterCutsceneManager").GetComponent<DollMasterCutscenes>().StepOn();

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            attributesScript.ironArmorKnock.WalkSound();
        }
    }

    /// <summary>
    /// Raises the collider's strength to 30 and enables it; RammingEnd sets it back to 10 and
    /// disables it.
    /// </summary>
    public void RammingPunch()
    {
        rammingCollider.strength = 30f;
        rammingCollider.gameObject.SetActive(true);
    }

    public void RammingEnd()
    {
        rammingCollider.strength = 10f;
        rammingCollider.gameObject.SetActive(false);
        print("Ramming Ended");
    }

    /// <summary>
    /// Checks for anything within 1 unit ahead of the player. On a hit, the integer Random.Range
    /// excludes its maximum, so 3 to 8 dust and 6 to 15 spark particles are emitted.
    /// </summary>
    public void RammingHit()
    {
        if (Physics.Raycast(player.position, player.forward, out RaycastHit hit, 1f))
        {
            ramDust.Emit(UnityEngine.Random.Range(3, 9));
            ramSparks.Emit(UnityEngine.Random.Range(6, 16));
            audioSource.PlayOneShot(rammingHitSound);
        }
    }

    /// <summary>
    /// Spawns from the active slot's tagged object: id -3 uses FireBalls and 14 uses JavelinWeapon.
    /// Other ids do nothing.
    /// </summary>
    public void ThrowFireBall()
    {
        if (weapon.weaponSwitched == false)
        {
            if (ProgressManager.instance.data.slot01Weapon == -3)
            {
                GameObject.FindWithTag("WeaponSlot1").GetComponentInChildren<FireBalls>().SpawnFireBall();
            }
            else if (ProgressManager.instance.data.slot01Weapon == 14)
            {
                GameObject.FindWithTag("WeaponSlot1").GetComponentInChildren<JavelinWeapon>().SpawnFireBall();
            }
        }
        else
        {
            if (ProgressManager.instance.data.slot02Weapon == -3)
            {
                GameObject.FindWithTag("WeaponSlot2").GetComponentInChildren<FireBalls>().SpawnFireBall();
            }
            else if (ProgressManager.instance.data.slot02Weapon == 14)
            {
                GameObject.FindWithTag("WeaponSlot2").GetComponentInChildren<JavelinWeapon>().SpawnFireBall();
            }
        }
    }

    public void GroundHitEffect()
    {
        weapon.HammerHitGround();
    }

    public void JavelinThrow()
    {
        weapon.ThrowJavelin();
    }

    /// <summary>
    /// Update stops this shine once the Animator settles outside the Magic state, even without
    /// MagicOff.
    /// </summary>
    public void MagicOn()
    {
        magicShine.Play();
        print("Play Magic");
        audioSource.PlayOneShot(useMagicSound);
    }

    public void MagicOff()
    {
        magicShine.Stop();
    }

    /// <summary>
    /// The remaining cues forward to the FishingGame on the FishingCanvas object, found by name on
    /// each call.
    /// </summary>
    public void TWFollow01()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().ToothWheelFollow01();
    }

    public void TWFollow02()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().ToothWheelFollow02();
    }

    public void GrabFish()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().GrabFish();
    }

    public void DropFish()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().DropFish();
    }

    public void StompFish()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().StompFish();
    }

    public void GameFailSound()
    {
        GameObject.Find("FishingCanvas").GetComponent<FishingGame>().GameFailSound();
    }
}
