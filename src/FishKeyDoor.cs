/*
 * Ties the sanctum gate or the maze door, chosen by whatDoor, to saved progress. Start restores a
 * saved unlock by setting unlocked and renaming the object. UnlockDoor does the same for a new
 * unlock and writes the door's Unlocked and Locked flags.
 */
using UnityEngine;

public class FishKeyDoor : MonoBehaviour {

    public enum doorName {SanctumGate, MazeDoor}
    public doorName whatDoor;
    public bool unlocked;

	// Use this for initialization
	void Start () {
		if(ProgressManager.instance.data.sanctumDoorUnlocked ==true && whatDoor == doorName.SanctumGate)
        {
            unlocked = true;
            gameObject.name = "GateToSanctum";
        }
        if (ProgressManager.instance.data.mazeDoorUnlocked ==true && whatDoor == doorName.MazeDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToDeepMaze";
        }
    }

    /// <summary>
    /// Only the branch that matches whatDoor runs.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.SanctumGate)
        {
            unlocked = true;
            ProgressManager.instance.data.sanctumDoorUnlocked = true;
            ProgressManager.instance.data.sanctumDoorLocked = false;
            gameObject.name = "GateToSanctum";
        }
        if (whatDoor == doorName.MazeDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.mazeDoorUnlocked = true;
            ProgressManager.instance.data.mazeDoorLocked = false;
            gameObject.name = "DoorToDeepMaze";
        }
    }
}
