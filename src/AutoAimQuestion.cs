/*
 * Shows an auto-aim question only on a brand-new first playthrough, and otherwise goes straight to
 * the StoryIntroVideo scene. Start picks the path, and WaitToSelect shows the background and
 * focuses the No button. The two button handlers write the player's choice into
 * ProgressManager.instance.data and then load the intro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class AutoAimQuestion : MonoBehaviour {
    public GameObject noButton;

    public GameObject bg;

    void Start()
    {
        // Both conditions must hold for the question to appear: no playtime yet and newGamePlus at
        // 0. Any other save skips it.
        if (ProgressManager.instance.data.playtime <= 0)
        {
            if (ProgressManager.instance.data.newGamePlus == 0)
            {
                StartCoroutine(WaitToSelect());
            }
            else
            {
                SceneManager.LoadScene("StoryIntroVideo");
            }
        }
        else
        {
            SceneManager.LoadScene("StoryIntroVideo");
        }
    }
    IEnumerator WaitToSelect()
    {
        bg.SetActive(true);
        yield return new WaitForSeconds(0.6f);
        EventSystem.current.SetSelectedGameObject(noButton);
    }
    public void YesButton()
    {
        ProgressManager.instance.data.startWithAutoAim = true;
        ProgressManager.instance.data.autoAim = 2;
        ProgressManager.instance.data.modsImplanted = 1;
        ProgressManager.instance.data.location = 0;
        EventSystem.current.SetSelectedGameObject(null);
        // Only the Yes path saves before loading. NoButton changes location but makes no SaveGame
        // call.
        ProgressManager.instance.SaveGame();
        SceneManager.LoadScene("StoryIntroVideo");
    }
    public void NoButton()
    {
        ProgressManager.instance.data.location = 0;
        EventSystem.current.SetSelectedGameObject(null);
        SceneManager.LoadScene("StoryIntroVideo");
    }
}
