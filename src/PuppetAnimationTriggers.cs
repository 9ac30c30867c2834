/*
 * Drives a puppet's Hide animator flag from the player's facing and combat state and from the shop
 * state. Its public methods show or hide a toothwheel object, play a smack sound, and fire Bonk on
 * the other puppet together with cutscene3_3's hammer sound.
 */
using UnityEngine;

public class PuppetAnimationTriggers : MonoBehaviour {
    public GameObject toothwheel;
    private WeaponControl playerWeapon;
    private Animator playerAnim;
    private Animator anim;
    private AudioSource audioSource;
    public AudioClip smackSound;
    public Animator otherPuppet;
    private PuppetShopMenu shopMenu;
    public bool isPier;
    public Cutscene03_3 cutscene3_3;

    void Start () {
        audioSource = gameObject.GetComponent<AudioSource>();
        playerWeapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        anim = gameObject.GetComponent<Animator>();
        playerAnim = playerWeapon.GetComponentInChildren<Animator>();
        shopMenu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>().shopMenu;
    }

    void Update () {
        if (!cutscene3_3.cutsceneIsPlaying) {
            // Hides when the puppet lies within 100 degrees of the player's forward, measured from
            // the player, while the player aims or is in any listed combat animation tag. No check
            // runs while cutscene3_3 plays, so Hide keeps its last value.
            if (Vector3.Angle(playerWeapon.transform.forward, transform.position - playerWeapon.transform.position) < 100
                && (playerWeapon.isAiming || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Block") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot"))) {
                anim.SetBool("Hide", true);
            } else if (shopMenu.shopchanged && !isPier) {
                anim.SetBool("Hide", true);
            } else if (!shopMenu.shopchanged && isPier) {
                anim.SetBool("Hide", true);
            } else {
                anim.SetBool("Hide", false);
            }
        }
    }

    public void ShowToothwheel () {
        toothwheel.SetActive(true);
    }

    public void HideToothwheel () {
        toothwheel.SetActive(false);
    }

    public void SmackSound () {
        audioSource.PlayOneShot(smackSound, 1);
    }

    public void BonkHit () {
        otherPuppet.SetTrigger("Bonk");
        cutscene3_3.HammerHitSound();
    }
}
