/*
 * Sets playerAngle to 1 when this object is within angle degrees of where the player faces, and to
 * 0 when outside; exactly angle keeps the old value.
 */
using UnityEngine;

public class AngleTest : MonoBehaviour {

	
	GameObject player;
	public float playerAngle; 
	public float angle;

	void Start ()
	{
		player = GameObject.FindWithTag ("Player");
	}
	
	void Update () {

		if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) < angle)
			playerAngle = 1;

		if (Vector3.Angle(player.transform.forward, transform.position- player.transform.position) > angle)
			playerAngle = 0;
	}
}
