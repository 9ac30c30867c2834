/*
 * Handles doors that link two scenes, with the same component placed on each side. Start and
 * UnlockDoor both pick a new object name from the active scene's name: on a given door, each side
 * gets a different name. Start renames the door only when its saved Unlocked flag is already set.
 * UnlockDoor writes that flag, clears the door's Locked flag and renames the door, then plays
 * unlockSound through the AudioSource on the object tagged "PlayerUI".
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class BackSideLockedDoor : MonoBehaviour {

    /// <summary>
    /// Each door name pairs with exactly two scene names; in any other scene no branch renames the
    /// object.
    /// </summary>
    public enum doorName { libraryDoor, lowerCorridorDoor, archiveDoor, heavenDoor }
    public doorName whatDoor;

    /// <summary>
    /// Captured once in Start, so UnlockDoor relies on Start having run first.
    /// </summary>
    private Scene currentScene;
    public bool UnlockableSide;

    private AudioSource audioSource;
    public AudioClip unlockSound;

    // Use this for initialization
    void Start () {
        // For example, with whatDoor = libraryDoor and the unlock saved, the door is named
        // "DoorToLibrary" in "StudyRoom01" and "DoorToStudy01" in "Library".
        currentScene = SceneManager.GetActiveScene();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();

        // An else-if chain, so only the branch for this door's whatDoor can apply; a false flag
        // leaves the name as placed in the scene.
        if (whatDoor == doorName.libraryDoor && ProgressManager.instance.data.libraryDoor2Unlocked == true)
        {
            if (currentScene.name == "StudyRoom01")
            {
                name = "DoorToLibrary";
            }
            else if (currentScene.name == "Library")
            {
                name = "DoorToStudy01";
            }
        }
        else if (whatDoor == doorName.lowerCorridorDoor && ProgressManager.instance.data.lowerCorridorUnlocked == true)
        {
            if (currentScene.name == "StairCasesDown01")
            {
                name = "DoorToDeepCorridor";
            }
            else if (currentScene.name == "LowerCorridor")
            {
                name ="StairsDoorDown01";
            }
        }
        else if (whatDoor == doorName.archiveDoor && ProgressManager.instance.data.archiveDoor2Unlocked == true)
        {
            if (currentScene.name == "Archive")
            {
                name = "DoorToLibrary";
            }
            else if (currentScene.name == "Library")
            {
                name = "DoorToArchive";
            }
        }
        else if (whatDoor == doorName.heavenDoor && ProgressManager.instance.data.heavenDoorFromLibraryUnlocked == true)
        {
            if (currentScene.name == "UpperHeaven")
            {
                name = "DoorToLibrary";
            }
            else if (currentScene.name == "Library")
            {
                name = "DoorToUpperHeaven";
            }
        }
    }
	

    /// <summary>
    /// The door's flags are saved only when the active scene is one of its two named scenes; both
    /// sides write the same flags, so unlocking from either side counts for both.
    /// </summary>
    public void UnlockDoor()
    {
        if (whatDoor == doorName.libraryDoor)
        {
            if (currentScene.name == "StudyRoom01")
            {
                ProgressManager.instance.data.libraryDoor2Unlocked = true;
                ProgressManager.instance.data.libraryDoor2Locked = false;
                name = "DoorToLibrary";
            }
            if (currentScene.name == "Library")
            {
                ProgressManager.instance.data.libraryDoor2Unlocked = true;
                ProgressManager.instance.data.libraryDoor2Locked = false;
                name = "DoorToStudy01";
            }
        }
        if (whatDoor == doorName.lowerCorridorDoor)
        {
            if (currentScene.name == "StairCasesDown01")
            {
                ProgressManager.instance.data.lowerCorridorUnlocked = true;
                ProgressManager.instance.data.lowerCorridorDoorLocked = false;
                name = "DoorToDeepCorridor";
            }
            if (currentScene.name == "LowerCorridor")
            {
                ProgressManager.instance.data.lowerCorridorUnlocked = true;
                ProgressManager.instance.data.lowerCorridorDoorLocked = false;
                name = "StairsDoorDown01";
            }
        }
        if (whatDoor == doorName.archiveDoor)
        {
            if (currentScene.name == "Library")
            {
                ProgressManager.instance.data.archiveDoor2Unlocked = true;
                ProgressManager.instance.data.archiveDoor2Locked = false;
                name = "DoorToArchive";
            }
            if (currentScene.name == "Archive")
            {
                ProgressManager.instance.data.archiveDoor2Unlocked = true;
                ProgressManager.instance.data.archiveDoor2Locked = false;
                name = "DoorToLibrary";
            }
        }
        // The heaven door records its lock state in libraryUpperDoorLocked, not in a flag named
        // after heaven.
        if (whatDoor == doorName.heavenDoor)
        {
            if (currentScene.name == "Library")
            {
                ProgressManager.instance.data.heavenDoorFromLibraryUnlocked = true;
                ProgressManager.instance.data.libraryUpperDoorLocked = false;
                name = "DoorToUpperHeaven";
            }
            if (currentScene.name == "UpperHeaven")
            {
                ProgressManager.instance.data.heavenDoorFromLibraryUnlocked = true;
                ProgressManager.instance.data.libraryUpperDoorLocked = false;
                name = "DoorToLibrary";
            }
        }

        // Runs after all branches, so the sound plays even when the active scene matched none of
        // them and nothing was changed.
        audioSource.PlayOneShot(unlockSound);
    }
}
