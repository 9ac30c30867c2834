/*
 * Turns the big doll's animation events into weapon toggles, sounds, a backward slide and short
 * hit shoves, and shares hit state with its BigDollBehaviour. The BigDollBehaviour is found with
 * GetComponentInParent, which also searches this object. A hit calls Hit(). BellyBump then sets
 * hitFront or hitBack for 0.05 s, based on where the player faces. While either flag is set,
 * LateUpdate shifts the root and asks the controller for a hit sound. It also copies stagger into
 * controller.enemyLocked every frame, which stops the doll turning and walking. AttackEnd hides
 * both weapons and clears the controller's CR_Running one second later, letting its AI pick a new
 * action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigAnimationEventHandler : MonoBehaviour {

    BigDollBehaviour controller;

    Animator anim;

    public GameObject graphics;

    public Material[] material;

    public GameObject mainWeapon;
    public GameObject rightWeapon;

    public SphereCollider head;

    /// <summary>
    /// Set and cleared by the StartSlide and StopSlide animation events; while true, FixedUpdate
    /// pushes the body backwards.
    /// </summary>
    bool sliding;
    RaycastHit hit;
    public GameObject raypoint;
    public GameObject root;
    public bool hitBack;
    public bool hitFront;

    bool timer;
    float time;

    public bool stagger;

    AudioSource audioSource;
    public AudioSource stepSource;
    public AudioClip bluntHit;
    public AudioClip attackGround;
    public AudioClip attackAir;
    public AudioClip groundFall;
    public AudioClip seeYou;
    public AudioClip footstep;
    public float soundPitch = 1.0f;

    // Use this for initialization
    void Start() {

        anim = GetComponent<Animator>();
        controller = GetComponentInParent<BigDollBehaviour>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The reset check runs after the Hit-tag check, so stagger survives the frame only while a hit
    /// flag is still set. Outside Hit states stagger keeps its last value until both flags clear.
    /// Once the doll is dead the head collider is switched off and cannot be hit again.
    /// </summary>
    void Update() {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit")) {
            stagger = true;
        }
        if (controller.enemyIsDead) {
            head.enabled = false;
                }
        if (!hitFront && !hitBack) {
            stagger = false;
        }
    }
    void FixedUpdate() {
        if (sliding == true) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this moves 3 units per
            // second along local -Z, backwards from the doll's facing.
            transform.Translate(Vector3.forward * -3.0f * Time.deltaTime);
        }
        Timer();
    }

    void LateUpdate() {
        Vector3 pos = root.transform.localPosition;
        if (hitFront == true) {
            controller.PlayHitSound();
            // A front hit puts the root at local x -0.004 and a back hit at +0.004, zeroing z and
            // keeping y. PlayHitSound skips while its source is playing, so calling it every frame
            // of the 0.05 s window gives one sound.
            root.transform.localPosition = new Vector3(-0.004f, root.transform.localPosition.y, 0);
        }
        if (hitBack == true) {
            controller.PlayHitSound();
            root.transform.localPosition = new Vector3(0.004f, root.transform.localPosition.y, 0);
        }

        if (hitBack == false && hitFront == false) {
            root.transform.localPosition = pos;
        }
        // Runs every frame, so enemyLocked tracks stagger continuously and the controller cannot
        // stay unlocked while staggered.
        if (stagger == true) {
            controller.enemyLocked = true;
        } else {
            controller.enemyLocked = false;
        }
    }

    public void Dead() {
        StartCoroutine(DieMaterialChange());
    }
    public void Attack01Start() {
        mainWeapon.SetActive(true);
    }
    public void Attack02Start() {
        rightWeapon.SetActive(true);
    }
    void Timer() {
        if (timer) {
            time += Time.fixedDeltaTime;
        }
        if (time == 1.2f) {
            timer = false;
            time = 0;
            print("Timer is done");
        }
    }

    public void AttackEnd() {
        rightWeapon.SetActive(false);
        mainWeapon.SetActive(false);
        StartCoroutine(AttackEnding());
    }
    public void StartSlide() {
        sliding = true;
    }
    public void StopSlide(){
        sliding = false;
        root.GetComponent<BoxCollider>().enabled = true;
    }

    public void Hit() {
        StartCoroutine(BellyBump());
    }

    public void UpperCut() {
        audioSource.PlayOneShot(attackAir, 1.0f);
    }
    public void GroundPound() {
        audioSource.PlayOneShot(attackGround, 1.0f);
    }
    public void FallDown() {
        audioSource.PlayOneShot(groundFall, 1.0f);
    }
    public void SeeYou() {
        audioSource.PlayOneShot(seeYou, 1.0f);
    }
   

    public void FootStepSound() {
        soundPitch = Random.Range(1.0f, 1.1f);
        stepSource.pitch = soundPitch;
        stepSource.PlayOneShot(footstep, 1.0f);
    }

    /// <summary>
    /// Steps the skinned mesh through material[0] to material[7] with waits growing from 0.35 s to
    /// 1.0 s, about 4.57 s in total, so the array needs at least eight entries.
    /// </summary>
    IEnumerator DieMaterialChange() {
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[0];
        yield return new WaitForSeconds(0.35f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[1];
        yield return new WaitForSeconds(0.42f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[2];
        yield return new WaitForSeconds(0.52f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[3];
        yield return new WaitForSeconds(0.64f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[4];
        yield return new WaitForSeconds(0.76f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[5];
        yield return new WaitForSeconds(0.88f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[6];
        yield return new WaitForSeconds(1.0f);
        graphics.GetComponent<SkinnedMeshRenderer>().material = material[7];
    }
    /// <summary>
    /// playerLookDirectionReturnValue is a local Y euler angle in 0..360. A value in [0, 90) or
    /// (270, 360] is front, so 45 sets hitFront; a value in (90, 270) is back, so 180 sets hitBack.
    /// Exactly 90 or 270 sets neither. Both flags drop after 0.05 s, which ends the shove and lets
    /// Update clear stagger.
    /// </summary>
    IEnumerator BellyBump() {
        if ((controller.playerLookDirectionReturnValue < 90 && controller.playerLookDirectionReturnValue >= 0) ||
            (controller.playerLookDirectionReturnValue > (270) 
            && controller.playerLookDirectionReturnValue <=  360)){
        hitFront = true;
        }
        if (controller.playerLookDirectionReturnValue > 90 &&
            controller.playerLookDirectionReturnValue < (270) ) {
            hitBack = true;
        }
       
        yield return new WaitForSeconds(0.05f);
        hitBack = false;
        hitFront = false;
    }

    
    /// <summary>
    /// Gives the attack animation a one-second tail before the controller may start walking or
    /// attacking again.
    /// </summary>
    IEnumerator AttackEnding() {
        yield return new WaitForSeconds(1.0f);
        controller.CR_Running = false;
    }


}
