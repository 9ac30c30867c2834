using UnityEngine;

/// <summary>
/// Locks and hides the cursor as soon as this object wakes.
/// </summary>
public class DisableMouse : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
