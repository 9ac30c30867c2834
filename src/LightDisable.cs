/*
 * Turns this object's Light on while the Player-tagged object is closer than distanceToAppear, and
 * off otherwise. The visible flag keeps it from rewriting enabled every frame.
 */
using UnityEngine;

public class LightDisable : MonoBehaviour
{
    private Transform player;
    private Light lightRender;
    private bool visible = true;
    public float distanceToAppear = 6f;

    void Start()
    {
        // An object tagged Player must exist when Start runs.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        lightRender = gameObject.GetComponent<Light>();
    }

    void Update()
    {
        DisappearChecker();
    }

    void DisappearChecker()
    {
        float distance = Vector3.Distance(player.position, transform.position);
        // The comparison is strict: with the default 6, a distance of 5.9 lights it and exactly 6
        // turns it off.
        if (distance < distanceToAppear)
        {
            if (!visible)
            {
                lightRender.enabled = true;
                visible = true;
            }
        }
        else
        {
            if (visible)
            {
                lightRender.enabled = false;
                visible = false;
            }
        }
    }
}
