/*
 * While an object named PushCage is inside this trigger, myDoor is renamed DialogueCollider and
 * its Awake name is restored on exit; the player entering while the door is named DoorToCorridor03
 * sets boxesRoomFinished.
 */
using UnityEngine;

public class DoorBlockedByCage : MonoBehaviour
{

    public GameObject myDoor;

    private string doorName;


    private void Awake()
    {
        doorName = myDoor.name;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "PushCage")
        {
            myDoor.name = "DialogueCollider";
        }

        if (col.gameObject.tag == "Player" && myDoor.name == "DoorToCorridor03" && !ProgressManager.instance.data.boxesRoomFinished)
        {
            ProgressManager.instance.data.boxesRoomFinished = true;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "PushCage")
        {
            myDoor.name = doorName;
        }
    }
}
