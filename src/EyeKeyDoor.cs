/*
 * Ties eye-key doors to saved progress, with whatDoor choosing the flags. libraryDoor and
 * hallwayDoor share libraryDoorUnlocked and libraryDoor1Locked, so unlocking either one opens
 * both, each under its own name. midStairsDoor uses the upper-corridor flags. Start restores saved
 * unlocks; UnlockDoor records new ones.
 */
using UnityEngine;

public class EyeKeyDoor : MonoBehaviour {

    public enum doorName { libraryDoor, midStairsDoor, hallwayDoor}
    public doorName whatDoor;
    public bool unlocked;

	// Use this for initialization
	void Start () {
        if (ProgressManager.instance.data.libraryDoorUnlocked == true && whatDoor == doorName.libraryDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToLibrary";
        }
        if (ProgressManager.instance.data.upperCorridorDoorUnlocked ==true && whatDoor == doorName.midStairsDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToUpperCorridor";
        }
        // Reads the same flag as the libraryDoor check, so a hallway door counts as unlocked after
        // a library-door unlock.
        if(ProgressManager.instance.data.libraryDoorUnlocked == true && whatDoor == doorName.hallwayDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToHallway01";
        }
	}
	

    /// <summary>
    /// Sets unlocked, saves the door's Unlocked flag, clears its Locked flag and renames the object
    /// so later scene loads see the change.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.libraryDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.libraryDoorUnlocked = true;
            ProgressManager.instance.data.libraryDoor1Locked = false;
            gameObject.name = "DoorToLibrary";
        }
        if (whatDoor == doorName.midStairsDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.upperCorridorDoorUnlocked = true;
            ProgressManager.instance.data.upperCorridorDoorLocked = false;
            gameObject.name = "DoorToUpperCorridor";
        }
        if (whatDoor == doorName.hallwayDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.libraryDoorUnlocked = true;
            ProgressManager.instance.data.libraryDoor1Locked = false;
            gameObject.name = "DoorToHallway01";
        }
    }
}
