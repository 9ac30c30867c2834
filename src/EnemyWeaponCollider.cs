/*
 * Deals enemy weapon hits to the player when this trigger touches her, unless she is dodging,
 * countering, healing or on stairs or a ladder. A hit on a blocking collider plays a block
 * reaction instead and can make the enemy recoil. Damage is cut by the player's Defence and taken
 * off the saved PlayerHealth in ProgressManager. A light hit picks a front hit, knock-down or
 * glass outcome; a heavy hit turns the player and throws her, with the direction taken from
 * playerAngle, which Update refreshes every frame. Most outcomes end by deactivating this object,
 * while nails and tridents turn off their BoxCollider and break through their own component.
 */
using UnityEngine.UI;
using UnityEngine;

public class EnemyWeaponCollider : MonoBehaviour
{

    /// <summary>
    /// Found in the parent hierarchy in Awake for melee weapons; projectiles skip that lookup, so
    /// theirs must be assigned from outside before any branch that uses it runs.
    /// </summary>
    public EnemyController enemyController;
    /// <summary>
    /// Raised once in Awake by the new-game-plus bonus, so changing it after Awake skips that
    /// scaling.
    /// </summary>
    public float attackStrength;
    public bool heavyWeapon;
    /// <summary>
    /// Set to 1 when the enemy is in front of the player and 0 when behind; both hit paths branch
    /// on exactly these two values.
    /// </summary>
    public float playerAngle;
    Transform player;
    /// <summary>
    /// Source of position and yaw for the direction test and for turning a grabbed player; while
    /// null, playerAngle keeps whatever value it already had.
    /// </summary>
    public Transform enemyTransform;
    AlisaAnimationEvents animEvents;
    AlisaAttributes attributes;
    EquipmentMenu equipMenu;
    WeaponControl weapon;
    public bool projectile;
    public bool ramming;
    Animator playerAnim;
    /// <summary>
    /// When set, Awake fetches a parent AudioSource to play it on; glass weapons play it on the
    /// player's AudioSource instead.
    /// </summary>
    public AudioClip uniqueHitSound;
    AudioSource audioSource;
    public bool isGlass;
    public bool isTrident;
    /// <summary>
    /// isGlass, isTrident and isNails choose how a hit ends: glass skips blocks and sliding
    /// knock-downs, while tridents and nails break through their own component instead of only
    /// being deactivated.
    /// </summary>
    public bool isNails;
    /// <summary>
    /// Skips Update and OnTriggerEnter; OnTriggerStay does not check it.
    /// </summary>
    public bool disabled;

    // Use this for initialization
    void Awake()
    {
        // Projectiles are not parented under an enemy, so the parent search is made only for melee
        // weapons.
        if (!projectile)
        {
            enemyController = GetComponentInParent<EnemyController>();
        }
        // Needs objects tagged Player and PlayerUI to exist at Awake; if either is missing,
        // FindWithTag gives null and the next access throws.
        player = GameObject.FindWithTag("Player").transform;
        animEvents = player.GetComponentInChildren<AlisaAnimationEvents>();
        attributes = player.GetComponent<AlisaAttributes>();
        equipMenu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        playerAnim = player.GetComponentInChildren<Animator>();
        weapon = player.GetComponent<WeaponControl>();
        if (uniqueHitSound != null)
        {
            audioSource = GetComponentInParent<AudioSource>();
        }
        // Adds an eighth of the strength per new-game-plus level, rounded down: strength 20 at
        // level 1 gives floor(2.5) = 2, so 22; at level 2 it gives 5, so 25.
        attackStrength += Mathf.Floor(attackStrength * ProgressManager.instance.data.newGamePlus / 8);
    }

    void Update()
    {
        // A disabled weapon stops refreshing playerAngle, so the last value stays in place.
        if (disabled)
        {
            return;
        }
        HitDirection();
    }

