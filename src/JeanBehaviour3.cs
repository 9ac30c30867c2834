/*
 * Leads the player along waypoints target01 to target07, advancing a stage counter each time she
 * reaches one. From stage 2 on, she walks to the next waypoint only after the player has passed
 * the previous one on the x axis, and she halts whenever the player is within one unit. She
 * switches to running when the player gets more than three units ahead of her on x. In stage 9 she
 * runs straight ahead until she passes x 174.33, where the Fall trigger fires. Each physics step
 * also snaps her height onto any collider named SlopeGround beneath her.
 */
using UnityEngine;

public class JeanBehaviour3 : MonoBehaviour {
    private Animator anim;
    /// <summary>
    /// Overwritten on every unpaused step (2.2 when running, 0.9 otherwise), so a value set in the
    /// Inspector only holds until the first step.
    /// </summary>
    public float walkSpeed = 0.9f;
    private Transform player;
    private Rigidbody rb;
    private RaycastHit currentGround;
    /// <summary>
    /// Last SlopeGround hit point; its y plus 0.2925 becomes her height.
    /// </summary>
    public Vector3 pos;

    public Transform target01;
    public Transform target02;
    public Transform target03;
    public Transform target04;
    public Transform target05;
    public Transform target06;
    public Transform target07;
    public Transform target08;

    private PauzeGame pauze;
    /// <summary>
    /// Route progress: 0 is a 1.6 second start delay, 1 to 7 walk toward target01 to target07 in
    /// turn, 9 is the final run, and 10 follows the Fall trigger.
    /// </summary>
    public int stage;
    /// <summary>
    /// Selects run speed and the Run animator flag; turned on by the catch-up check and forced on
    /// in stage 9.
    /// </summary>
    public bool running;

    /// <summary>
    /// Seconds counted during stage 0 only.
    /// </summary>
    private float timer;
    private bool stayBehind;

    void Start () {
        anim = gameObject.GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        rb = gameObject.GetComponent<Rigidbody>();
        anim.SetTrigger("Skip");
    }

    void FixedUpdate () {
        if (pauze.pauzed) {
            // Here the whole animator freezes on pause, whatever state it is in.
            anim.speed = 0;
            return;
        } else
            anim.speed = 1;

        // Height is corrected on every unpaused step before any movement, even while she stands
        // still.
        SlopeGround();

        float distance = Vector3.Distance(player.position, transform.position);

        // Running starts only if she is more than 3.2 units from the player overall and the player
        // is more than 3 units ahead on x. Example: player at x 10, her at x 6.5, same z: distance
        // 3.5 and gap 3.5, so running turns on.
        if (distance > 3.2f) {
            if (player.position.x - transform.position.x > 3 && !running) {
                running = true;
            }
        }
        // Running stops once the x gap falls under 1, except in stage 9, where it stays on; the
        // space between the 3 and 1 thresholds keeps her from toggling every step.
        if (player.position.x - transform.position.x < 1 && running && stage != 9)     {
            running = false;
        }

        if (running) {
            walkSpeed = 2.2f;
            anim.SetBool("Run", true);
        } else {
            walkSpeed = 0.9f;
            anim.SetBool("Run", false);
        }

        if (stage == 0) {
            // In FixedUpdate, Time.deltaTime returns the fixed timestep, so this counts simulated
            // seconds; at 0.02 s per step, stage 1 begins after about 80 steps.
            timer += 1 * Time.deltaTime;
            if (timer > 1.6f) {
                stage = 1;
            }
        }

        // In stages 6 to 9, being ahead of the player on x sets stayBehind. Only stage 7 reads
        // it, holding her still until the player catches up.
        if ((stage == 6 || stage == 7 || stage == 8 || stage == 9) && transform.position.x > player.position.x)
            stayBehind = true;
        else
            stayBehind = false;

        // Every walking stage requires the player to be more than one unit away; within that range
        // the else branch clears Walk and she stands.
        if (distance > 1f) {
            // Stages are tested in order within one step, so reaching a waypoint advances the
            // stage and the next block can already turn her toward the following waypoint in the
            // same step.
            if (stage == 1) {
                Vector3 targetPos = target01.position - transform.position;
                targetPos.y = 0;
                // A Slerp factor of 3 times the step time turns her by a fraction of the remaining
                // angle each step, e.g. 6 percent at 0.02 s, so she eases onto the new heading.
                transform.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.LookRotation(targetPos),
                3 * Time.deltaTime);

                // Arrival means within 0.1 units horizontally; at 0.9 units per second and 0.02 s
                // a step covers 0.018, well inside that window.
                if (targetPos.magnitude > 0.1f) {
                    // Translate moves along her own forward axis, so she walks where she currently
                    // faces and curves toward the waypoint as the rotation catches up.
                    transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                    rb.velocity = Vector3.zero;
                    anim.SetBool("Walk", true);
                } else {
                    anim.SetBool("Walk", false);
                    stage = 2;
                }
            }

            if (stage == 2) {
                // From stage 2 she waits until the player is past the previous waypoint on x,
                // which presumes the route runs toward positive x; with the player exactly level
                // on x neither branch runs and Walk keeps its last value.
                if (player.transform.position.x > target01.transform.position.x) {
                    Vector3 targetPos = target02.position - transform.position;
                    targetPos.y = 0;
                    transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    Quaternion.LookRotation(targetPos),
                    3 * Time.deltaTime);

                    if (targetPos.magnitude > 0.1f) {
                        transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    } else {
                        anim.SetBool("Walk", false);
                        stage = 3;
                    }
                } else if (player.transform.position.x < target01.transform.position.x) {
                    // Player not yet past target01: she stands and waits.
                    anim.SetBool("Walk", false);
                }
            }

