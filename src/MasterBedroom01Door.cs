using UnityEngine;

public class MasterBedroom01Door : MonoBehaviour {

	public bool unlocked;

	// Update is called once per frame
	void Update () {
		// Checked every frame, so an unlock saved at any point is picked up; unlocked is never set
		// back to false.
		if (ProgressManager.instance.data.masterBedroomDoorUnlock == true) {
			unlocked = true;
		}
	}
}
