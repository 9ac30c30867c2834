/*
 * Flies a projectile in a straight line toward where the player stood at spawn, and breaks it on
 * impact. Start fixes the heading once, and Update moves the projectile while it is flying and
 * unpaused. A scenery trigger or PlayerHitBreak stops it, emits particles, hides the mesh and
 * deactivates the object about three seconds later.
 */
using UnityEngine;
using System.Collections;

public class NailProjectile : MonoBehaviour {

    RaycastHit hit;
    Rigidbody rb;
    bool flying;

    MeshRenderer render;

    Vector3 direction;

    EnemyWeaponCollider enemyWeapon;

    public ParticleSystem particles;

    PauzeGame pauze;

    Transform player;

    void Start() {

        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        rb = GetComponent<Rigidbody>();
        enemyWeapon = GetComponent<EnemyWeaponCollider>();
        player = GameObject.FindWithTag("Player").transform;
        render = GetComponentInChildren<MeshRenderer>();

        // Aims half a unit above the player's pivot; it is computed only once, so the nail does
        // not follow a moving player.
        direction = new Vector3(player.position.x, player.position.y + 0.5f, player.position.z) - transform.position;
        transform.rotation = Quaternion.LookRotation(direction);

        flying = true;

    }

    void Update() {

        if (flying) {

            if (!pauze.pauzed) {

                transform.Translate(Vector3.forward * 8 * Time.deltaTime);
                // Movement comes from Translate at 8 units per second; zeroing the Rigidbody
                // velocity keeps physics from adding motion of its own.
                rb.velocity = Vector3.zero;

            } else {

              transform.Translate(Vector3.forward * 0);
              rb.velocity = Vector3.zero;

            }
        }
    }

    void OnTriggerEnter(Collider collision) {

        // Player, Enemy and the dialogue collider pass through; any other trigger counts as an
        // impact.
        if (collision.gameObject.tag != "Player" && collision.gameObject.tag != "Enemy" && collision.gameObject.name != "DialogueCollider") {

            flying = false;

            print(collision.gameObject.name);

            GetComponent<BoxCollider>().enabled = false;
            enemyWeapon.disabled = true;

            StartCoroutine(Break());

            particles.Emit(7);

            transform.Translate(Vector3.forward * 0);
            rb.velocity = Vector3.zero;

        }

    }

    /// <summary>
    /// Hides the mesh 0.1 s after impact and deactivates the object 3 s later, 3.1 s in all.
    /// </summary>
    IEnumerator Break() {

        yield return new WaitForSeconds(0.1f);

        render.enabled = false;

        print("activated particles at " + this.gameObject.name);

        yield return new WaitForSeconds(3.0f);

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Player-tagged colliders are excluded from the trigger, so this public method is the breaking
    /// path that does not need one; it hides the mesh at once.
    /// </summary>
    public void PlayerHitBreak() {

        enemyWeapon.disabled = true;
        flying = false;

        render.enabled = false;

        particles.Emit(7);
        print("activated particles at " + this.gameObject.name);

        StartCoroutine(TurnOff());

    }

    IEnumerator TurnOff() {

        yield return new WaitForSeconds(3.0f);

        this.gameObject.SetActive(false);

    }
}
