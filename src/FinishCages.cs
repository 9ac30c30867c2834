using UnityEngine;

/// <summary>
/// Once corridor03 has been reached, this marks the boxes room as finished.
/// </summary>
public class FinishCages : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (ProgressManager.instance.data.corridor03 && !ProgressManager.instance.data.boxesRoomFinished)
        {
            ProgressManager.instance.data.boxesRoomFinished = true;
        }
    }
}
