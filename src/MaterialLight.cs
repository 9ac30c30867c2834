/*
 * Applies an ambient tint colour to this object's material every frame. SetLighting takes the
 * starting colour once from the AmbientLight on the "SceneContent" object. After that, other
 * scripts such as MaterialLightCollider can replace ambientColor, and the new value is applied on
 * the next frame.
 */
using UnityEngine;

public class MaterialLight : MonoBehaviour
{
    public Material mat;

    public Color ambientColor;

    private Color noColor;
    private UnityEngine.SceneManagement.Scene currentScene;

    private AmbientLight sceneContent;

    public bool isParticles;
    private ParticleSystemRenderer particles;
    // Use this for initialization
    void Awake()
    {
        if (isParticles)
        {
            particles = GetComponent<ParticleSystemRenderer>();

        }

        else
        {

            mat = GetComponent<Renderer>().material;
        }


    }

    // Update is called once per frame
    void Update()
    {
        SetLighting();
        // SetLighting runs before mat is refreshed, so on the first frame it uses the material set
        // in Awake.
        if (!isParticles) { mat = GetComponent<Renderer>().material; }
        else
        {
            mat = particles.material;
        }




    }



    public void SetLighting()
    {

        if (sceneContent == null)
        {

            sceneContent = GameObject.Find("SceneContent").GetComponent<AmbientLight>();

            ambientColor = sceneContent.materialColor;

        }


      



        if (mat == null)
            return;

        if (!isParticles)
        {

            // noColor is the default Color with every channel 0, and an ambient colour equal to it
            // is never applied. The write is also skipped when the tint already matches.
            if (ambientColor != noColor && mat.GetColor("_Tint") != ambientColor)
                mat.SetColor("_Tint", ambientColor);

        }

        else
        {

            if (ambientColor != noColor && mat.GetColor("_TintColor") != ambientColor)
                mat.SetColor("_TintColor", ambientColor);

        }

    }
}
