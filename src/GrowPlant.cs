/*
 * Grows this object from zero scale once the referenced animator is 30% through its "Die" state.
 * It then enlarges evenly by 0.05 units per second until the height scale reaches maxScale.
 */
using UnityEngine;

public class GrowPlant : MonoBehaviour {

    public Animator anim;
    bool started;

    public float maxScale;

	// Use this for initialization
	void Start () {

        transform.localScale = new Vector3(0, 0, 0);

	}
	
	// Update is called once per frame
	void Update () {

	if (anim.GetCurrentAnimatorStateInfo(0).IsName("Die")) {

            // Latches true; a later state change never resets it.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f && !started) { started = true; }

        }

        if (started) {

            if (transform.localScale.y < maxScale) {

                transform.localScale = new Vector3(transform.localScale.x + 0.05f * Time.deltaTime, transform.localScale.y + 0.05f * Time.deltaTime, transform.localScale.z + 0.05f * Time.deltaTime);

                }

            }
    }
}
