/*
 * When the player enters this trigger, deactivates every active MainCamera-tagged object and then
 * activates myCamera.
 */
using UnityEngine;

public class CameraAngleChange : MonoBehaviour {
	public GameObject myCamera;


	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Player") {

			GameObject[] gos;
			gos = GameObject.FindGameObjectsWithTag("MainCamera");
			for (int i = 0; i < gos.Length; i++) {
				gos[i].SetActive(false);
			}
			myCamera.SetActive (true);
		}
	}
}
