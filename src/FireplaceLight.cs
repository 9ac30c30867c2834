/*
 * Keeps this object's Light on only while at least one of three assigned cameras is active and
 * enabled. It checks every frame and toggles the light only when its state must change.
 */
using UnityEngine;

public class FireplaceLight : MonoBehaviour
{
    public Camera camera01;
    public Camera camera02;
    public Camera camera03;
    private Light fireLight;

    void Start()
    {
        fireLight = GetComponent<Light>();
    }

    void Update()
    {
        if (!fireLight.isActiveAndEnabled)
        {
            if (camera01.isActiveAndEnabled || camera02.isActiveAndEnabled || camera03.isActiveAndEnabled)
            {
                fireLight.enabled = true;
            }

        }

        if (fireLight.isActiveAndEnabled && !camera01.isActiveAndEnabled && !camera02.isActiveAndEnabled && !camera03.isActiveAndEnabled)
        {
            fireLight.enabled = false;
        }
    }
}
