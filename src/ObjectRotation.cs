/*
 * Spins the object about its local Z axis at 200 degrees per second, even while the game is
 * paused.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{
    void Update ()
    {

        transform.Rotate(0,0, 200 * Time.deltaTime);

	}
}
