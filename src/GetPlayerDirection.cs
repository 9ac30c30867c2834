using UnityEngine;

public class GetPlayerDirection : MonoBehaviour {

    Transform player;
    public float theDirection;

	// Use this for initialization
	void Start () {

        player = GameObject.FindWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {

        transform.LookAt(player);
        // Keep only yaw so the angle is a flat heading around the player.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        Debug.DrawRay(transform.position, transform.forward * 20, Color.blue);

        // Read by Fly as hitDirection each physics step; local, so it is relative to the parent.
        theDirection = transform.localEulerAngles.y;
    }
}
