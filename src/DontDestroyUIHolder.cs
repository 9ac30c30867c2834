/*
 * Keeps the first UI holder alive across scene loads through a static reference and destroys later
 * copies.
 */
using UnityEngine;

public class DontDestroyUIHolder : MonoBehaviour
{

    public static GameObject playerUI;

    // Use this for initialization
    void Awake()
    {

        if (playerUI == null)
        {
            DontDestroyOnLoad(this.gameObject);
            playerUI = this.gameObject;
        }
        else if (playerUI != this)
        {
            Destroy(gameObject);
        }
    }
}
