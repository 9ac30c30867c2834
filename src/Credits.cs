/*
 * Runs the end credits. A start coroutine sets the fade and starts the music, Update scrolls the
 * credits object upward until it passes a stop height, and EndingFade then leads to EndGame.
 * fullGameCredits chooses between two paths. The short path shows a continue screen first and
 * tears down persistent objects at the end; the full path starts at once and moves on to the
 * ending cutscene. settings.consoleType changes the layout, speed and stop height. startScrolling
 * and canSkip are set by the coroutines, cleared at the stop, and gate movement and skipping in
 * Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Credits : MonoBehaviour {
    public GameObject credits;
    public Animator fadeControl;
    public GameObject continueScreen;

    MusicPlayer musicPlayer;

    bool startScrolling;
    float creditsPos;

    Settings settings;
    bool skipped;

    bool canSkip;

    public bool fullGameCredits;

    float normalSpeed = 12f;

    float speed;

    public Transform backerCredits;
    public GameObject consoleCredits;

    void Start()
    {
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        if (!fullGameCredits)
        {
            StartCoroutine(Timer());
        }
        else
        {
            StartCoroutine(StartCredits());
        }
        creditsPos = credits.transform.position.y;
        fadeControl.SetTrigger("FadeSlow");
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        // Any nonzero console type shows the console block, moves the backer list, and scrolls
        // slightly faster: 12.35 instead of 12 units per second.
        if (settings.consoleType != 0)
        {
            consoleCredits.SetActive(true);
            backerCredits.localPosition = new Vector3(0, -3922f, 0);
            normalSpeed = 12.35f;
        }
    }
    void Update()
    {
        if (startScrolling)
        {
            // Once canSkip is set, holding the Select key scrolls at 90 units per second.
            // Otherwise the normal speed is reapplied every frame.
            if (Input.GetKey(settings.keys["Select"]) && canSkip)
            {
                speed = 90;
            }
            else
            {
                speed = normalSpeed;
            }
            // creditsPos holds world y and grows by speed times frame time, e.g. 12 × 0.02 s =
            // 0.24 units per frame. The stop checks below read localPosition instead.
            creditsPos += speed * Time.deltaTime;
            credits.transform.position = new Vector3(credits.transform.position.x, creditsPos, credits.transform.position.z);

            if (settings.consoleType == 0)
            {
                // Crossing a stop height snaps the credits to a fixed position, starts EndingFade
                // and clears startScrolling, so this branch fires only once. This non-full branch
                // does not fade the music.
                if (credits.transform.localPosition.y > 23589.5f && !fullGameCredits)
                {
                    credits.transform.localPosition = new Vector3(0, 23590, 0);
                    StartCoroutine(EndingFade());
                    startScrolling = false;
                    canSkip = false;
                    //End Game
                }
                else if (credits.transform.localPosition.y > 25875 && fullGameCredits)
                {
                    credits.transform.localPosition = new Vector3(0, 25876f, 0);
                    StartCoroutine(EndingFade());
                    startScrolling = false;
                    canSkip = false;
                    musicPlayer.FadeOutMusic();
                    //End Game
                }
            }

            else
            {
                // With a nonzero console type there is one stop height whatever fullGameCredits
                // says, and the music fades here.
                if (credits.transform.localPosition.y > 27166f)
                {
                    credits.transform.localPosition = new Vector3(0, 27166f, 0);
                    StartCoroutine(EndingFade());
                    startScrolling = false;
                    canSkip = false;
                    musicPlayer.FadeOutMusic();
                    //End Game
                }
            }
        }
    }

    void EndGame()
    {
        // The short path destroys the music player, ProgressManager, player, UI holder, render set
        // and MakeUpSet before loading InfoSplashScreen. The full path keeps them all for
        // EndingCutscene01.
        if (!fullGameCredits)
        {
            Destroy(GameObject.FindWithTag("MusicPlayer"));
            Destroy(ProgressManager.instance.gameObject);
            Destroy(GameObject.FindWithTag("Player"));
            Destroy(GameObject.FindWithTag("PlayerUIHolder"));
            Destroy(GameObject.FindWithTag("RenderTextureSet"));
            Destroy(GameObject.Find("MakeUpSet"));
            SceneManager.LoadScene("InfoSplashScreen");
        }
        else
        {
            SceneManager.LoadScene("EndingCutscene01");
        }
    }

    /// <summary>
    /// Fade goes off after 0.1 s and back on at 8.5 s. After 2 more seconds the continue screen
    /// hides and scrolling begins, and skipping unlocks 0.1 s later. An endingType below 3 picks
    /// the void song; otherwise the dark credits track plays.
    /// </summary>
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(0.1f);
        fadeControl.SetBool("Fade", false);
        yield return new WaitForSeconds(8.4f);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(2f);
        continueScreen.SetActive(false);
        fadeControl.SetBool("Fade", false);
        startScrolling = true;
        yield return new WaitForSeconds(0.1f);
        canSkip = true;
        if (ProgressManager.instance.data.endingType < 3)
        {
            musicPlayer.PlayVoidSong();
        }
        else
        {
            musicPlayer.PlayDarkCredits();
        }
    }

    IEnumerator StartCredits()
    {
        yield return new WaitForSeconds(0.1f);
        fadeControl.SetBool("Fade", false);
        fadeControl.speed = 5;
        yield return new WaitForSeconds(0.3f);
        startScrolling = true;
        yield return new WaitForSeconds(0.1f);
        if (ProgressManager.instance.data.endingType < 3)
        {
            musicPlayer.PlayVoidSong();
        }
        else
        {
            musicPlayer.PlayDarkCredits();
        }
        yield return new WaitForSeconds(1f);
        canSkip = true;
    }

    /// <summary>
    /// About 6.2 s pass from the stop to EndGame: a 4 s hold, then Fade on and 2.2 s more.
    /// </summary>
    IEnumerator EndingFade()
    {
        yield return new WaitForSeconds(4f);
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(2.2f);
        EndGame();
    }
}
