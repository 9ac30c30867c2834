using UnityEngine;

/// <summary>
/// Holds the lever animators for a switch room; the array length is the number of levers.
/// </summary>
public class SwitchRoomSwitch : MonoBehaviour {

    //het hangt er van af hoeveel switches er zijn geregistreerd in elke anim-script
    public Animator[] leverSwitch;
}
