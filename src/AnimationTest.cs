using UnityEngine;

public class AnimationTest : MonoBehaviour {
	Animator anim;

	// Use this for initialization
	void Start () {
		// Needs an Animator on the same object.
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		// Each Fire1 press flips the Walking bool.
		if (Input.GetButtonDown ("Fire1")) {
			if (!anim.GetBool ("Walking")) {
				anim.SetBool ("Walking", true);
			} else {
				anim.SetBool ("Walking", false);
			}
		}
	}
}
