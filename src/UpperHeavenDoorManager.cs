/*
 * Restores the Upper Heaven fences and doors from save data when the scene starts.
 */
using UnityEngine;

public class UpperHeavenDoorManager : MonoBehaviour
{
    public Animator[] bossSpikeFences;
    public Animator[] smallerSpikeFences;
    public GameObject doorToCandleRoom;
    public GameObject doorToAltarRoom;
    public GameObject[] smallFencesColliders;

    void Start()
    {
        if (ProgressManager.instance.data.heavenSwitch01On)
        {
            foreach (Animator spikeFence in smallerSpikeFences)
            {
                spikeFence.SetBool("Down", true);
                // Speed 100 makes the fences finish lowering almost at once, so fences already
                // opened show as down on load.
                spikeFence.speed = 100;
            }
            foreach (GameObject collider in smallFencesColliders)
                collider.SetActive(false);
        }
        if (ProgressManager.instance.data.heavenSwitch02On)
        {
            doorToAltarRoom.name = "DoorToAltarRoom";
            doorToCandleRoom.name = "DoorToCandleRoom";
        }

        foreach (Animator spikeFence in bossSpikeFences)
        {
            // The boss fences are lowered on every load, whatever the save state.
            spikeFence.SetBool("Down", true);
        }
    }
}
