using UnityEngine;

/// <summary>
/// Spins the object around its Y axis at 90 degrees per second, so one full turn takes 4 seconds.
/// </summary>
public class RotatingObject : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Rotate(0, 90 * Time.deltaTime, 0);
    }
}
