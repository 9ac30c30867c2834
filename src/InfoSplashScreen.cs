/*
 * Sets the Fade flag off on the animator of the FadeEffect-tagged object and hides and locks the
 * cursor. After 2.5 s it turns Fade on, and 2 s later it loads SplashScreenSetting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfoSplashScreen : MonoBehaviour {
    GameObject fadeImage;
    Animator fadeControl;

    bool locked;

    void Awake()
    {
        fadeImage = GameObject.FindWithTag("FadeEffect");
        fadeControl = fadeImage.GetComponent<Animator>();

        fadeControl.SetBool("Fade", false);

        StartCoroutine(StartingNewGame());

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        
    }

    IEnumerator StartingNewGame()
    {
        yield return new WaitForSeconds(2.5f);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("SplashScreenSetting");
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Same hand-off as StartingNewGame but without the 2.5 s wait, so SplashScreenSetting loads 2
    /// s after this starts.
    /// </summary>
    IEnumerator ForceStartingNewGame()
    {
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("SplashScreenSetting");
        yield return new WaitForSeconds(1f);
    }
}
