/*
 * Draws a line from this object to ropeEnd every frame and, after StartRender is called, fades its
 * start colour in from fully transparent.
 */
using UnityEngine;

public class WireLine : MonoBehaviour
{
    public Transform ropeEnd;

    LineRenderer wire;
    bool activated;
    Color color = new Color(.65f, 0.65f, 0.65f, 0);
    // Use this for initialization
    void Start()
    {
        wire = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        wire.SetPosition(0, this.transform.position);
        wire.SetPosition(1, ropeEnd.position);
        wire.startColor = color;

        if (activated)
        {

            // Alpha rises by 0.2 per second, so the fade takes about five seconds. The colour is
            // copied to startColor before this step, so the line shows the previous frame's alpha.
            color.a += 0.2f * Time.deltaTime;

            if (color.a >= 1)
            {

                activated = false;
            }
        }
    }

    public void StartRender()
    {

        activated = true;
    }
}
