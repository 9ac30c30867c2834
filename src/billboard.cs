/*
 * After movement, faces the main camera, then scales each Euler angle by freeRotation, so a 0
 * component zeroes that axis.
 */
using UnityEngine;

public class billboard : MonoBehaviour {

	/// <summary>
	/// Shared by all instances; the first Start to run looks it up.
	/// </summary>
	public static Transform cam;
	public Vector3 freeRotation = Vector3.one;

	Vector3 eangles = Vector3.zero;

	void Start () {
		if (cam == null)
			cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Transform>();
	}

	void LateUpdate () {
		transform.LookAt (cam);
		transform.Rotate(0, 180, 0);

		eangles = transform.eulerAngles;
		eangles.x *= freeRotation.x;
		eangles.y *= freeRotation.y;
		eangles.z *= freeRotation.z;

		transform.eulerAngles = eangles;
	}
}
