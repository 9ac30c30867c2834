/*
 * Starts the SneakPlay manager when the player enters this trigger: a normal collider calls
 * Activate and a cutscene starter calls StartCutscene, and neither does anything once the manager
 * is activated.
 */
using UnityEngine;

public class SneakPlayCollider : MonoBehaviour
{
    SneakPlay manager;

    public bool cutsceneStarter;

    void Start()
    {
        manager = GameObject.Find("/SneakPlayManager").GetComponent<SneakPlay>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!manager.activated && !cutsceneStarter)
            {
                manager.Activate();
            }
            else if (!manager.activated && cutsceneStarter)
            {
                manager.StartCutscene();
            }
        }
    }
}
