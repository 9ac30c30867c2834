/*
 * Drives the player character from the shared progress data in ProgressManager.instance.data:
 * health, equipped dress (slot03Dress), make-up and weapon slots. Each frame Update reads that
 * data to set the wounded pose, start death, size the life bar, apply per-dress defence and side
 * effects, show or hide cosmetic objects, and track water and wetness. FixedUpdate runs the
 * invulnerability timer and the dodge state machine. Other components call the public hit methods
 * to play reactions, particles and pain sounds. Health itself changes only in GlassStepPain and
 * the resurrection coroutine. Start must run before any hit method, because those use the
 * references it looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AlisaAttributes : MonoBehaviour
{
    /// <summary>
    /// First Animator found among the children. Every state, tag and parameter checked in this
    /// class is on its layer 0.
    /// </summary>
    Animator anim;
    /// <summary>
    /// UI element whose height LifeBarSize sets from health every frame.
    /// </summary>
    public GameObject lifeBar;
    GameObject interactRayPoint;
    /// <summary>
    /// Found through the RayCastPoint tag in Start. Dodge is refused while it is disabled or an
    /// interaction is active.
    /// </summary>
    public Interaction interact;
    /// <summary>
    /// Set by Dies so that Update does not call Dies again every frame; cleared by ResurectingDeath
    /// once the revive begins.
    /// </summary>
    bool dead;
    EquipmentMenuButtons equipment;
    PauzeGame pauze;
    Settings settings;
    SkinnedMeshRenderer meshRenderer;
    /// <summary>
    /// Written every frame by Armor: 2 while dress 1 is worn, 4 with any other dress.
    /// </summary>
    public float playerDetection;
    GameObject fadeImage;
    Animator fadeControl;
    /// <summary>
    /// Seconds of fixed time spent invulnerable; InvulnerableTimer clears both this and the flag at
    /// 4.
    /// </summary>
    public float timer;
    /// <summary>
    /// Update sets it while the Magic or Resurect state plays; InvulnerableTimer clears it once
    /// timer reaches 4 seconds.
    /// </summary>
    public bool invulnerable;
    /// <summary>
    /// While true, Update holds the animator at speed 0 and Dodge ignores presses.
    /// </summary>
    public bool animPaused;
    WeaponControl weapon;
    AlisaMovement movement;

    //Audio
    AudioSource audioSource;
    public AudioClip impactBluntHit;
    public AudioClip pain02;
    public AudioClip pain03;
    public AudioClip pain04;
    public AudioClip heavyPain01;
    public AudioClip heavyPain02;
    public AudioClip heavyPain03;
    public AudioClip die01;
    public AudioClip dodgeSound;
    public AudioClip resurectSound;
    /// <summary>
    /// Lowered by FadeOutSound at 0.05 per second and copied to AudioListener.volume while
    /// fadeOutSound is set; Dies sets that flag on a final death.
    /// </summary>
    float listenerVolume;
    bool fadeOutSound;
    /// <summary>
    /// Index 0 to 2 drawn on each call to choose one of three clips.
    /// </summary>
    int randomPainSound;
    int randomHeavyPainSound;

    //Perks
    public bool speedUpReload;
    /// <summary>
    /// Recomputed every frame by CheckWaterSlowdown.
    /// </summary>
    public bool waterWalkSlow;

    //Wet Effect
    float wetTimer;
    bool AlisaIsWet;
    public ParticleSystem wetEffect;
    /// <summary>
    /// Emission rate of the wet particles. It starts at 14 and falls 0.4 per second, so after 30
    /// seconds it is 14 - 12 = 2.
    /// </summary>
    float wetRate;


    //Armor
    public float Defence = 15.0f;

    /// <summary>
    /// Its groundType value 10 marks water for CheckWaterSlowdown.
    /// </summary>
    FootSteps footstep;

    //White Dress
    public bool dodging;
    float jumpTimer;
    Rigidbody rb;
    /// <summary>
    /// A new dodge can start only from 0. Dies resets it to 0.
    /// </summary>
    public int jumpState; //0 = ground, 1 = jump, 2 = land
    /// <summary>
    /// Indexes 0 to 3 are used directly, so both arrays need at least four entries. Each rope runs
    /// from its own transform to the ropeEnds entry with the same index.
    /// </summary>
    public LineRenderer[] ropes;
    public Transform[] ropeEnds;

    /// <summary>
    /// 1 fades the ropes in, 2 fades them out, and 0 hides them at once. Every hit method sets 0.
    /// </summary>
    int ropeFadeState;
    float alpha;
    Color ropeColor;
    /// <summary>
    /// Fixed time counted after a dodge lands; past 0.6 seconds cooldownActive clears and another
    /// dodge is allowed.
    /// </summary>
    float cooldown;
    bool cooldownActive;
    public GameObject glasses;
    /// <summary>
    /// Extra keeps the glasses object's active state equal to this flag.
    /// </summary>
    bool glassesToggle;
    CameraEffects lowres;

    //Others
    public GameObject tail;
    public GameObject wings;
    public GameObject ghostChain01;
    public GameObject ghostChain02;
    public GameObject bloodyMaryParticles01;
    public GameObject bloodyMaryParticles02;
    /// <summary>
    /// 10 per owned perk, from CalculateWhiteDressDef. Armor adds 20 to it for dress 7.
    /// </summary>
    public float totalDef;

    /// <summary>
    /// Stopped by Update whenever the weapon slot in use holds a value other than -3.
    /// </summary>
    public ParticleSystem handFire;

    public Animator whiteFlash;
    public ParticleSystem flashParticles;

    /// <summary>
    /// Limits DeathSound to one play per death; reset when a resurrection completes.
    /// </summary>
    bool deathVoicePlayed;
    /// <summary>
    /// Set at the end of Update from the scene name; FixedUpdate skips Dodge while it is true.
    /// </summary>
    bool inPrologue;
    /// <summary>
    /// Blocks a dodge. It is set only while a blocking state is also in transition, and cleared as
    /// soon as none of those states plays.
    /// </summary>
    bool cantDodge;
    /// <summary>
    /// Latches a key press from Update until the next FixedUpdate consumes it.
    /// </summary>
    bool dodgePressed;

    CapsuleCollider capCol;
    /// <summary>
    /// With dress 11 worn, the front and back hits call its KnockBack instead of playing a stagger
    /// animation.
    /// </summary>
    public IronArmorKnock ironArmorKnock;
    public ParticleSystem hitParticles;

    // Start is called before the first frame update

    void Start()
    {
        // FindWithTag returns null when no object has the tag, so the PlayerUI, FadeEffect and
        // RayCastPoint objects must exist before Start, or the GetComponent call that follows
        // throws.
        anim = GetComponentInChildren<Animator>();
        equipment = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
        fadeImage = GameObject.FindWithTag("FadeEffect");
        
        fadeControl = fadeImage.GetComponent<Animator>();
        audioSource = gameObject.GetComponent<AudioSource>();
        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        footstep = GetComponentInChildren<FootSteps>();
        weapon = GetComponent<WeaponControl>();
        movement = GetComponent<AlisaMovement>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        settings = ProgressManager.instance.GetComponent<Settings>();
        rb = GetComponent<Rigidbody>();
        interactRayPoint = GameObject.FindWithTag("RayCastPoint");
        interact = interactRayPoint.GetComponent<Interaction>();
        capCol = GetComponent<CapsuleCollider>();
        // Fills totalDef before the first Armor call; Armor recomputes it every frame while dress
        // 7 is worn.
        CalculateWhiteDressDef();
    }

    // Update is called once per frame
    void Update()
    {
        
        // This only raises the flag. Lowering it is left to InvulnerableTimer, so invulnerability
        // lasts up to 4 seconds after these states end.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Magic") || anim.GetCurrentAnimatorStateInfo(0).IsName("Resurect"))
        {
            invulnerable = true;
        }
        

        // Dress 12 never uses the wounded pose, whatever the health.
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.slot03Dress != 12)
        {
            anim.SetBool("Wounded", true);
        }
        else
        {
            anim.SetBool("Wounded", false);
        }
        // Death is not started in the listed scenes. The dead flag stops a repeat call while
        // health stays at or below 0.
        if (ProgressManager.instance.data.PlayerHealth <= 0 && SceneManager.GetActiveScene().name != "LoadingDummy" && SceneManager.GetActiveScene().name != "Forest" && SceneManager.GetActiveScene().name != "ChaseBossBattle" && !dead)
        {
            Dies();
        }
        LifeBarSize();
        Armor();

        if (!animPaused)
        {
            // speedUpReload is only true during a dress-2 reload, so the 1.6 speed applies to that
            // animation alone.
            if (speedUpReload)
            {
                anim.speed = (1.0f + 0.6f);//Quick hands suit
            }
            else
            {
                anim.speed = 1.0f;
            }
        }
        else if(animPaused)
        {
            anim.speed = 0;
        }

        if (AlisaIsWet)
        {
            WetEffect();
        }

        CheckWaterSlowdown();

        // Key presses are caught per rendered frame and held until the next physics step reads them.
        if (!pauze.pauzed && !pauze.softPauzed && (Input.GetKeyDown(settings.keys["Cancel"]) || Input.GetKeyDown(settings.keys["Special"])))
        {
            dodgePressed = true;
        }

        // Extra is skipped during either kind of pause, so the glasses stay as they were.
        if (!pauze.pauzed && !pauze.softPauzed)
        {
            Extra();
        }

        //Appearance Control

        if (ProgressManager.instance.data.slot03Dress != 10 || ProgressManager.instance.data.currectMakeUp != 0)
        {
            if(tail.activeSelf || wings.activeSelf)
            {
                tail.SetActive(false);
                wings.SetActive(false);
            }
        }
        else
        {
            if (!tail.activeSelf || !wings.activeSelf)
            {
                tail.SetActive(true);
                wings.SetActive(true);
            }
        }

        // The ghost chains show only with make-up 4.
        if (ProgressManager.instance.data.currectMakeUp != 4)
        {
            if(ghostChain01.activeSelf || ghostChain02.activeSelf)
            {
                ghostChain01.SetActive(false);
                ghostChain02.SetActive(false);
            }
        }
        else
        {
            if (!ghostChain01.activeSelf || !ghostChain02.activeSelf)
            {
                ghostChain01.SetActive(true);
                ghostChain02.SetActive(true);
            }
        }

        // The particle objects show only with make-up 3.
        if (ProgressManager.instance.data.currectMakeUp != 3)
        {
            if (bloodyMaryParticles01.activeSelf || bloodyMaryParticles02.activeSelf)
            {
                bloodyMaryParticles01.SetActive(false);
                bloodyMaryParticles02.SetActive(false);
            }
        }
        else
        {
            if (!bloodyMaryParticles01.activeSelf || !bloodyMaryParticles02.activeSelf)
            {
                bloodyMaryParticles01.SetActive(true);
                bloodyMaryParticles02.SetActive(true);
            }
        }

        // Dress 12 sets the model lower (y -0.546 instead of -0.522069). The position is written
        // only when y differs from the target.
        if (ProgressManager.instance.data.slot03Dress != 12)
        {
            if (anim.transform.localPosition.y != -0.522069f)
            {
                anim.transform.localPosition = new Vector3(0.0f, -0.522069f, -0.195f);
            }
        }
        else if(ProgressManager.instance.data.slot03Dress == 12)
        {
            if (anim.transform.localPosition.y != -0.546f)
            {
                anim.transform.localPosition = new Vector3(0.0f, -0.546f, -0.195f);
            }
        }

        // && binds tighter than ||, so this reads (slot 1 is not -3 and slot 1 is in use) or (slot
        // 2 is not -3 and slot 2 is in use). weaponSwitched false is treated as slot 1 being in
        // use.
        if(ProgressManager.instance.data.slot01Weapon != -3 && !weapon.weaponSwitched || ProgressManager.instance.data.slot02Weapon != -3 && weapon.weaponSwitched)
        {
            handFire.Stop();
        }



        //not for active gameplay. always last.
        if (SceneManager.GetActiveScene().name == "CountrySide01" || SceneManager.GetActiveScene().name == "Forest" || SceneManager.GetActiveScene().name == "InHouse")
        {
            inPrologue = true;
        }
        else
        {
            inPrologue = false;
        }

    }

    private void FixedUpdate()
    {
        // Counts in fixed steps, so the 4 second limit does not depend on frame rate.
        InvulnerableTimer();

        if (ProgressManager.instance.data.dodge && !inPrologue)
        {
            Dodge();
        }
        // The latch is cleared after every fixed step, so one press starts at most one dodge. A
        // press made in a frame with no fixed step still reaches the next step.
        dodgePressed = false;
    }

    /// <summary>
    /// Reaction to a hit from behind. It does not change health. Without dress 11 it triggers
    /// HitBack and a movement stagger; with dress 11 it only knocks the armour back. In both cases
    /// it hides the ropes, plays impact and pain sounds and cancels a weapon swap.
    /// </summary>
    public void GetHitBehind()
    {
        anim.ResetTrigger("CutsceneNext");
        hitParticles.Emit(Random.Range(5,10));
        if (ProgressManager.instance.data.slot03Dress != 11)
        {
            anim.SetTrigger("HitBack");
            GetComponent<AlisaMovement>().HitStagger();
        }
        else
        {
            ironArmorKnock.KnockBack();
        }
        ropeFadeState = 0;
        audioSource.PlayOneShot(impactBluntHit, 1.0f);
        // The two health checks leave a gap: at exactly 25 health, or at 0 or below, no pain sound
        // plays.
        if(ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if(ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
        // Cancels a swap that the hit interrupted.
        weapon.swapping = false;

        // Lets WeaponControl leave a HeavyImpact state that the hit cut short.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
    }

    /// <summary>
    /// Same sequence as GetHitBehind, but with the HitFront trigger.
    /// </summary>
    public void GetHitFront()
    {
        anim.ResetTrigger("CutsceneNext");
        hitParticles.Emit(Random.Range(5, 10));
        if (ProgressManager.instance.data.slot03Dress != 11)
        {
            anim.SetTrigger("HitFront");
            GetComponent<AlisaMovement>().HitStagger();
        }
        else
        {
            ironArmorKnock.KnockBack();
        }
        ropeFadeState = 0;
        audioSource.PlayOneShot(impactBluntHit, 1.0f);
        if (ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
        weapon.swapping = false;
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
    }

    /// <summary>
    /// The only hit method here that lowers health, by 1 per call. It has no dress 11 branch,
    /// particles or impact sound. Example: 26 health drops to 25, and no pain sound plays because
    /// neither threshold matches.
    /// </summary>
    public void GlassStepPain()
    {
        anim.ResetTrigger("CutsceneNext");
        anim.SetTrigger("HitFront");
        GetComponent<AlisaMovement>().HitStagger();
        ropeFadeState = 0;
        ProgressManager.instance.data.PlayerHealth -= 1;
        if (ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
        weapon.swapping = false;
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
    }

    /// <summary>
    /// Launches the character backwards through the FlyBack trigger and the slideBack flag on
    /// AlisaAnimationEvents. Unlike the front and back hits, dress 11 only adds the armour hit
    /// sound and does not stop the fly animation.
    /// </summary>
    public void FlyBackwardsHit()
    {
        // Done first, before the FlyBack trigger is set, so WeaponControl can leave a HeavyImpact
        // state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
        hitParticles.Emit(Random.Range(5, 10));
        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            ironArmorKnock.HitSound();
        }
        anim.ResetTrigger("CutsceneNext");
        anim.SetTrigger("FlyBack");
        GetComponentInChildren<AlisaAnimationEvents>().slideBack = true;
        ropeFadeState = 0;
        audioSource.PlayOneShot(impactBluntHit, 1.0f);
        if (ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
        weapon.swapping = false;
    }

    /// <summary>
    /// Mirror of FlyBackwardsHit, using FlyForward and slideForward.
    /// </summary>
    public void FlyForwardHit()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
        hitParticles.Emit(Random.Range(5, 10));
        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            ironArmorKnock.HitSound();
        }
        anim.ResetTrigger("CutsceneNext");
        anim.SetTrigger("FlyForward");
        GetComponentInChildren<AlisaAnimationEvents>().slideForward = true;
        ropeFadeState = 0;
        audioSource.PlayOneShot(impactBluntHit, 1.0f);
        if (ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
        weapon.swapping = false;
    }

    /// <summary>
    /// The KnockDown trigger fires only while a Slide-tagged state is already playing, such as
    /// after a fly hit. In that case the pending fly triggers are cleared so they do not launch the
    /// character again.
    /// </summary>
    public void KnockDown()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact"))
        {
            weapon.ComeBackFromHeavyImpact();
        }
        hitParticles.Emit(Random.Range(5, 10));
        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            ironArmorKnock.HitSound();
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
        {
            anim.SetTrigger("KnockDown");
            anim.ResetTrigger("FlyBack");
            anim.ResetTrigger("FlyForward");
        }
        // The impact and pain sounds play whether or not the knock-down trigger fired.
        audioSource.PlayOneShot(impactBluntHit, 1.0f);
        if(ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if(ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
    }

    /// <summary>
    /// Example: at a 0.02 second fixed step, invulnerability clears after 200 steps.
    /// </summary>
    void InvulnerableTimer()
    {
        if (invulnerable)
        {
            timer += Time.fixedDeltaTime;
        }
        if (timer >= 4)
        {
            invulnerable = false;
            timer = 0;
        }
    }

    /// <summary>
    /// Starts death in one of two ways. If resurectOrb is not 1, it ends play: it hides the whips,
    /// disables collision, movement, weapons and interaction, fades the music and calls the
    /// camera's Die after 2.4 seconds. If resurectOrb is 1, it starts a revive and sets the orb to
    /// 2, so the next death takes the first branch.
    /// </summary>
    public void Dies()
    {
        if (!dead && ProgressManager.instance.data.resurectOrb != 1)
        {
            weapon.HideWhips();
            dodging = false;
            jumpTimer = 0;
            jumpState = 0;
            

            dead = true;
            // Moving by zero leaves the position unchanged.
            transform.Translate(Vector3.forward * 0);
            transform.Translate(Vector3.left * 0);

            anim.SetBool("Die", true);
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<AlisaMovement>().enabled = false;
            GetComponent<WeaponControl>().weaponSlot1.SetActive(false);
            GetComponent<WeaponControl>().weaponSlot2.SetActive(false);
            GetComponent<WeaponControl>().enabled = false;
            interactRayPoint.SetActive(false);
            GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().FadeOutMusic();

            // Kinematic stops the body from reacting to physics once the collider is off.
            rb.isKinematic = true;

            // Invoke calls the method by name after the delay.
            Camera.main.GetComponent<CameraEffects>().Invoke("Die", 2.4f);
            pauze.softPauzed = false; //to prevent bugs while dying
            fadeOutSound = true;
            hitParticles.Emit(Random.Range(5, 10));
        }
        else if(ProgressManager.instance.data.resurectOrb == 1)
        {
            dead = true;
            transform.Translate(Vector3.forward * (0));
            anim.SetBool("Die", true);
            capCol.enabled = false;
            pauze.softPauzed = false;
            // The coroutine first sets health back to 100, so Update's health check does not call
            // Dies again while dead is cleared.
            StartCoroutine(ResurectingDeath());
            // Uses the disabled flags instead of turning the components off, which
            // ResurectingDeath later clears.
            GetComponent<AlisaMovement>().disabled = true;
            GetComponent<WeaponControl>().disabled = true;
            GetComponent<WeaponControl>().isAiming = false;
            GetComponent<WeaponControl>().isReloading = false;

            rb.isKinematic = true;
            // Marks the orb as spent.
            ProgressManager.instance.data.resurectOrb = 2;

            hitParticles.Emit(Random.Range(5, 10));
        }
    }

    void LifeBarSize()
    {
        // Height is floor(0.56 * health) * 2, so it is always even. Example: 100 health gives 56 *
        // 2 = 112, 25 health gives 14 * 2 = 28, and 1 health gives 0.
        lifeBar.GetComponent<RectTransform>().sizeDelta = new Vector2(16.0f, Mathf.Floor(0.56f*ProgressManager.instance.data.PlayerHealth) * 2.0f);
    }

    /// <summary>
    /// Sets defence and dress side effects every frame from slot03Dress. extraDefMod adds 10 to
    /// each base value: dress 0 gives 0, 1, 2, 5 and 9 give 15, 3 and 8 give 10, 4 gives 40, 6
    /// gives 30, 10 gives 5, 11 gives 60 and 12 gives 50. Dress 7 is computed from perks instead.
    /// </summary>
    void Armor()
    {
        // Dress 0 has no base defence, and only the extra-defence perk raises it to 10.
        if(ProgressManager.instance.data.slot03Dress == 0 && !ProgressManager.instance.data.extraDefMod)
        {
            if(Defence != 0.0f)
            {
                Defence = 0.0f;
            }
        }else if (ProgressManager.instance.data.slot03Dress == 0 && ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 10.0f)
                {
                    Defence = 10.0f;
                }
            }


        // Dress 1 is the only dress that lowers playerDetection, from 4 to 2.
        if (ProgressManager.instance.data.slot03Dress == 1)
        {
            if(playerDetection != 2.0f)
            {
                playerDetection = 2.0f;
            }
            if(!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 15.0f)
                {
                    Defence = 15.0f;
                }
            }
            else 
            {
                if (Defence != 25.0f)
                {
                    Defence = 25.0f;
                }
            }
        }
        else
        {
            if(playerDetection != 4.0f)
            {
                playerDetection = 4.0f;
            }
        }

        // The reload speed-up is tied to this dress alone; other dresses never set speedUpReload,
        // and it is false as long as no Reload-tagged state plays.
        if(ProgressManager.instance.data.slot03Dress == 2)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
            {
                speedUpReload = true;
            }
            else
            {
                speedUpReload = false;
            }
            if(!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 15.0f)
                {
                    Defence = 15.0f;
                }
            }
            else
            {
                if (Defence != 25.0f)
                {
                    Defence = 25.0f;
                }
            }
        }

        if(ProgressManager.instance.data.slot03Dress == 3)
        {
            if(!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 10.0f)
                {
                    Defence = 10.0f;
                }
            }
            else
            {
                if (Defence != 20.0f)
                {
                    Defence = 20.0f;
                }
            }
            // Sets quickLose to 0.75 only when it is 0, and the else branch clears it to 0 for
            // every other dress.
            if(ProgressManager.instance.data.quickLose == 0)
            {
                ProgressManager.instance.data.quickLose = 0.75f;
            }
        }
        else
        {
            if(ProgressManager.instance.data.quickLose != 0.0f)
            {
                ProgressManager.instance.data.quickLose = 0.0f;
            }
        }

        if (ProgressManager.instance.data.slot03Dress == 4)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 40.0f)
                {
                    Defence = 40.0f;
                }
            }
            else
            {
                if (Defence != 50.0f)
                {
                    Defence = 50.0f;
                }
            }
        }

        if (ProgressManager.instance.data.slot03Dress == 5)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 15.0f)
                {
                    Defence = 15.0f;
                }
            }
            else
            {
                if (Defence != 25.0f)
                {
                    Defence = 25.0f;
                }
            }
            
        }

        if (ProgressManager.instance.data.slot03Dress == 6)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 30.0f)
                {
                    Defence = 30.0f;
                }
            }
            else
            {
                if (Defence != 40.0f)
                {
                    Defence = 40.0f;
                }
            }
        }

        // Here extraDefMod is counted as one of the perks, not as a flat +10. Example: extraDefMod
        // and dodge give perkCount 2, so totalDef is 20 and Defence is 40.
        if (ProgressManager.instance.data.slot03Dress == 7)
        {
            CalculateWhiteDressDef();
            Defence = (totalDef + 20);
        }

        if (ProgressManager.instance.data.slot03Dress == 8)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 10.0f)
                {
                    Defence = 10.0f;
                }
            }
            else
            {
                if (Defence != 20.0f)
                {
                    Defence = 20.0f;
                }
            }
        }

        if (ProgressManager.instance.data.slot03Dress == 9)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 15.0f)
                {
                    Defence = 15.0f;
                }
            }
            else
            {
                if (Defence != 25.0f)
                {
                    Defence = 25.0f;
                }
            }
        }

        if (ProgressManager.instance.data.slot03Dress == 10)
        {
            if(!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 5.0f)
                {
                    Defence = 5.0f;
                }
            }
            else
            {
                if (Defence != 15.0f)
                {
                    Defence = 15.0f;
                }
            }
            
            //LOAD REAL HANDS FIRE
            if(ProgressManager.instance.data.slot01Weapon == 0)
            {
                ProgressManager.instance.data.slot01Weapon = -3;
            }
            if (ProgressManager.instance.data.slot02Weapon == 0)
            {
                ProgressManager.instance.data.slot02Weapon = -3;
            }
        }
        else
        {
            // This runs every frame for every other dress. It leaves the -1 and -2 values used by
            // dress 12 alone, so the two dress branches do not undo each other.
            if(ProgressManager.instance.data.slot01Weapon == -3)
            {
                ProgressManager.instance.data.slot01Weapon = 0;
            }
            if (ProgressManager.instance.data.slot02Weapon == -3)
            {
                ProgressManager.instance.data.slot02Weapon = 0;
            }
        }

        if (ProgressManager.instance.data.slot03Dress == 11)
        {
            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 60.0f)
                {
                    Defence = 60.0f;
                }
            }
            else
            {
                if (Defence != 70.0f)
                {
                    Defence = 70.0f;
                }
            }
            
        }

        if (ProgressManager.instance.data.slot03Dress == 12)
        {
            // Above 40 health both slots are forced to -2, and at or below 40 both are forced to
            // -1. The slot value therefore changes as health crosses 40.
            if(ProgressManager.instance.data.PlayerHealth > 40)
            {
                if(ProgressManager.instance.data.slot01Weapon != -2)
                {
                    ProgressManager.instance.data.slot01Weapon = -2;
                }
                if (ProgressManager.instance.data.slot02Weapon != -2)
                {
                    ProgressManager.instance.data.slot02Weapon = -2;
                }
            }
            else if (ProgressManager.instance.data.PlayerHealth <= 40)
            {
                if (ProgressManager.instance.data.slot01Weapon != -1)
                {
                    ProgressManager.instance.data.slot01Weapon = -1;
                }
                if (ProgressManager.instance.data.slot02Weapon != -1)
                {
                    ProgressManager.instance.data.slot02Weapon = -1;
                }
            }

            if (!ProgressManager.instance.data.extraDefMod)
            {
                if (Defence != 50.0f)
                {
                    Defence = 50.0f;
                }
            }
            else
            {
                if (Defence != 60.0f)
                {
                    Defence = 60.0f;
                }
            }
        }
        else
        {
            // When dress 12 is taken off, both slots go to 0, whatever they held before the dress.
            if (ProgressManager.instance.data.slot01Weapon == -1 || ProgressManager.instance.data.slot01Weapon == -2)
            {
                ProgressManager.instance.data.slot01Weapon = 0;
            }
            if (ProgressManager.instance.data.slot02Weapon == -1 || ProgressManager.instance.data.slot02Weapon == -2)
            {
                ProgressManager.instance.data.slot02Weapon = 0;
            }
        }
    }

    //Sounds

    void PlayPainSound()
    {
        // With integers, Random.Range leaves out the upper bound, so the result is 0, 1 or 2 and
        // each clip has an equal chance.
        randomPainSound = Random.Range(0, 3);
        
        if (randomPainSound == 0)
        {
            audioSource.PlayOneShot(pain02, 1.0f);
        }
        
        if (randomPainSound == 1)
        {
            audioSource.PlayOneShot(pain03, 1.0f);
        }
        
        if (randomPainSound == 2)
        {
            audioSource.PlayOneShot(pain04, 1.0f);
        }
    }

    void PlayHeavyPainSound()
    {
        randomHeavyPainSound = Random.Range(0, 3);
        
        if (randomHeavyPainSound == 0)
        {
            audioSource.PlayOneShot(heavyPain01, 1.0f);
        }
        
        if (randomHeavyPainSound == 1)
        {
            audioSource.PlayOneShot(heavyPain02, 1.0f);
        }
        
        if (randomHeavyPainSound == 2)
        {
            audioSource.PlayOneShot(heavyPain03, 1.0f);
        }
    }

    /// <summary>
    /// Plays the death voice once per death.
    /// </summary>
    public void DeathSound()
    {
        if (!deathVoicePlayed)
        {
            audioSource.PlayOneShot(die01, 1.0f);
            deathVoicePlayed = true;
        }
    }

    void WetEffect()
    {
        // Called from Update, so the timer and rate use frame time, not fixed time.
        wetTimer += 1 * Time.deltaTime;
        wetRate -= 0.4f * Time.deltaTime;
        var emission = wetEffect.emission;
        emission.rateOverTime = wetRate;
        
        if (wetTimer > 30)
        {
            AlisaIsWet = false;
            wetEffect.Stop();
            wetTimer = 0;
        }

        // During a WaterClimb state the particles move to layer 2, Unity's built-in Ignore Raycast
        // layer, and otherwise return to layer 0.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("WaterClimb"))
        {
            wetEffect.gameObject.layer = 2;
        }
        else
        {
            wetEffect.gameObject.layer = 0;
        }
    }

    /// <summary>
    /// Calling it again while already wet restarts the full 30 seconds at rate 14.
    /// </summary>
    public void ActivateWetEffect()
    {
        wetEffect.Play();
        AlisaIsWet = true;
        wetTimer = 0;
        wetRate = 14;
    }

    public void StopWetEffect()
    {
        AlisaIsWet = false;
        wetEffect.Stop();
        wetTimer = 0;
    }

    void CheckWaterSlowdown()
    {
        // Dresses 0 and 3 walk through water at full speed. The InWater parameter is set for every
        // dress.
        if (footstep.groundType == 10)//comparing to the water layer in footsteps
        {
            if (ProgressManager.instance.data.slot03Dress == 0 || ProgressManager.instance.data.slot03Dress == 3)
            {
                waterWalkSlow = false;
            }
            else
            {
                waterWalkSlow = true;
            }
            anim.SetFloat("InWater", 1.0f);
        }
        else
        {
            anim.SetFloat("InWater", 0.0f);
            waterWalkSlow = false;
        }
    }

    void FadeOutSound()
    {
        if (fadeOutSound)
        {
            // Reduces the volume by 0.05 per second while the flag is set.
            listenerVolume -= 0.05f * Time.deltaTime;
            AudioListener.volume = listenerVolume;
        }
    }

    /// <summary>
    /// Plays a pain sound with the same health thresholds as the hit methods, without any hit
    /// reaction.
    /// </summary>
    public void PainSound()
    {
        if (ProgressManager.instance.data.PlayerHealth > 25)
        {
            PlayPainSound();
        }
        if (ProgressManager.instance.data.PlayerHealth < 25 && ProgressManager.instance.data.PlayerHealth > 0)
        {
            PlayHeavyPainSound();
        }
    }

    void Extra()
    {
        //WHITE DRESS GLASSES
        if (glassesToggle)
        {
            if (!glasses.activeSelf)
            {
                glasses.SetActive(true);
            }
        }
        else if(!glassesToggle)
        {
            if (glasses.activeSelf)
            {
                glasses.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs every fixed step while the dodge perk is owned outside the prologue. It starts a dodge
    /// on a permitted press, slides the character back for 0.3 seconds, waits for the landing to
    /// finish, then applies a 0.6 second cooldown, while drawing and fading four ropes.
    /// </summary>
    void Dodge()
    {
        //The dodge button only works if the character is NOT in hit reaction animations, in Hit Stagger and if it's not in slide!
        //Checks to see if you're in the right animation, and if so, won't be able to dodge untill it's finished
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") || anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") || anim.GetCurrentAnimatorStateInfo(0).IsName("Any_Death") || anim.GetCurrentAnimatorStateInfo(0).IsName("Resurect") || anim.GetCurrentAnimatorStateInfo(0).IsName("Magic") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Reload"))
        {
            if (anim.IsInTransition(0))
            {
                cantDodge = true;
            }
        }
        else
        {
            cantDodge = false;
        }

        // A key pressed in the frame right before this step is seen either through the latch or
        // through GetKeyDown directly.
        if (dodgePressed || Input.GetKeyDown(settings.keys["Cancel"]) || Input.GetKeyDown(settings.keys["Special"]))
        {
            if (!animPaused)
            {
                // jumpState must be 0, so a new dodge cannot start until the previous landing is
                // done, and the cooldown must have ended.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") && !weapon.isAiming && !interact.disabled && !interact.interactionIsActive && !movement.disabled && !movement.cantMove && !pauze.pauzed && !pauze.softPauzed && jumpState == 0 && !movement.quickTurning && !weapon.isReloading && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !weapon.swapping && !anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") && !dodging && !cooldownActive && !cantDodge)
                {
                    dodging = true;
                    jumpState = 1;
                    anim.SetTrigger("Dodge");
                    ropeFadeState = 1;
                    audioSource.PlayOneShot(dodgeSound);
                }
            }
        }

        if (dodging)
        {
            // Moves backward at 3 units per second for just over 0.3 seconds, about 0.9 units in
            // all.
            transform.Translate(Vector3.forward * (-3 * Time.fixedDeltaTime));
            jumpTimer += Time.fixedDeltaTime;
            if (jumpTimer > 0.3f)
            {
                jumpState = 2;
                jumpTimer = 0;
                ropeFadeState = 2;
                dodging = false;
                transform.Translate(Vector3.forward * 0);
                // CutsceneNext moves the animator on to the landing. It is reset when the landing
                // ends, and every hit method also resets it.
                anim.SetTrigger("CutsceneNext");
            }
        }

        //if we're in the jump_land, and wait till the end of the animation, the cooldown can acttivate.
        if (jumpState == 2)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("DodgeLand"))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    cooldownActive = true;
                    jumpState = 0;
                    ropeFadeState = 0;
                    anim.ResetTrigger("CutsceneNext");
                }
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") || anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold"))
            {
                cooldownActive = true;
                jumpState = 0;
                ropeFadeState = 0;
                anim.ResetTrigger("CutsceneNext");
            }
        }

        //Rope visual effect.
        if (jumpState > 0)
        {
            // Rope start points follow their own transforms each step for as long as a dodge or
            // landing is active.
            foreach (LineRenderer r in ropes)
            {
                r.SetPosition(0, r.transform.position);
            }

            ropes[0].SetPosition(1, ropeEnds[0].position);
            ropes[1].SetPosition(1, ropeEnds[1].position);
            ropes[2].SetPosition(1, ropeEnds[2].position);
            ropes[3].SetPosition(1, ropeEnds[3].position);
        }

        //Rope Fade effects

        if (ropeFadeState == 1)
        {
            if (alpha < 1.0f)
            {
                alpha += 5 * Time.fixedDeltaTime;
            }
        }
        else if (ropeFadeState == 2)
        {
            if (alpha > 0.0f)
            {
                alpha -= 5 * Time.fixedDeltaTime;
            }
        }
        else if (ropeFadeState == 0)
        {
            if (alpha != 0.0f)
            {
                alpha = 0.0f;
            }
        }

        // A fixed grey; only the alpha changes, and it is written to the _TintColor property of
        // each rope material.
        ropeColor = new Color(0.33f, 0.33f, 0.33f, alpha);


        ropes[0].material.SetColor("_TintColor", ropeColor);
        ropes[1].material.SetColor("_TintColor", ropeColor);
        ropes[2].material.SetColor("_TintColor", ropeColor);
        ropes[3].material.SetColor("_TintColor", ropeColor);

        //Bool logic for when the cooldown starts and ends
        if (cooldownActive)
        {
            cooldown += Time.fixedDeltaTime;
            if (cooldown > 0.6f)
            {
                cooldown = 0;
                cooldownActive = false;
            }
        }
    }

    /// <summary>
    /// Counts six perk flags at 10 defence each, so totalDef ranges from 0 to 60. autoAim counts
    /// when it is above 0.
    /// </summary>
    public void CalculateWhiteDressDef()
    {
        int perkCount = 0;
        if (ProgressManager.instance.data.extraDefMod)
        {
            perkCount += 1;
        }
        if(ProgressManager.instance.data.autoAim > 0)
        {
            perkCount += 1;
        }
        if (ProgressManager.instance.data.dodge)
        {
            perkCount += 1;
        }
        if (ProgressManager.instance.data.makeUp)
        {
            perkCount += 1;
        }
        if (ProgressManager.instance.data.superStrength)
        {
            perkCount += 1;
        }
        if (ProgressManager.instance.data.blades)
        {
            perkCount += 1;
        }

        totalDef = 10 * perkCount;
    }

    /// <summary>
    /// Timeline after Dies takes the orb branch. At 0 seconds health is 100. At 2 seconds Die is
    /// cleared and pending hit triggers are reset. At 2.5 seconds the flash and Resurect animation
    /// start, and Update keeps the character invulnerable during that state. At 4.5 seconds
    /// collision and physics return. At 4.6 seconds control returns.
    /// </summary>
    IEnumerator ResurectingDeath()
    {
        ProgressManager.instance.data.PlayerHealth = 100; //give a temporary amount of health bc. an earlier version of the script would leave it at 0, so it'd automatically restart this coroutine

        yield return new WaitForSeconds(2.0f); //Wait for robe to dissappear
        anim.SetBool("Die", false);
        dead = false;
        // Clearing these stops hits that landed during the death from playing once the character
        // stands again.
        anim.ResetTrigger("HitBack");
        anim.ResetTrigger("HitFront");
        anim.ResetTrigger("FlyBack");
        anim.ResetTrigger("FlyForward");
        anim.ResetTrigger("StandUp");
        anim.ResetTrigger("KnockDown");

        yield return new WaitForSeconds(0.5f);
        whiteFlash.SetTrigger("Flash");
        anim.SetTrigger("Resurect");
        flashParticles.Emit(24);
        audioSource.PlayOneShot(resurectSound);

        yield return new WaitForSeconds(2.0f);
        capCol.enabled = true;
        rb.isKinematic = false;

        yield return new WaitForSeconds(0.1f);
        GetComponent<AlisaMovement>().disabled = false;
        GetComponent<WeaponControl>().disabled = false;
        deathVoicePlayed = false;
    }

    /// <summary>
    /// Plays only the revive clip, with none of the other revive effects.
    /// </summary>
    public void PlayResurectSound()
    {
        audioSource.PlayOneShot(resurectSound);
    }
}
