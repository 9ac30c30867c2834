/*
 * Walks the character toward target01 once houseManager reports the dialogue ended, then turns her
 * in place to a fixed yaw of 305.825 degrees. A private stage field orders this: 0 walks, 1 turns,
 * 2 leaves her standing. She waits whenever the player is within one unit, and game pause freezes
 * the animator only in its Walk state.
 */
using UnityEngine;

public class JeanBehaviour2 : MonoBehaviour {
    public InHouseManager houseManager;
    private Animator anim;
    private Transform player;
    private Rigidbody rb;
    public Transform target01;
    private PauzeGame pauze;
    private int stage;

    void Start () {
        anim = gameObject.GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        rb = gameObject.GetComponent<Rigidbody>();
    }

    void FixedUpdate () {
        if (pauze.pauzed) {
            // Only a Walk state is frozen on pause; any other state keeps its current animator
            // speed.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
                anim.speed = 0;
            return;
        } else
            anim.speed = 1;

        float distance = Vector3.Distance(player.position, transform.position);
        if (distance > 1f && houseManager.dialogueEnded && stage == 0) {
            Vector3 targetPos = target01.position - transform.position;
            // Zeroing y keeps the turn and the walk on the horizontal plane, so a target placed
            // higher or lower does not tilt her.
            targetPos.y = 0;
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.LookRotation(targetPos),
                3 * Time.deltaTime
            );
            if (targetPos.magnitude > 0.1f) {
                transform.Translate(Vector3.forward * 0.9f * Time.deltaTime);
                // Movement comes from Translate, so the rigidbody velocity is cleared each step to
                // keep physics from adding drift.
                rb.velocity = Vector3.zero;
                anim.SetBool("Walk", true);
            } else {
                anim.SetBool("Walk", false);
                stage = 1;
            }
        } else {
            anim.SetBool("Walk", false);
        }

        if (stage == 1) {
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                Quaternion.Euler(0, 305.825f, 0),
                3 * Time.deltaTime
            );
            // Once the yaw is no more than 0.01 below 305.825 it is snapped exactly, and stage 2
            // matches neither movement branch.
            if (transform.eulerAngles.y - 305.825f > -0.01f) {
                transform.eulerAngles = new Vector3(0, 305.825f, 0);
                stage = 2;
            }
        }
    }
}
