using UnityEngine;

/// <summary>
/// Turns to face the player around the vertical axis only.
/// </summary>
public class RoundWaterClimber : MonoBehaviour
{
    Transform player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(player, Vector3.forward);
        // Clears the X and Z tilt left by LookAt so only the yaw is kept.
        transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);

    }
}
