/*
 * Each frame faces the main camera, then turns 180 degrees about y so its front shows.
 */
using UnityEngine;

public class SimpleBillboard : MonoBehaviour {
	
	void Update () {
		transform.LookAt(Camera.main.transform);
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 180.0f, transform.localEulerAngles.z);
	}
}
