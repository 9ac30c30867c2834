/*
 * Ties one of three cage-key doors to saved progress, with whatDoor choosing which flags the
 * component uses. Start restores an already-opened door from its saved Unlocked flag, marking it
 * unlocked and renaming it. UnlockDoor does the same marking and renaming for a new unlock and
 * writes the matching saved flags.
 */
using UnityEngine;

public class CageKeyDoor : MonoBehaviour {

 /// <summary>
 /// Each value maps to its own Unlocked flag, Locked flag and "DoorTo..." name.
 /// </summary>
 public enum doorName{spaceRoomDoor, clockRoomDoor, boxesRoomDoor}
    public doorName whatDoor;
    public bool unlocked;

	// Use this for initialization
	void Start () {
        
		// Each check also tests whatDoor, so only the selected door's saved flag can rename it.
		if(ProgressManager.instance.data.spaceRoomDoorUnlocked == true && whatDoor == doorName.spaceRoomDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToSpaceRoom";
        }
        if (ProgressManager.instance.data.clockRoomDoorUnlocked == true && whatDoor == doorName.clockRoomDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToClockRoom";
        }
        if (ProgressManager.instance.data.boxesRoomDoorUnlocked == true && whatDoor == doorName.boxesRoomDoor)
        {
            unlocked = true;
            gameObject.name = "DoorToBoxesRoom";
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Sets unlocked and the door's Unlocked flag, clears its Locked flag and renames the object.
    /// The saved flag lets Start restore this state on later scene loads.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.spaceRoomDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.spaceRoomDoorUnlocked = true;
            ProgressManager.instance.data.spaceRoomDoorLocked = false;
            gameObject.name = "DoorToSpaceRoom";
        }
        if (whatDoor == doorName.clockRoomDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.clockRoomDoorUnlocked = true;
            ProgressManager.instance.data.clockRoomLocked = false;
            gameObject.name = "DoorToClockRoom";
        }
        if (whatDoor == doorName.boxesRoomDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.boxesRoomDoorUnlocked = true;
            ProgressManager.instance.data.boxesRoomDoorLocked = false;
            gameObject.name = "DoorToBoxesRoom";
        }
    }
}
