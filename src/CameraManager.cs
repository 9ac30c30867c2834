using UnityEngine;
public class CameraManager : MonoBehaviour
{
	public Camera camera1;
	public Camera camera2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Entering only turns camera1 on; leaving the zone changes nothing.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			camera1.enabled = true;
			camera2.enabled = false;
			print ("cam 1 on");
		}
	}
	}
