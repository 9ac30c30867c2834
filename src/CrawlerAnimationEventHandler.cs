/*
 * Relays the crawler model's Animator to its parent CrawlerBehaviour: public callbacks switch
 * weapon objects on and off, clear the attack bools, ask the controller to think and pick a new
 * attack, and play impact sounds matched to the ground type reported by FootSteps. FixedUpdate
 * watches slides and forward flights with short raycasts and ends them at the first obstacle,
 * while Dead and DieMaterialChange freeze the controller and fade the model through eight
 * materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrawlerAnimationEventHandler : MonoBehaviour
{
    CrawlerBehaviour controller;
    Animator anim;

    SkinnedMeshRenderer graphics;

    public Material[] material;

    public GameObject mainWeapon;
    public GameObject rightWeapon;

    bool backwardsSlide;
    bool forwardFly;

    RaycastHit hit;
    /// <summary>
    /// All layers except 2 and 10.
    /// </summary>
    int layerMask = ~(1 << 2 | 1 << 10);

    public GameObject raypoint;

    AudioSource audioSource;
    public AudioSource audioSource2;
    public AudioClip attackHitFloorWood;
    public AudioClip attackHitFloorStone;
    public AudioClip attackHitFloorCarpet;
    public AudioClip hitlandSound;
    public AudioClip hitlandDie;


    FootSteps footstep;
    CrawlerVoice voice;

    void Start()
    {
        anim = GetComponent<Animator>();
        controller = GetComponentInParent<CrawlerBehaviour>();
        audioSource = GetComponent<AudioSource>();
        footstep = GetComponent<FootSteps>();
        voice = GetComponentInParent<CrawlerVoice>();
        graphics = GetComponentInChildren<SkinnedMeshRenderer>();

        AmbientLight ambientLight = GameObject.Find("SceneContent").GetComponent<AmbientLight>();
        Color sceneColor = ambientLight.materialColor;
        Color unsetColor = new Color(0, 0, 0, 0);
        Color ownTint = graphics.material.GetColor("_Tint");

        // A fully transparent black scene color counts as unset, so each death material then takes
        // the renderer's own current _Tint.
        foreach (Material m in material)
        {
            if (sceneColor != unsetColor)
            {
                m.SetColor("_Tint", sceneColor);
            }
            else
            {
                m.SetColor("_Tint", ownTint);
            }
        }

    }

    void FixedUpdate()
    {
        if (backwardsSlide)
        {
            controller.sliding = true;
            // Pushes the parent backwards at 4 units per second; the ray looks 0.65 units behind
            // the ray point.
            controller.transform.Translate(Vector3.forward * -4 * Time.deltaTime);

            if (Physics.Raycast(raypoint.transform.position, -transform.forward, out hit, 65 / 100f, layerMask))
            {
                // Tooth wheel items, objects tagged Item and the model itself do not end the
                // slide.
                if (hit.collider != null && hit.collider.name != "ToothWheelItem" && hit.collider.tag != "Item" && hit.collider.gameObject != gameObject)
                {
                    StopSlide();
                    print("stopped");
                    print(hit.collider.name);
                }
            }

        }
        if (forwardFly)
        {
            // Forward flight only sets the controller's flags and watches 0.65 units ahead; this
            // handler does not move the parent.
            controller.sliding = true;
            controller.flyingForward = true;

            if (Physics.Raycast(raypoint.transform.position, transform.forward, out hit, 65 / 100f, layerMask))
            {
                if (hit.collider != null && hit.collider.name != "ToothWheelItem" && hit.collider.tag != "Item" && hit.collider.gameObject != gameObject)
                {
                    StopSlide();
                    print("stopped");
                    print(hit.collider.name);
                }
            }

        }

        // Cuts the idle sound on the second source as soon as the Animator leaves Idle.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            if (audioSource2.isPlaying)
            {
                audioSource2.Stop();
            }
        }
    }
    void PlayAttackImpactSound()
    {
        // Each ground type plays its own clip, with 2 and 4 sharing the stone one; any other value
        // plays nothing.
        if (footstep.groundType == 1)
        {
            audioSource.PlayOneShot(attackHitFloorWood, 1f);
        }
        if (footstep.groundType == 2 || footstep.groundType == 4)
        {
            audioSource.PlayOneShot(attackHitFloorStone, 1f);
        }
        if (footstep.groundType == 3)
        {
            audioSource.PlayOneShot(attackHitFloorCarpet, 1f);
        }
    }

    public void AttackHit()
    {
        anim.SetBool("Attack01", false);
        anim.SetBool("Attack02", false);
        anim.SetBool("Attack03", false);
        // Shared with JumpAttackHit, which also ends any slide before the impact sound.
        controller.Crawler_ShortThinkStart();
        controller.RandomizeAttack();
        PlayAttackImpactSound();
    }

    public void JumpAttackHit()
    {
        anim.SetBool("Attack01", false);
        anim.SetBool("Attack02", false);
        anim.SetBool("Attack03", false);
        controller.Crawler_ShortThinkStart();
        controller.RandomizeAttack();
        StopSlide();
        PlayAttackImpactSound();
    }

    public void JumpGroundHit()
    {
        // The landing clip depends on which jump state is playing; in any other state nothing
        // plays.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpHit"))
        {
            audioSource.PlayOneShot(hitlandSound, 1f);
        }
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("JumpDie"))
        {
            audioSource.PlayOneShot(hitlandDie, 1f);
        }
    }

    public void Dead()
    {
        StartCoroutine(DieMaterialChange());
        controller.flyingForward = false;
        controller.sliding = false;
        controller.running = false;
        // Zeroing rotate and walk speed keeps the controller from turning or walking after death.
        controller.rotateSpeed = 0;
        controller.enemyWalkSpeed = 0;
    }

    public void StartAttack01()
    {
        rightWeapon.SetActive(true);
    }

    public void StartAttack02()
    {
        mainWeapon.SetActive(true);
    }

    public void StartAttack03()
    {
        mainWeapon.SetActive(true);
        // Attack 03 uses the same weapon as attack 02 but adds the voice clip.
        voice.AttackSound02();

    }

    public void EndAttack()
    {
        rightWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        anim.SetBool("Attack01", false);
        anim.SetBool("Attack02", false);
        anim.SetBool("Attack03", false);
    }

    public void FlyForward()
    {
        forwardFly = true;
    }
    public void BackwardsSlide()
    {
        backwardsSlide = true;
        // Starting a slide ends a forward flight; FlyForward leaves backwardsSlide unchanged.
        forwardFly = false;
    }

    public void StopSlide()
    {
        forwardFly = false;
        controller.sliding = false;
        controller.flyingForward = false;
        backwardsSlide = false;
        // Also zeroes the controller's rigidbody velocity, so motion ends at once.
        controller.rb.velocity = transform.forward * 0;
    }

    public void IdleSound()
    {
        audioSource2.PlayOneShot(controller.idleSound, 1f);
    }

    /// <summary>
    /// Starts the swap at once, unlike the collector's fade: eight materials, the last about 4.57
    /// seconds in.
    /// </summary>
    IEnumerator DieMaterialChange()
    {
        graphics.material = material[0];
        yield return new WaitForSeconds(7 / 20f);
        graphics.material = material[1];
        yield return new WaitForSeconds(21 / 50f);
        graphics.material = material[2];
        yield return new WaitForSeconds(13 / 25f);
        graphics.material = material[3];
        yield return new WaitForSeconds(16 / 25f);
        graphics.material = material[4];
        yield return new WaitForSeconds(19 / 25f);
        graphics.material = material[5];
        yield return new WaitForSeconds(22 / 25f);
        graphics.material = material[6];
        yield return new WaitForSeconds(1 / 1f);
        graphics.material = material[7];
    }

    public void ComeBack()
    {
        StartCoroutine(ComeBaaaaack());
        print("comeback01");
    }

    IEnumerator ComeBaaaaack()
    {
        // Releases the controller's CR_Running lock half a second after ComeBack.
        yield return new WaitForSeconds(1 / 2f);
        controller.CR_Running = false;
        print("comeback02");
    }
}
