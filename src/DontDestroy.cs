/*
 * Keeps the first object with this component alive across scene loads and destroys later copies.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public static GameObject player;

    void Awake()
    {
        if (player == null)
        {
            DontDestroyOnLoad(gameObject);
            player = gameObject;
        }
        else if (player != this)
        {
            Destroy(gameObject);
        }
    }
}
