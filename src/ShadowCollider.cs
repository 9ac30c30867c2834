/*
 * Turns myLight off while a Player-tagged collider is inside this trigger and turns it back on
 * when it leaves.
 */
using UnityEngine;

public class ShadowCollider : MonoBehaviour
{
    public GameObject myLight;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            myLight.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            myLight.SetActive(true);
        }
    }

}
