/*
 * Keeps one RenderTextureSet-tagged object across scene loads, destroying this one when another
 * already exists.
 */
using UnityEngine;

public class DontDestroyOnLoadRenderTextureSet : MonoBehaviour
{
    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("RenderTextureSet");
        if (objs.Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