    /// <summary>
    /// Compares the player's facing with the direction from player to enemy. Under 90 degrees the
    /// enemy is in front and playerAngle becomes 1; over 90 it is behind and becomes 0; at exactly
    /// 90 neither test passes and the old value stays.
    /// </summary>
    void HitDirection()
    {
        if (enemyTransform != null)
        {
            if (Vector3.Angle(player.transform.forward, enemyTransform.position - player.transform.position) < 90)
            {
                playerAngle = 1;
            }
            if (Vector3.Angle(player.transform.forward, enemyTransform.position - player.transform.position) > 90)
            {
                playerAngle = 0;
            }
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Because && binds tighter than ||, dodging ignores every collision, including blocks,
        // while the counter and Heal states only cancel contact with the player.
        if (disabled || collision.transform.tag == "Player" && (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("TridentCounter") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Heal")) || attributes.dodging)
        {
            return;
        }
        if (collision.transform.tag == "Player")
        {
            // Hits are ignored while the player is on stairs or a ladder.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ladder"))
            {
                return;
            }
        }
        // Handles blocking colliders first; glass weapons and an object named Blocking fall
        // through to the later checks instead.
        if (collision.gameObject.tag == "Block" && isGlass == false && collision.gameObject.name != "Blocking")
        {
            if (collision.name == "BlockCollider")
            {
                // The active slot is slot01 while weaponSwitched is false and slot02 while it is
                // true; the same test repeats for ids 3, 12 and 13, and each match plays its own
                // block call and impact trigger.
                if (ProgressManager.instance.data.slot01Weapon == 3 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 3 && weapon.weaponSwitched == true)
                {
                    weapon.SaberBlock();
                    if (!heavyWeapon)
                    {
                        playerAnim.SetTrigger("BlockImpact");
                    }
                    else
                    {
                        playerAnim.SetTrigger("HeavyImpact");
                    }
                }
                if (ProgressManager.instance.data.slot01Weapon == 12 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 12 && weapon.weaponSwitched == true)
                {
                    weapon.ShieldBlock();
                    playerAnim.SetTrigger("BlockImpact");
                    // The shield path always plays BlockImpact and adds ShieldHitExtra for heavy
                    // weapons instead of a separate heavy trigger.
                    if (heavyWeapon)
                    {
                        weapon.ShieldHitExtra();
                    }
                }
                if (ProgressManager.instance.data.slot01Weapon == 13 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 13 && weapon.weaponSwitched == true)
                {
                    weapon.HammerBlock();
                    if (!heavyWeapon)
                    {
                        playerAnim.SetTrigger("BlockImpact");
                    }
                    else
                    {
                        playerAnim.SetTrigger("HeavyImpact");
                    }
                }

                // Only light melee weapons make the enemy recoil; projectiles have no
                // enemyController to reflect through this path.
                if (!heavyWeapon && !projectile)
                {
                    enemyController.gameObject.GetComponentInChildren<Animator>().SetTrigger("Reflect");
                    enemyController.BlockReflect();
                }
                // A blocked ramming attack pushes the enemy back and has it steer away.
                if (ramming)
                {
                    enemyController.Bump();
                    enemyController.Avoid();
                }
                if (isNails)
                {
                    GetComponent<BoxCollider>().enabled = false;
                    GetComponent<NailProjectile>().PlayerHitBreak();
                }
                // Deactivating here also ends OnTriggerStay for this overlap, so one block is not
                // counted again on later frames.
                this.gameObject.SetActive(false);
                return;
            }
            else if (collision.name == ("FistBlockCol"))
            {
                // A fist block always plays its sound, but only a plain light melee weapon is
                // deflected.
                collision.gameObject.GetComponent<FistCollider>().PlayBlockSound();
                if (!heavyWeapon && !ramming && !projectile && !isNails)
                {
                    playerAnim.SetTrigger("BlockImpact");
                    enemyController.gameObject.GetComponentInChildren<Animator>().SetTrigger("Reflect");
                    enemyController.BlockReflect();
					print("Deflect");
                }
            }
            // Any other Block-tagged collider, and a fist block once handled, stops the weapon
            // with no damage.
            this.gameObject.SetActive(false);
            print("Block Contact");
            return;
        }
        else if (collision.gameObject.tag == "Player" && (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ladder") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Stairs")))
        {
            return;
        }
        else if (collision.gameObject.tag == "Player")
        {
            // A player hit while jumpState is 2 has it reset to 0.
            if (attributes.jumpState == 2)
            {
                attributes.jumpState = 0;
            }
            if (uniqueHitSound != null && !isGlass)
            {
                audioSource.PlayOneShot(uniqueHitSound);
            }
            if (playerAnim != null)
            {
                if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("PushPull"))
                {
                    // A hit while pushing or pulling ends the push on the PushCage above the
                    // player.
                    player.GetComponentInParent<PushCage>().EndPushing();
                }
            }
            // Light hits are skipped entirely while the player is invulnerable, which the sliding
            // knock-down below sets.
            if (!heavyWeapon && !attributes.invulnerable)
            {
                if (isGlass == false)
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") && !animEvents.sliding)
                    {
                        // Both facing cases do the same thing here: a light hit always plays the
                        // front reaction.
                        if (playerAngle == 1)
                        {
                            // Defence is a percentage cut: strength 25 with Defence 20 removes 5,
                            // so the player loses 20 health.
                            float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                            ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                            // Moves the hit particles to this weapon's height while keeping their
                            // x and z.
                            attributes.hitParticles.transform.position = new Vector3(attributes.hitParticles.transform.position.x, transform.position.y, attributes.hitParticles.transform.position.z);
                            if (!projectile)
                            {
                                // Passes the enemy to ironArmorKnock; projectiles skip this
                                // because they have no enemyController.
                                attributes.ironArmorKnock.theEnemy = enemyController.transform;
                            }
                            attributes.GetHitFront();
                            // Nails break through NailProjectile and only lose their collider;
                            // every other light weapon is deactivated.
                            if (!isNails)
                            {
                                this.gameObject.SetActive(false);
                            }
                            else
                            {
                                GetComponent<BoxCollider>().enabled = false;
                                GetComponent<NailProjectile>().PlayerHitBreak();
                            }
                        }
                        if (playerAngle == 0)
                        {
                            float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                            ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                            attributes.hitParticles.transform.position = new Vector3(attributes.hitParticles.transform.position.x, transform.position.y, attributes.hitParticles.transform.position.z);
                            if (!projectile)
                            {
                                attributes.ironArmorKnock.theEnemy = enemyController.transform;
                            }
                            attributes.GetHitFront();
                            if (!isNails)
                            {
                                this.gameObject.SetActive(false);
                            }
                            else
                            {
                                GetComponent<BoxCollider>().enabled = false;
                                GetComponent<NailProjectile>().PlayerHitBreak();
                            }
                        }
                    }
                }
                // A light hit other than glass while sliding always knocks the player down, rather
                // than playing the front hit. The particle is placed low, at local y -0.4, to match
                // the grounded pose.
                if (isGlass == false && (animEvents.sliding || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide")))
                {
                    player.Translate(Vector3.forward * 0);
                    player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    
                    attributes.hitParticles.transform.localPosition = new Vector3(0, -0.4f, 0);
                    attributes.KnockDown();
                    float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                    ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                    equipMenu.canOpenMenu = false;
                    if (!isNails)
                    {
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        GetComponent<BoxCollider>().enabled = false;
                        GetComponent<NailProjectile>().PlayerHitBreak();
                    }
                    // Set after the knock-down so later light and heavy hits are skipped until
                    // something clears it.
                    attributes.invulnerable = true;
                }
                if (isGlass == true)
                {
                    // With dress slot 0 or 3 equipped, a glass hit does full damage and a front
                    // hit; with any other value only the sound plays and no health is lost.
                    if (ProgressManager.instance.data.slot03Dress == 0 || ProgressManager.instance.data.slot03Dress == 3)
                    {
                        float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                        ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                        player.GetComponentInChildren<AudioSource>().PlayOneShot(uniqueHitSound);
                        if (ProgressManager.instance.data.slot03Dress != 11)
                        {
                            attributes.GetHitFront();
                        }
                        else if(!projectile)
                        {
                            attributes.ironArmorKnock.theEnemy = enemyTransform;
                        }
                        // The glass weapon is deactivated after a damaging hit, so it lands at
                        // most once.
                        this.gameObject.SetActive(false);
                    }
                }
                // The non-damaging glass case: any dress other than 0 and 3 turns the hit into
                // sound only.
                if (isGlass == true && ProgressManager.instance.data.slot03Dress != 0 && ProgressManager.instance.data.slot03Dress != 3)
                {
                    player.GetComponentInChildren<AudioSource>().PlayOneShot(uniqueHitSound);
                    this.gameObject.SetActive(false);
                }
            }

            // Runs on any player contact by a ramming weapon, even when the damage branches were
            // skipped.
            if (ramming)
            {
                // Each ramming hit cuts walk speed to two thirds, and repeated hits compound: 6
                // becomes 4, then about 2.67.
                enemyController.enemyWalkSpeed = (enemyController.enemyWalkSpeed / 3) * 2;
                this.gameObject.SetActive(false);
                // Sets the controller's weaponWait flag after the ramming contact.
                enemyController.weaponWait = true;
            }

            if (heavyWeapon && !attributes.invulnerable)
            {
                // Refreshes playerAngle right at contact so the throw direction matches the
                // current positions, not the last frame's.
                HitDirection();
                if (!animEvents.sliding)
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
                    {
                        // Stops aiming and disables the player's weapon when a heavy hit lands and
                        // she is not sliding.
                        weapon.isAiming = false;
                        weapon.disabled = true;
                        if (playerAngle == 1)
                        {
                            // Faces the player toward the enemy by giving her its yaw plus 180: an
                            // enemy rotation of 30 turns her to 210. A grabbed player, or a weapon
                            // with no controller, takes the yaw from enemyTransform instead.
                            if (!player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Grabbed")&&enemyController!=null)
                            {
                                player.rotation = Quaternion.Euler(0, enemyController.enemyRotation + 180, 0);
                            }
                            else
                            {
                                player.rotation = Quaternion.Euler(0,enemyTransform.eulerAngles.y+180,0);
                            }
                            player.Translate(Vector3.forward * 0 * Time.deltaTime);
                            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                            float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                            ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                            attributes.hitParticles.transform.position = new Vector3(attributes.hitParticles.transform.position.x, transform.position.y, attributes.hitParticles.transform.position.z);
                            // While grabbed the player is turned and damaged but not thrown, and
                            // the equipment menu stays available.
                            if (!player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
                            {
                                attributes.FlyBackwardsHit();
                                equipMenu.canOpenMenu = false;
                            }
                            // Tridents break through FlyingTrident and only lose their collider;
                            // other heavy weapons are deactivated.
                            if (!isTrident)
                            {
                                this.gameObject.SetActive(false);
                            }
                            else
                            {
                                GetComponent<BoxCollider>().enabled = false;
                                GetComponent<FlyingTrident>().PlayerHitBreak();
                            }
                        }
                        if (playerAngle == 0)
                        {
                            // Hit from behind, the player takes the enemy's own yaw, so she faces
                            // the same way and is thrown forward.
                            if (!player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Grabbed")&&enemyController!=null)
                            {
                                player.rotation = Quaternion.Euler(0, enemyController.enemyRotation, 0);
                            }
                            else
                            {
                                player.rotation = Quaternion.Euler(0,enemyTransform.eulerAngles.y,0);
                            }
                            player.Translate(Vector3.forward * 0 * Time.deltaTime);
                            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                            float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                            ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                            if (!player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
                            {
                                attributes.FlyForwardHit();
                                equipMenu.canOpenMenu = false;
                            }
                            if (!isTrident)
                            {
                                this.gameObject.SetActive(false);
                            }
                            else
                            {
                                GetComponent<BoxCollider>().enabled = false;
                                GetComponent<FlyingTrident>().PlayerHitBreak();
                            }
                        }

                    }

                }
                // A heavy hit while sliding knocks the player down instead, unless she is grabbed;
                // damage, menu lock and invulnerability still apply.
                if (animEvents.sliding || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
                {
                    player.Translate(Vector3.forward * 0 * Time.deltaTime);
                    player.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    if (!player.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Grabbed"))
                    {
                        attributes.KnockDown();
                    }
                    // Places the hit particles low, at local y -0.4, as for the light sliding
                    // knock-down.
                    attributes.hitParticles.transform.localPosition = new Vector3(0, -0.4f, 0);
                    float defenseBonus = attackStrength / 100f * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
                    equipMenu.canOpenMenu = false;
                    ProgressManager.instance.data.PlayerHealth -= (attackStrength - defenseBonus);
                    if (!isTrident)
                    {
                        this.gameObject.SetActive(false);
                        attributes.invulnerable = true;
                    }
                    else
                    {
                        attributes.invulnerable = true;
                        GetComponent<BoxCollider>().enabled = false;
                        GetComponent<FlyingTrident>().PlayerHitBreak();
                    }

                }
            }
        }
        // Separate from the player path: a collider with this name takes strength as damage
        // through EliseCombat, playing a light or heavy reaction to match the weapon.
        if (collision.gameObject.name == "Elise")
        {
            if (heavyWeapon == false)
            {
                collision.GetComponent<EliseCombat>().GetHit();
                collision.GetComponent<EliseCombat>().health -= attackStrength;
                this.gameObject.SetActive(false);
            }
            else
            {
                collision.GetComponent<EliseCombat>().GetHeavyHit();
                collision.GetComponent<EliseCombat>().health -= attackStrength;
                this.gameObject.SetActive(false);
            }
            // The trident breaks only after the object has been deactivated above.
            if (isTrident)
            {
                GetComponent<BoxCollider>().enabled = false;
                GetComponent<FlyingTrident>().PlayerHitBreak();
            }
        }
    }
    /// <summary>
    /// Repeats the block handling every physics step while overlapping, so a weapon already inside
    /// the collider when a block is raised is still stopped. Unlike OnTriggerEnter, it checks
    /// neither disabled nor dodging.
    /// </summary>
    void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.tag == "Block" && isGlass == false && collision.gameObject.name != "Blocking")
        {
            if (collision.name == "BlockCollider")
            {
                if (ProgressManager.instance.data.slot01Weapon == 3 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 3 && weapon.weaponSwitched == true)
                {
                    weapon.SaberBlock();
                    if (!heavyWeapon)
                    {
                        playerAnim.SetTrigger("BlockImpact");
                    }
                    else
                    {
                        playerAnim.SetTrigger("HeavyImpact");
                    }
                }
                if (ProgressManager.instance.data.slot01Weapon == 12 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 12 && weapon.weaponSwitched == true)
                {
                    weapon.ShieldBlock();
                    playerAnim.SetTrigger("BlockImpact");
                    if (heavyWeapon)
                    {
                        weapon.ShieldHitExtra();
                    }
                }
                if (ProgressManager.instance.data.slot01Weapon == 13 && weapon.weaponSwitched == false || ProgressManager.instance.data.slot02Weapon == 13 && weapon.weaponSwitched == true)
                {
                    weapon.HammerBlock();
                    if (!heavyWeapon)
                    {
                        playerAnim.SetTrigger("BlockImpact");
                    }
                    else
                    {
                        playerAnim.SetTrigger("HeavyImpact");
                    }
                }

                // As on entry, only light melee weapons make the enemy recoil.
                if (!heavyWeapon && !projectile)
                {
                    enemyController.gameObject.GetComponentInChildren<Animator>().SetTrigger("Reflect");
                    enemyController.BlockReflect();
                }
                if (ramming)
                {
                    enemyController.Bump();
                    enemyController.Avoid();
                }
                if (isNails)
                {
                    GetComponent<BoxCollider>().enabled = false;
                    GetComponent<NailProjectile>().PlayerHitBreak();
                }
                this.gameObject.SetActive(false);
                return;
            }
            else if (collision.name == ("FistBlockCol"))
            {
                collision.gameObject.GetComponent<FistCollider>().PlayBlockSound();
                if (!heavyWeapon && !ramming && !projectile && !isNails)
                {
                    playerAnim.SetTrigger("BlockImpact");
                    enemyController.gameObject.GetComponentInChildren<Animator>().SetTrigger("Reflect");
                    enemyController.BlockReflect();
					print("Deflect");
                }
            }
            // Any block contact ends the overlap by deactivating the weapon, which also stops
            // further calls to this method.
            this.gameObject.SetActive(false);
            print("Block Contact");
        }
    }
}
