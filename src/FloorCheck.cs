/*
 * Keeps the shared progress data's current floor set to myFloor while the player touches this
 * object's collider or stays inside its trigger. Nothing is recorded while the equipment menu
 * reports it cannot open.
 */
using UnityEngine;

public class FloorCheck : MonoBehaviour
{
    MapStatus status;
    public int myFloor;

    EquipmentMenu menu;

    // Use this for initialization
    void Start () {
        status = GameObject.FindGameObjectWithTag("Player").GetComponent<MapStatus>();
        menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();

    }

    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Player" && menu.canOpenMenu)
        {
            ProgressManager.instance.data.currentFloor = myFloor;
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player" && menu.canOpenMenu)
        {
            ProgressManager.instance.data.currentFloor = myFloor;
        }
    }
}
