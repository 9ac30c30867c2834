using UnityEngine;

public class ChainPointDown : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Every frame, keeps only yaw so the object hangs upright whatever its parent does.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }
}
