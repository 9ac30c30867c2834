using UnityEngine;

public class TurnOffEnemy : MonoBehaviour {






	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.P)) 
		{
			// Pressing P deactivates this object, which also stops this Update.
			gameObject.SetActive (false);
		}
	}
}
