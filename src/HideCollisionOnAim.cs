/*
 * Disables this object's box collider while the player aims and turns it back on afterward. The
 * state is checked every frame.
 */
using UnityEngine;

public class HideCollisionOnAim : MonoBehaviour
{
    private WeaponControl weapon;
    private BoxCollider box;


    void Start()
    {
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        box = GetComponent<BoxCollider>();
    }


    void Update()
    {
        //turn on/off colliders when in aiming mode
        if (weapon.isAiming && box.enabled)
        {
            box.enabled = false;
        }
        else if (!weapon.isAiming && !box.enabled)
        {
            box.enabled = true;
        }
    }
}
