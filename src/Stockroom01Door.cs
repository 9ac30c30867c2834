using UnityEngine;

public class Stockroom01Door : MonoBehaviour
{
    //gewoon een eigen parameter voor het starten van de collider
    public bool unlocked;

    /// <summary>
    /// Copies the saved unlock flag into unlocked every frame. It never sets unlocked back to
    /// false.
    /// </summary>
    void Update()
    {
        if(ProgressManager.instance.data.stockroomDoorUnlock == true)
        {
            unlocked = true;
        }
    }

}
