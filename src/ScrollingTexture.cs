/*
 * Scrolls a texture on this renderer's material by an offset that grows with Time.time at 0.06
 * units per second.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour
{
    private Renderer rend;
    public bool normalTexture;
    public bool isLaser;


    // Use this for initialization
    void Start ()
    {
        rend = GetComponent<Renderer>();
        

    }
	
	// Update is called once per frame
	void Update ()
    {
        float offset = Time.time * 0.06f;

        if (normalTexture)
        {

            if (!isLaser)
            {

                rend.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            }

            else
            {
                // Lasers scroll horizontally at 12 times the rate, in the negative direction: at
                // 10 seconds the offset is (-7.2, 0), against (0, 0.6) otherwise.
                rend.material.SetTextureOffset("_MainTex", new Vector2(offset * -12, 0));

            }

        }


        else
        {

            rend.material.SetTextureOffset("_Mask", new Vector2(0, offset));
        }


    }
}
