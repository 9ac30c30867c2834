/*
 * Teleports the player along one axis when the player tag enters this trigger. destination
 * replaces X when portalAngle is 0 and Z when it is 1, keeping the other coordinates; any other
 * value does nothing.
 */
using UnityEngine;

public class PlayerPortal : MonoBehaviour {
    Transform player;
    public float destination;
    public int portalAngle; // 0 is x, 1 is z
    void Start () {
        player = GameObject.FindWithTag("Player").transform;
    }

    void Update () {
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            if (portalAngle == 0) {
                player.position = new Vector3(destination, player.position.y, player.position.z);
            } else if (portalAngle == 1) {
                player.position = new Vector3(player.position.x, player.position.y, destination);
            }
       }
    }
}
