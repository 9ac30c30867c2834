/*
 * Fades the child mesh's "_Tint" material color toward targetColor every frame. Start sets the
 * tint to bright at once. ChangeTint switches the target to dark only when it is still bright, so
 * the fade runs one way.
 */
using UnityEngine;

public class Door01ColorFade : MonoBehaviour {

    public Color bright;
    public Color dark;
    public Color targetColor;
    public SkinnedMeshRenderer myRenderer;
    Animator anim;

	// Use this for initialization
	void Start () {
        myRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        myRenderer.material.SetColor("_Tint", bright);
        targetColor = bright;
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Moves 2.5 × deltaTime of the remaining gap each frame, about 4% at 60 fps, so the color
        // approaches the target smoothly without ever overshooting it.
        myRenderer.material.SetColor("_Tint", Color.Lerp(myRenderer.material.GetColor("_Tint"), targetColor, 2.5f * Time.deltaTime));
    }

    public void ChangeTint()
    {
        if (targetColor == bright)
        {
            targetColor = dark;
        }
    }
}
