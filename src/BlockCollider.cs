/*
 * Each frame sets this object's local height to midHeight plus 0.257 times the parent
 * WeaponControl's verticalAngle, keeping x and z.
 */
using UnityEngine;

public class BlockCollider : MonoBehaviour {

	WeaponControl weapon;
	public float midHeight;

	void Start () {
		weapon = GetComponentInParent<WeaponControl>();
		
	}

	void Update () {
		transform.localPosition = new Vector3(transform.localPosition.x, midHeight + (0.257f * weapon.verticalAngle), transform.localPosition.z);
	}
}
