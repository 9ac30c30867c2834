/*
 * Shows and hides the assigned dirt splash object; FootStep has an empty body.
 */
using UnityEngine;

public class CollectorCutsceneAnimations : MonoBehaviour
{
    public GameObject dirtSplash;
    public void DigActive()
    {
        dirtSplash.SetActive(true);
    }

    public void DigDisable()
    {
        dirtSplash.SetActive(false);
    }

    public void FootStep()
    {

    }
}
