/*
 * Tracks whether the garden door is unlocked: Start restores this from save data, UnlockDoor sets
 * it along with the save flags, and both rename the object.
 */
using UnityEngine;

public class TreeKeyDoor : MonoBehaviour
{
    public bool unlocked;

    void Start()
    {
        if (ProgressManager.instance.data.gardenDoorUnlocked)
        {
            unlocked = true;
            this.gameObject.name = "DoorToGardenEnterance";
        }
    }

    public void UnlockDoor()
    {
        unlocked = true;
        ProgressManager.instance.data.gardenDoorUnlocked = true;
        ProgressManager.instance.data.shedDoorLocked = false;
        this.gameObject.name = "DoorToGardenEnterance";
    }
}
