using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boss trident whose pickup value holds its state: 0 flying at the target, 1 stuck in the floor, 2
/// held by the player, 3 thrown back at the boss.
/// </summary>
public class FlyingTrident : MonoBehaviour
{
    RaycastHit hit;
    private Rigidbody rb;
    private bool flying;
    public GameObject graphics;
    private MeshRenderer render;
    private Color32 color;
    private Vector3 direction;
    private EnemyWeaponCollider enemyWeapon;
    public ParticleSystem particles01;
    public ParticleSystem particles02;
    public ParticleSystem particles03;
    public ParticleSystem particles04;
    public ParticleSystem particles05;
    public ParticleSystem particles06;
    public ParticleSystem hookParticles;
    private bool alreadyBroke;
    private PauzeGame pauze;
    private Transform player;
    private bool fallDown; // fall down over time
    /// <summary>
    /// Tint brightness on a 0 to 255 scale; the fade starts at 133.
    /// </summary>
    private float colorValue = 133f;
    private float expireTimer; // to self-destruct after a while
    private bool expired; // to self-destruct after a while
    public int pickup; // the trident has certain states: used as a projectile, can be hooked into the ground, can be picked up or brought back towards the octopus to be used as a projectile again.
    private int weapon; // figure out which weapon has been holstered
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;
    public Vector3 pickupSpot; // the spot where the hook imbued octoqueen's trident will be thrown towards when the player picks it up.
    public Transform directionPointer;
    private Transform boss;
    private Octoqueen queen; // needed for the X , Z coordinates of her target to aim the trident downwards.
    private Transform target; // needed for the X , Z coordinates of her target to aim the trident downwards.
    private AudioSource audioSource;
    public AudioClip hookSound;
    public AudioClip pickUpSound;
    public AudioClip breakSound;
    public AudioClip hitPlayerSound;

    void Start()
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        rb = GetComponent<Rigidbody>();

        enemyWeapon = GetComponent<EnemyWeaponCollider>();

        player = GameObject.FindWithTag("Player").transform;

        render = graphics.GetComponent<MeshRenderer>();

        boss = GameObject.FindWithTag("Enemy").transform;

        queen = boss.GetComponent<Octoqueen>();

        target = queen.attackTarget;

        audioSource = GetComponent<AudioSource>();

        // Aims at the target's X and Z at a height 0.4 above it, so the throw descends toward the
        // floor.
        direction = new Vector3(queen.attackTarget.position.x, target.position.y + 0.4f, queen.attackTarget.position.z) - this.transform.position; // direction between enemy target (voodoo doll position) and the trident's position combined with voodoo potholder's height.

        this.transform.rotation = Quaternion.LookRotation(direction);

        flying = true;

