/*
 * On load, the game-over scene records a death with the progress manager, destroys leftover
 * player, UI and render objects, focuses the continue button and switches to game-over music.
 * Continue and quit each clear the selection, play a click, fade out and stop music, then after
 * one second either load a loading scene or tear down the remaining objects and load the splash
 * screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameOverScreen : MonoBehaviour
{

    public GameObject continueButton;
    public Animator fadeEffect;

    public AudioSource audioSource;
    public AudioClip submit;


    void Start()
    {
        ProgressManager.instance.DeathGame();
        Destroy(GameObject.FindWithTag("Player"));
        Destroy(GameObject.FindWithTag("PlayerUIHolder"));
        Destroy(GameObject.FindWithTag("RenderTextureSet"));
        Destroy(GameObject.Find("MakeUpSet"));
        // Selecting the continue button gives keyboard or controller navigation a starting point.
        EventSystem.current.SetSelectedGameObject(continueButton);
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlayGameOverMusic();
    }

    public void ContinueButton()
    {
        // Clearing the selection keeps a repeated submit press from activating the button again
        // during the fade.
        EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine(LoadGame());
        audioSource.PlayOneShot(submit);

    }

    public void QuitButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine(QuitGame());
        audioSource.PlayOneShot(submit);

    }

    IEnumerator LoadGame()
    {
        fadeEffect.SetBool("Fade", true);
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();
        // The one-second wait lets the fade animation play before the scene changes.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("LoadingDummy");
    }

    IEnumerator QuitGame()
    {
        fadeEffect.SetBool("Fade", true);
        GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();
        yield return new WaitForSeconds(1f);
        Camera.main.gameObject.SetActive(false);
        // Unlike continuing, quitting also destroys the music player and progress manager before
        // returning to the splash screen.
        Destroy(GameObject.FindWithTag("MusicPlayer"));
        Destroy(ProgressManager.instance.gameObject);
        Destroy(GameObject.FindWithTag("Player"));
        Destroy(GameObject.FindWithTag("PlayerUIHolder"));
        Destroy(GameObject.FindWithTag("RenderTextureSet"));
        Destroy(GameObject.Find("MakeUpSet"));
        SceneManager.LoadScene("InfoSplashScreen");
    }
}