            if (stage == 3) {
                if (player.transform.position.x > target02.transform.position.x) {
                    Vector3 targetPos = target03.position - transform.position;
                    targetPos.y = 0;
                    transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    Quaternion.LookRotation(targetPos),
                    3 * Time.deltaTime);

                    if (targetPos.magnitude > 0.1f) {
                        transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    } else {
                        anim.SetBool("Walk", false);
                        stage = 4;
                    }
                } else if (player.transform.position.x < target02.transform.position.x) {
                    anim.SetBool("Walk", false);
                }
            }

            if (stage == 4) {
                if (player.transform.position.x > target03.transform.position.x) {
                    Vector3 targetPos = target04.position - transform.position;
                    targetPos.y = 0;
                    transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    Quaternion.LookRotation(targetPos),
                    3 * Time.deltaTime);

                    if (targetPos.magnitude > 0.1f) {
                        transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    } else {
                        anim.SetBool("Walk", false);
                        stage = 5;
                    }
                } else if (player.transform.position.x < target03.transform.position.x) {
                    anim.SetBool("Walk", false);
                }
            }
            if (stage == 5) {
                if (player.transform.position.x > target04.transform.position.x) {
                    Vector3 targetPos = target05.position - transform.position;
                    targetPos.y = 0;
                    transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    Quaternion.LookRotation(targetPos),
                    3 * Time.deltaTime);

                    if (targetPos.magnitude > 0.1f) {
                        transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    } else {
                        anim.SetBool("Walk", false);
                        stage = 6;
                    }
                } else if (player.transform.position.x < target04.transform.position.x) {
                    anim.SetBool("Walk", false);
                }
            }
            if (stage == 6) {
                if (player.transform.position.x > target05.transform.position.x) {
                    Vector3 targetPos = target06.position - transform.position;
                    targetPos.y = 0;
                    transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    Quaternion.LookRotation(targetPos),
                    3 * Time.deltaTime);

                    if (targetPos.magnitude > 0.1f) {
                        transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                        rb.velocity = Vector3.zero;
                        anim.SetBool("Walk", true);
                    } else {
                        anim.SetBool("Walk", false);
                        stage = 7;
                    }
                } else if (player.transform.position.x < target05.transform.position.x) {
                    anim.SetBool("Walk", false);
                }
            }

            // Stage 7 adds the stayBehind hold: even with the player past target06, she does not
            // move while she is ahead of the player on x, and Walk keeps its previous value.
            if (stage == 7) {
                if (player.transform.position.x > target06.transform.position.x) {
                    if (!stayBehind) {
                        Vector3 targetPos = target07.position - transform.position;
                        targetPos.y = 0;
                        transform.rotation = Quaternion.Slerp(
                        transform.rotation,
                        Quaternion.LookRotation(targetPos),
                        3 * Time.deltaTime);

                        if (targetPos.magnitude > 0.1f) {
                            transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                            rb.velocity = Vector3.zero;
                            anim.SetBool("Walk", true);
                        } else {
                            anim.SetBool("Walk", false);
                            stage = 8;
                        }
                    }
                } else if (player.transform.position.x < target06.transform.position.x) {
                    anim.SetBool("Walk", false);
                }
            }
        } else {
            anim.SetBool("Walk", false);
        }
        // Stage 9 sits outside the distance check, so she keeps moving even with the player close,
        // without turning, along her current facing. walkSpeed was chosen earlier in this step, so
        // if running was off on entry she moves at 0.9 for one step and runs from the next.
        if (stage == 9) {
            running = true;
            transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
            rb.velocity = Vector3.zero;
                // Past x 174.33 the Fall trigger fires, and stage 10 matches no movement branch
                // here.
                if (transform.position.x > 174.33f) {
                    transform.Translate(Vector3.forward * 0 * Time.deltaTime);
                    anim.SetTrigger("Fall");
                    stage = 10;
                }
        }
    }

    /// <summary>
    /// Casts straight down from one unit above her origin for up to 5 units, so it finds ground
    /// between 1 above and 4 below her feet. Only a hit on a collider named SlopeGround moves her,
    /// to 0.2925 above the hit point: a hit at y 2.0 sets her y to 2.2925. Any other collider
    /// leaves her height unchanged.
    /// </summary>
    private void SlopeGround() {
        Vector3 rayCastPoint = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
        if (Physics.Raycast(rayCastPoint , Vector3.down, out currentGround, 5)) {
            if (currentGround.collider.name == "SlopeGround") {
                pos = currentGround.point;
                transform.transform.position = new Vector3(transform.position.x, pos.y + 0.2925f, transform.position.z);
            }
        }
    }
}
