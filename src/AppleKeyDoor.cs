/*
 * Ties one of three garden gates to saved progress, with whatDoor choosing which flags the
 * component reads and writes. Start restores an already-opened gate from its saved Unlocked flag,
 * and UnlockDoor records a new unlock in the same data. In both paths the object is marked
 * unlocked and given a fixed "DoorTo..." name.
 */
using UnityEngine;

public class AppleKeyDoor : MonoBehaviour {

    /// <summary>
    /// Each value maps to its own Unlocked flag and its own new object name in both Start and
    /// UnlockDoor.
    /// </summary>
    public enum doorName { GardenPart2Gate, GardenPart5Gate, GardenBossGate }
    public doorName whatDoor;
    public bool unlocked;

	// Use this for initialization
	void Start () {

        if(ProgressManager.instance.data.gardenPart2GateUnlocked == true && whatDoor == doorName.GardenPart2Gate)
        {
            unlocked = true;
            gameObject.name = "DoorToGardenPart02";
        }
		// The checks are independent ifs, but each also tests whatDoor, so at most one can match
		// for a given gate.
		if (ProgressManager.instance.data.gardenPart5GateUnlocked == true && whatDoor == doorName.GardenPart5Gate)
        {
            unlocked = true;
            gameObject.name = "DoorToGardenPart05";
        }
       
        if (ProgressManager.instance.data.gardenBossGateUnlocked == true && whatDoor == doorName.GardenBossGate)
        {
            unlocked = true;
            gameObject.name = "DoorToGardenBoss";
        }
	}
	

    /// <summary>
    /// For the selected gate, sets unlocked, sets its Unlocked flag true, clears a Locked flag in
    /// the saved data and renames the object. Writing the Unlocked flag is what lets Start restore
    /// the same state the next time the scene loads.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.GardenPart2Gate)
        {
            unlocked = true;
            ProgressManager.instance.data.gardenPart2GateUnlocked = true;
            ProgressManager.instance.data.gardenGatePart02Locked = false;
            gameObject.name = "DoorToGardenPart02";
        }
        if (whatDoor == doorName.GardenPart5Gate)
        {
            unlocked = true;
            ProgressManager.instance.data.gardenPart5GateUnlocked = true;
            ProgressManager.instance.data.gardenGatePart01Locked = false;
            gameObject.name = "DoorToGardenPart05";
        }
        if (whatDoor == doorName.GardenBossGate)
        {
            unlocked = true;
            ProgressManager.instance.data.gardenBossGateUnlocked = true;
            ProgressManager.instance.data.gardenBossGateLocked = false;
            gameObject.name = "DoorToGardenBoss";
        }
    }
}
