using UnityEngine;

/// <summary>
/// Loads InfoSplashScreen once more than one second has passed since this object began updating.
/// </summary>
public class GameStartTimer : MonoBehaviour
{

    float time;

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        // The load is requested on every frame after one second until the scene changes.
        if (time > 1)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("InfoSplashScreen");
        }
    }
}
