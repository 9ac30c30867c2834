using UnityEngine;

public class HideLeftHandWeapon : MonoBehaviour
{
    MeshRenderer graphics;

    WeaponControl weapon;

    // Start is called before the first frame update
    void Start()
    {
        graphics = GetComponent<MeshRenderer>();

        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both branches only write when the state changes, so enabled is not reassigned every
        // frame.
        if (weapon.leftWeaponHolstered)
        {
            if (graphics.enabled == true)
            {
                graphics.enabled = false;
            }
        }
        else if (!weapon.leftWeaponHolstered)
        {
            if (graphics.enabled == false)
            {
                graphics.enabled = true;
            }
        }
    }
}
