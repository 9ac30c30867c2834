/*
 * Tilts a spine bone after a hit and eases it back. KnockBack fills modify with offsets chosen
 * from hitDirection, which is in degrees from playerDetector, or 0 while trapped. Each LateUpdate,
 * after animation has posed the bone, adds those offsets to the spine rotation's raw quaternion
 * components. Each offset then shrinks toward zero at knockSpeed per second until all three reach
 * zero. rotation only mirrors the current spine components plus the offsets.
 */
using UnityEngine;

public class KnockEffect : MonoBehaviour {
	public float[] rotation;
	public Transform spine;

	public float[] modify;

	public float hitDirection;
	public GetPlayerDirection playerDetector;

	public bool hitActive;

	public bool trapped;

	float knockSpeed = 0.5f;

	// Update is called once per frame
	void Update () {
		rotation [0] = spine.localRotation.x+modify[0];
		rotation [1] = spine.localRotation.y+modify[1];
		rotation [2] = spine.localRotation.z+modify[2];
		rotation [3] = spine.localRotation.w+modify[3];

		if (!trapped) {
			hitDirection = playerDetector.theDirection;
		} else {
			hitDirection = 0;
		}
	}

	void LateUpdate() {
		HitSequence ();
		if (trapped) {
			// A full 0.25 offset fades in 0.25/0.5 = 0.5 s normally, but in 0.25/0.01 = 25 s while
			// trapped.
			knockSpeed = 0.01f;
		} else {
			knockSpeed = 0.5f;
		}
	}

	void HitSequence () {
		if (hitActive) {
			spine.localRotation = new Quaternion (spine.localRotation.x+modify[0], spine.localRotation.y+modify[1], spine.localRotation.z+modify[2], spine.localRotation.w+modify[3]);
			// Each axis steps toward zero by knockSpeed × deltaTime and snaps to zero once
			// strictly inside ±0.01. For example, -0.25 at 0.5/s reaches the band in about 0.48 s.
			if (modify [0] < -0.01f) {
				modify [0] += knockSpeed * Time.deltaTime;
			} else if (modify [0] > 0.01f) {
				modify [0] -= knockSpeed * Time.deltaTime;
			} else if (modify [0] > -0.01f && modify [0] < 0.01f) {
				modify [0] = 0;
			}
			if (modify [1] < -0.01f) {
				modify [1] += knockSpeed * Time.deltaTime;
			} else if (modify [1] > 0.01f) {
				modify [1] -= knockSpeed * Time.deltaTime;
			} else if (modify [1] > -0.01f && modify [1] < 0.01f) {
				modify [1] = 0;
			}
			if (modify [2] < -0.01f) {
				modify [2] += knockSpeed * Time.deltaTime;
			} else if (modify [2] > 0.01f) {
				modify [2] -= knockSpeed * Time.deltaTime;
			} else if (modify [2] > -0.01f && modify [2] < 0.01f) {
				modify [2] = 0;
			}
			// w is never offset; hitActive ends once x, y and z are all zero.
			modify [3] = 0;
			if (modify [0] == 0 && modify [1] == 0 && modify [2] == 0) {
				hitActive = false;
			}
		}
	}

	void KnockBackCalculation() {
		// There are four quadrants: front (0–45, 315–361) tilts x by -0.25, 45–135 tilts z by 0.2,
		// 135–225 tilts x by 0.25 and 225–315 tilts z by -0.2. y gets a random ±0.2 in each. Inner
		// checks add the neighbouring axis near the borders; for example, 30 gives x -0.25 and z
		// 0.2, and 100 gives x 0 and z 0.2. The exact values 45, 135, 225 and 315 match no branch
		// and leave the previous offsets.
		if (hitDirection < 45 && hitDirection > -1 || hitDirection > 315 && hitDirection < 361) {
			modify [0] = -0.25f;
			modify [1] = Random.Range (-0.2f, 0.2f);
			if (hitDirection < 65 && hitDirection > 25) {
				modify [2] = 0.2f;
			} else if (hitDirection < 335 && hitDirection > 295) {
				modify [2] = -0.2f;
			} else {
				modify [2] = 0;
			}
			modify [3] = 0;
		} else if(hitDirection < 135 && hitDirection > 45) {
			if (hitDirection < 65 && hitDirection > 25) {
				modify [0] = -0.25f;
			} else if (hitDirection < 155 && hitDirection > 115) {
				modify [0] = 0.25f;
			} else {
				modify [0] = 0;
			}
			modify [1] = Random.Range (-0.2f, 0.2f);
			modify [2] = 0.2f;
			modify [3] = 0;
		} else if (hitDirection < 225 && hitDirection > 135) {
			modify [0] = 0.25f;
			modify [1] = Random.Range (-0.2f, 0.2f);
			if (hitDirection < 155 && hitDirection > 115) {
				modify [2] = 0.2f;
			} else if (hitDirection < 245 && hitDirection > 205) {
				modify [2] = -0.2f;
			} else {
				modify [2] = 0;
			}
			modify [3] = 0;
		} else if (hitDirection < 315 && hitDirection > 225) {
			if (hitDirection < 245 && hitDirection > 205) {
				modify [0] = 0.25f;
			} else if (hitDirection < 335 && hitDirection > 295) {
				modify [0] = -0.25f;
			} else {
				modify [0] = 0;
			}
			modify [1] = Random.Range (-0.2f, 0.2f);
			modify [2] = -0.2f;
			modify [3] = 0;
		}
	}

	public void KnockBack() {
		// The offsets must be set before hitActive, because LateUpdate applies them on the next
		// frame.
		KnockBackCalculation ();
		hitActive = true;
	}
}