        weaponControl = player.GetComponent<WeaponControl>();
    }

    // this script has myriad different reactions depending on which state it currently has
    // state 0 is the default state. flying through the air towards the player.
    // state 1 is when it has hit the ground
    // state 2 is the state when alisa has picked it up and is holding it.
    // state 3 is when alisa throws it back to the octoqueen
    void Update()
    {
        if (flying == true)
        {
            if (pauze.pauzed == false)
            {
                this.transform.Translate(Vector3.forward * 10.0f * Time.deltaTime);

                rb.velocity = Vector3.zero;
            }
            else
            {
                this.transform.Translate(Vector3.forward * 0.0f);

                rb.velocity = Vector3.zero;
            }

            // Once the target is behind the trident, within 80 degrees of its back, it pitches
            // down 10 degrees, only once, so it drops into the floor instead of flying on.
            if (Vector3.Angle(-this.transform.forward, target.position - this.transform.position) < 80 && fallDown == false)
            {
                this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x + 10, this.transform.eulerAngles.y, this.transform.eulerAngles.z);

                fallDown = true;
            }

            // raycast forward with a lenght smaller than the enemy's weapon's collider.
            // if it detects a wall, enter the falling state

            if (Physics.Raycast(this.transform.transform.position, this.transform.transform.forward, out hit, 0.5f))
            {
                if (hit.collider.name == "Stopper")
                {
                    enemyWeapon.disabled = true;

                    StartCoroutine(Break());

                    this.transform.Translate(Vector3.forward * 0.0f);

                    rb.velocity = Vector3.zero;
                }
                else if (hit.collider.name == "ReverbTileFloor")
                {
                    enemyWeapon.disabled = true;

                    flying = false;

                    GroundHook();

                    this.transform.Translate(Vector3.forward * 0.0f);

                    rb.velocity = Vector3.zero;
                }
            }
        }

        // A stuck trident lies for 10 seconds, then fades at 40 per second, about 3.3 seconds from
        // 133 to 0, then breaks and leaves state 1.
        if (flying == false && expired == false && pickup == 1) // phase out if an enemy hasn't picked it up ~ disabled when the player picks it up - path is being ignored through the if statement
        {
            expireTimer += 1.0f * Time.deltaTime;

            if (expireTimer > 10.0f)
            {
                if (colorValue > 0.0f)
                {
                    colorValue -= 40.0f * Time.deltaTime;
                }
                else
                {
                    colorValue = 0.0f;
                }

                color = new Color(colorValue / 255, colorValue / 255, colorValue / 255);

                render.material.SetColor("_Tint", color);
            }

            if (colorValue == 0.0f)
            {
                expired = true;       // after expiring, the trident stops trying to hit the player unless it's brought back for throw back.

                PlayerHitBreak();

                pickup = 0;
            }
        }

        if (pickup == 1)
        {
            directionPointer.LookAt(boss);

            directionPointer.eulerAngles = new Vector3(0, directionPointer.eulerAngles.y, 0);

            Ray ray = new Ray(directionPointer.position, directionPointer.forward);

            // Pickup spot is 0.7 units from the trident toward the boss, at the player's height.
            pickupSpot = ray.GetPoint(0.7f); // pickupspot 70cm in front of the trident's position towards the boss

            pickupSpot.y = player.position.y;
        }

        if (pickup == 3) // after the player picks it up, the trident targets the enemy that initially released it
        {
            if (pauze.pauzed == false)
            {
                this.transform.Translate(Vector3.forward * 10.0f * Time.deltaTime);

                rb.velocity = Vector3.zero;
            }
            else
            {
                this.transform.Translate(Vector3.forward * 0.0f);

                rb.velocity = Vector3.zero;
            }

            if (Vector3.Angle(-this.transform.forward, boss.position - this.transform.position) < 80 && fallDown == false)
            {
                this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x + 10, this.transform.eulerAngles.y, this.transform.eulerAngles.z);

                fallDown = true;
            }

            // raycast forward with a lenght smaller than the enemy's weapon's collider.
            // if it detects a wall, enter the falling state

            if (Physics.Raycast(this.transform.transform.position, this.transform.transform.forward, out hit, 0.5f))
            {
                if (hit.collider.name == "Stopper")
                {
                    enemyWeapon.disabled = true;

                    StartCoroutine(Break());

                    this.transform.Translate(Vector3.forward * 0.0f);

                    rb.velocity = Vector3.zero;
                }
                else if (hit.collider.name == "ReverbTileFloor")
                {
                    enemyWeapon.disabled = true;

                    flying = false;

                    GroundHook();

                    this.transform.Translate(Vector3.forward * 0.0f);

                    rb.velocity = Vector3.zero;
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Enemy contact only counts once the trident is not in forward flight, so it never harms
        // the boss on its own first throw.
        if (other.tag == "Enemy" && flying == false && expired == false) // make sure not all enemies instant kill each other on pickup or throw
        {
            if (pickup == 1)
            {
                expired = true;

                PlayerHitBreak();
            }
            else if (pickup == 3)
            {
                // A thrown-back trident takes 30 health from the boss and breaks.
                boss.GetComponent<EnemyController>().enemyHealth -= 30.0f;

                PlayerHitBreak();

                expired = true;

                boss.GetComponent<Octoqueen>().HitByTrident();
            }
        }
    }
    IEnumerator Break()
    {
        // After PlayerHitBreak the effects have already played, so only the 3 second wait before
        // disabling remains.
        if (alreadyBroke == false)
        {
            yield return new WaitForSeconds(0.3f);

            flying = false;

            graphics.SetActive(false);

            particles01.Emit(5);

            particles02.Emit(5);

            particles03.Emit(5);

            particles04.Emit(5);

            particles05.Emit(5);

            particles06.Emit(5);

            audioSource.PlayOneShot(breakSound, 1.5f);
        }

        yield return new WaitForSeconds(3.0f);

        this.gameObject.SetActive(false);
    }
    public void PlayerHitBreak()
    {
        audioSource.PlayOneShot(hitPlayerSound, 1.5f);

        enemyWeapon.disabled = true;

        flying = false;

        graphics.SetActive(false);

        particles01.Emit(5);

        particles02.Emit(5);

        particles03.Emit(5);

        particles04.Emit(5);

        particles05.Emit(5);

        particles06.Emit(5);

        alreadyBroke = true;

        if (this.gameObject.activeSelf == true)
        {
            StartCoroutine(Break());
        }
    }
    void GroundHook()
    {
        if (pickup != 3) // don't play the effect when picking it up - that effect is in another function
        {
            hookParticles.Emit(20);
        }

        // Stuck pose: pointing straight down with up to 2 degrees of wobble and a random spin.
        this.transform.eulerAngles = new Vector3(90 + Random.Range(-2, 2), 0, Random.Range(0, 360));

        // Fixed floor height that places the tip in the floor.
        this.transform.position = new Vector3(this.transform.position.x, -11.2f, this.transform.position.z);

        pickup = 1;

        // Shrinks the trigger to a small box around the stuck trident so pickup needs the player
        // close.
        this.GetComponent<BoxCollider>().size = new Vector3(0.005f, 0.00166f, 0.005f);

        audioSource.PlayOneShot(hookSound, 1.5f);
    }
    public void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1"); // figure out which weapon is drawn and put it away

        weaponControl.leftWeaponHolstered = true;

        weaponControl.enabled = false;

        // Slot 1 is used when found by tag; otherwise slot 2 is looked up.
        if (weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01.SetActive(false);

            weapon = 1;
        }
    }
    public void WeaponUnholster()
    {
        // Restores only the slot hidden by WeaponHolster, then clears the record so a second call
        // does nothing.
        if (weapon == 1)
        {
            weapon01.SetActive(true);
        }

        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }

        weapon01 = null;

        weapon02 = null;

        weapon = 0;

        weaponControl.leftWeaponHolstered = false;

        weaponControl.enabled = true;
    }
    public void StartThrowBack()
    {
        StartCoroutine(ThrowBack());

        // Pinned to the player's right hand bone at a fixed local offset while the throw animation
        // plays.
        this.transform.SetParent(GameObject.Find("/AlisaController/Alisa/Armature/Spine02_Bone/Spine01_Bone/RightShoulder_Bone/RightUpperArm_Bone/RightLowerArm_Bone/RightHand_Bone").transform);

        this.transform.localPosition = new Vector3(-0.001867637f, 0.003395157f, 0.008188721f);

        audioSource.PlayOneShot(pickUpSound, 1.5f);

        pickup = 2;
    }
    IEnumerator ThrowBack()
    {
        // After 1.02 seconds the trident leaves the hand and flies in state 3 at the boss, aimed
        // one unit above its origin.
        yield return new WaitForSeconds(1.02f);

        this.transform.SetParent(null);

        // Unparenting under a scene-persistent player could leave it in that scene; moving it
        // keeps it with the room.
        SceneManager.MoveGameObjectToScene(this.gameObject, SceneManager.GetActiveScene()); // preventing the child position nightmare.

        pickup = 3;

        direction = new Vector3(boss.position.x, boss.position.y + 1, boss.position.z) - this.transform.position;

        this.transform.rotation = Quaternion.LookRotation(direction);
    }
}
