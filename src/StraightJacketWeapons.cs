/*
 * Runs the two close-range attacks used when the active slot holds weapon code -1 (whips) or -2
 * (ramming). Each frame Update clears the gun pose flags, calls the matching attack while the game
 * is unpaused, and then recomputes canAttack. It also shows the whip mesh at low health and runs a
 * 0.8 s cooldown through timerActive and attackTimer. Whips and Ramming read the canAttack value
 * from the previous frame, because it is updated after they run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StraightJacketWeapons : MonoBehaviour
{
    private Animator anim;
    GameObject player;
    private WeaponControl weapon;
    AlisaMovement movement;
    Settings settings;
    PauzeGame pauze;
    AudioSource audioSource;
    /// <summary>
    /// Only true while aiming in a settled "Aim" state that is not a ram state, with no cooldown
    /// running.
    /// </summary>
    bool canAttack = false;

    public GameObject whipsObj;
    public Transform whip01;
    public Transform whip02;
    Animator whipsAnim;
    SkinnedMeshRenderer whipsMesh;

    public Transform leftHand;
    public Transform rightHand;
    public Transform lowCheck;
    RaycastHit hit;
    float attackTimer;
    /// <summary>
    /// Set by every attack. It blocks further attacks until attackTimer passes 0.8 s.
    /// </summary>
    bool timerActive = false;

    public RammingCollider rammingCollider;
    public BoxCollider whipsCollider;

    public AudioClip whipAttackSound;
    public AudioClip rammingHitSound;
    

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        anim = player.GetComponentInChildren<Animator>();
        weapon = player.GetComponent<WeaponControl>();
        settings = ProgressManager.instance.GetComponent<Settings>();
        pauze = settings.GetComponent<PauzeGame>();
        audioSource = GetComponent<AudioSource>();
        movement = player.GetComponent<AlisaMovement>();
        whipsAnim = whipsObj.GetComponent<Animator>();
        whipsMesh = whipsObj.GetComponentInChildren<SkinnedMeshRenderer>();
}

    // Update is called once per frame
    void Update()
    {
        // Keeps the sword, pistol and rifle poses off. Each flag is written only when at least one
        // of them was set.
        if(anim.GetBool("equipSword") || anim.GetBool("equipPPK") || anim.GetBool("equipM1")) {
            anim.SetBool("equipSword", false);
            anim.SetBool("equipPPK", false);
            anim.SetBool("equipM1", false);
        }

        if (!pauze.pauzed && !pauze.softPauzed) {
            // weaponSwitched selects slot 2 instead of slot 1. A slot holding any other value runs
            // neither attack.
            if ((weapon.weaponSwitched == false && ProgressManager.instance.data.slot01Weapon == -1) || (weapon.weaponSwitched == true && ProgressManager.instance.data.slot02Weapon == -1)) {
                Whips();
            } else if ((weapon.weaponSwitched == false && ProgressManager.instance.data.slot01Weapon == -2) || (weapon.weaponSwitched == true && ProgressManager.instance.data.slot02Weapon == -2)) {
                Ramming();
            }

        }
        if (weapon.isAiming) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") && !anim.IsInTransition(0)) {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") && !timerActive) {
                    canAttack = true;
                }
                else {
                    canAttack = false;
                }
            }
            else {
                canAttack = false;
            }
        }
        else {
            canAttack = false;
        }

        // The whip mesh is visible only at 40 health or less. Each write happens only when the
        // state changes.
        if(ProgressManager.instance.data.PlayerHealth <= 40) {
            if(whipsMesh.enabled == false) {
                whipsMesh.enabled = true;
            }
        } else {
            if(whipsMesh.enabled == true) {
                whipsMesh.enabled = false;
            }
        }

        if(timerActive) {
            attackTimer += Time.deltaTime;

            // Example: at 60 fps the cooldown clears after about 49 frames, the first frame where
            // the total exceeds 0.8.
            if (attackTimer > 0.8f) {
                attackTimer = 0;
                timerActive = false;
            }
        }
    }

    RaycastHit ceilingHit;

    void Ramming()
    {
        if(weapon.isAiming == true && canAttack == true) {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") && !anim.IsInTransition(0) && Input.GetKeyDown(settings.keys["Action"]) && timerActive == false) {
                // The strength is set before the collider is activated, so the first contact
                // already uses 10.
                rammingCollider.strength = 10;
                anim.SetTrigger("Punch");
                rammingCollider.gameObject.SetActive(true);
                timerActive = true; 
            }
        }

        // While charging, anything on the Default layer within 1.2 units ahead triggers the punch
        // automatically, counted like a manual one.
        if (Physics.Raycast(lowCheck.position, lowCheck.forward, out hit, 1.2f, LayerMask.GetMask("Default"))) {
            if(anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") && timerActive == false) {
                anim.SetTrigger("Punch");
                timerActive = true; 
                ProgressManager.instance.data.weaponOfChoice[2] += 1;
                ProgressManager.instance.data.weaponOfChoice[1] += 1;
            }
        }
        if (Input.GetKeyDown(settings.keys["Action"]) && timerActive == false) {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming")) {
                anim.SetTrigger("Punch");
                timerActive = true;
                ProgressManager.instance.data.weaponOfChoice[2] += 1;
                ProgressManager.instance.data.weaponOfChoice[1] += 1;
            }
        }

        // The collider stays on for the whole charge. It turns off only once the animator has left
        // both the Ramming and RamAttack states.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") && !anim.IsInTransition(0)) {
            rammingCollider.gameObject.SetActive(true);
        }



        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") == false) {

            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") == false) {
                if(rammingCollider.gameObject.activeSelf == true)
                    rammingCollider.gameObject.SetActive(false);
            }
        }
    }

    void Whips()
    {
        if(weapon.isAiming == true) {
            // The whips are raised only while aiming.
            whipsAnim.SetBool("Ready", true);
        } else {
            whipsAnim.SetBool("Ready", false);
        }

        if (weapon.isAiming == true && canAttack == true) {
            // Unlike Ramming, a Block state does not prevent the whip attack.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && !anim.IsInTransition(0) && Input.GetKeyDown(settings.keys["Action"]) && timerActive == false) {
                anim.SetTrigger("Punch");
                whipsAnim.SetTrigger("Attack");
                timerActive = true;
                whipsCollider.enabled = true;
                audioSource.pitch = Random.Range(0.9f, 1.1f);
                audioSource.PlayOneShot(whipAttackSound);
                ProgressManager.instance.data.weaponOfChoice[2] += 1;
                ProgressManager.instance.data.weaponOfChoice[1] += 1;
            }
        }

        whipsAnim.SetFloat("Vertical", weapon.verticalAngle);

        // The hit window runs from 2% to 30% of the whip Attack clip. This check decides the
        // collider every call, including the one that just enabled it.
        if (whipsAnim.GetCurrentAnimatorStateInfo(0).IsName("Attack") && !whipsAnim.IsInTransition(0)) {
            if(whipsAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.02f && whipsAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.3f) {
                whipsCollider.enabled = true;
            } else {
                whipsCollider.enabled = false;
            }
        } else {
            whipsCollider.enabled = false;
        }

        // Sliding, being hit, losing the ability to aim or being disabled sends "Stop" every frame
        // while the condition lasts.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit") || weapon.canAim == false || weapon.disabled == true) {
            whipsAnim.SetTrigger("Stop");
        }
    }
}
