/*
 * Marks the current scene's note as found in the saved progress data and grants the Investigation
 * achievement once every note flag is set. SetNote maps each of eighteen scene names to a fixed
 * index in noteScenes. In a scene not in the list it sets nothing but still runs the count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NoteProgress : MonoBehaviour {
    /// <summary>
    /// Reset at the start of each SetNote call, so the total is rebuilt from the saved flags
    /// instead of accumulating across calls.
    /// </summary>
    private int counter;
    void Start () {

    }

    public void SetNote () {
        counter = 0;
        // Scene names must match exactly, including case, and each index is fixed, so changing the
        // order would attach saved notes to different scenes.
        if (SceneManager.GetActiveScene().name == "StairCasesDown01") {
            // noteScenes needs at least 18 entries for the highest index used below.
            ProgressManager.instance.data.noteScenes[0] = true;
        }
        if (SceneManager.GetActiveScene().name == "StairCasesUp01") {
            ProgressManager.instance.data.noteScenes[1] = true;
        }
        if (SceneManager.GetActiveScene().name == "Library") {
            ProgressManager.instance.data.noteScenes[2] = true;
        }
        if (SceneManager.GetActiveScene().name == "StudyRoom01") {
            ProgressManager.instance.data.noteScenes[3] = true;
        }
        if (SceneManager.GetActiveScene().name == "DeepMaze") {
            ProgressManager.instance.data.noteScenes[4] = true;
        }
        if (SceneManager.GetActiveScene().name == "GreenBathroom") {
            ProgressManager.instance.data.noteScenes[5] = true;
        }
        if (SceneManager.GetActiveScene().name == "BackStage") {
            ProgressManager.instance.data.noteScenes[6] = true;
        }
        if (SceneManager.GetActiveScene().name == "Corridor01") {
            ProgressManager.instance.data.noteScenes[7] = true;
        }
        if (SceneManager.GetActiveScene().name == "NightWatchRoom") {
            ProgressManager.instance.data.noteScenes[8] = true;
        }
        if (SceneManager.GetActiveScene().name == "OperationRoom") {
            ProgressManager.instance.data.noteScenes[9] = true;
        }
        if (SceneManager.GetActiveScene().name == "WarmRoom") {
            ProgressManager.instance.data.noteScenes[10] = true;
        }
        if (SceneManager.GetActiveScene().name == "GardenBridge") {
            ProgressManager.instance.data.noteScenes[11] = true;
        }
        if (SceneManager.GetActiveScene().name == "GardenPart05") {
            ProgressManager.instance.data.noteScenes[12] = true;
        }
        if (SceneManager.GetActiveScene().name == "GardenPart06") {
            ProgressManager.instance.data.noteScenes[13] = true;
        }
        if (SceneManager.GetActiveScene().name == "GardenPuzzleArea") {
            ProgressManager.instance.data.noteScenes[14] = true;
        }
        if (SceneManager.GetActiveScene().name == "GardenTreasure") {
            ProgressManager.instance.data.noteScenes[15] = true;
        }
        if (SceneManager.GetActiveScene().name == "AltarRoom") {
            ProgressManager.instance.data.noteScenes[16] = true;
        }
        if (SceneManager.GetActiveScene().name == "UpperHeaven") {
            ProgressManager.instance.data.noteScenes[17] = true;
        }

        // Counts true flags across the whole array; with 18 entries, the eighteenth note found
        // completes the set.
        foreach (bool on in ProgressManager.instance.data.noteScenes) {
            if (on) {
                counter++;
            }
        }
        // Needs every entry true. Once complete, each further SetNote call reaches Investigation
        // again, and the null check lets scenes without an AchievementManager skip it.
        if (counter >= ProgressManager.instance.data.noteScenes.Length) {
            if (AchievementManager.instance != null) {
                AchievementManager.instance.Investigation();
            }
        }
    }
}
