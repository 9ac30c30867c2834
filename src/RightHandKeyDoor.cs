/*
 * Marks a door as unlocked, from saved progress at start or when UnlockDoor is called, and renames
 * its GameObject to a scene-specific name. The archive door uses archiveDoorUnlocked, while the
 * elevator door uses lowerElevatorDoorUnlocked and takes a name that depends on whether the scene
 * is LowerCorridor or ElevatorRoom01.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RightHandKeyDoor : MonoBehaviour
{
    public enum doorName
    {
        archiveDoor,
        elevatorDoor
    }

    public doorName whatDoor;
    public bool unlocked;

    Scene currentScene;

    // Start is called before the first frame update
    void Start()
    {
        // Cached here because UnlockDoor reads it when choosing the elevator door's name.
        currentScene = SceneManager.GetActiveScene();

        if (ProgressManager.instance.data.archiveDoorUnlocked && whatDoor == doorName.archiveDoor)
        {
            unlocked = true;
            this.gameObject.name = "DoorToArchive";
        }

        if (ProgressManager.instance.data.lowerElevatorDoorUnlocked && whatDoor == doorName.elevatorDoor)
        {
            unlocked = true;
            if (currentScene.name == "LowerCorridor")
            {
                this.gameObject.name = "ElevatorRoom01Door";
            }
            else if (currentScene.name == "ElevatorRoom01")
            {
                this.gameObject.name = "DoorToDeepCorridor";
            }
        }
    }

    /// <summary>
    /// Sets the unlocked flag and clears the matching locked flag together, so both ProgressData
    /// fields agree. In any scene other than the two named, the elevator door keeps its current
    /// name.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.archiveDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.archiveDoorUnlocked = true;
            ProgressManager.instance.data.archiveDoorLocked = false;
            this.gameObject.name = "DoorToArchive";
        }

        if (whatDoor == doorName.elevatorDoor)
        {
            unlocked = true;
            ProgressManager.instance.data.lowerElevatorDoorUnlocked = true;
            ProgressManager.instance.data.lowerElevatorLocked = false;
            if (currentScene.name == "LowerCorridor")
            {
                this.gameObject.name = "ElevatorRoom01Door";
            }
            else if (currentScene.name == "ElevatorRoom01")
            {
                this.gameObject.name = "DoorToDeepCorridor";
            }
        }
    }
}
