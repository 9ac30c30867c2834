/*
 * Shows the end-of-game statistics gathered by ResultKeeper, then leaves for the splash scene on a
 * key press. Start copies each value from ResultKeeper into its Text or Image and picks sprites
 * for the current language. Update first waits 1.5 seconds; after that the first key press starts
 * the fade and a coroutine that loads InfoSplashScreen three seconds later. The ResultKeeper
 * object must still exist when Start runs, because it destroys itself two seconds into the
 * EndResults scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultScreen : MonoBehaviour
{
    private ResultKeeper resultKeeper;

    public Text timePlayed;
    public Text shotsFired;
    public Text enemiesKilled;
    public Text timesDied;
    public Text timesSaved;
    public Image favWeapon;
    public Image favDress;
    public Text tWsSpend;
    public Text medkitsUsed;
    public Text endingType;
    public Text nGPlusLevel;

    /// <summary>
    /// Indexed by ResultKeeper.favWeapon and favDress, so each set needs one sprite per weapon or
    /// dress slot, in the same order as the saved counts.
    /// </summary>
    public Sprite[] favWeaponSprites;
    public Sprite[] favDressSprites;

    public Sprite[] favWeaponSprites_fr;
    public Sprite[] favDressSprites_fr;

    public Sprite[] favWeaponSprites_it;
    public Sprite[] favDressSprites_it;

    public Sprite[] favWeaponSprites_jp;
    public Sprite[] favDressSprites_jp;

    public Sprite[] favWeaponSprites_custom;
    public Sprite[] favDressSprites_custom;


    public Image background;
    public Sprite[] backgroundSprites;

    private float waitTimer;
    private bool canSkip;
    public Animator fadeEffect;
    private bool closed;

    private void Awake()
    {
        // Slows the fade animation to 0.3 of normal speed, which also lengthens the fade-out
        // played before the scene change.
        fadeEffect.speed = 0.3f;
    }

    private void Start()
    {
        // Looked up by GameObject name, so the keeper's object must be named exactly ResultKeeper;
        // if no such object exists, GetComponent is called on null and throws.
        resultKeeper = GameObject.Find("ResultKeeper").GetComponent<ResultKeeper>();

        //Write results.
        timePlayed.text = resultKeeper.timePlayed;
        shotsFired.text = resultKeeper.shotsFired.ToString();
        enemiesKilled.text = resultKeeper.enemiesKilled.ToString();
        timesDied.text = resultKeeper.timesDied.ToString();
        timesSaved.text = resultKeeper.timesSaved.ToString();
        SetFavourites();
        tWsSpend.text = resultKeeper.tWsSpend.ToString();
        medkitsUsed.text = resultKeeper.medkitsUsed.ToString();
        endingType.text = resultKeeper.endingType;
        nGPlusLevel.text = resultKeeper.nGPlusLevel.ToString();

        //Sets the sprite for the language of the game.
        background.sprite = backgroundSprites[resultKeeper.language];

        //Stops the fade animation at the same level as the last one.
        fadeEffect.SetBool("Fade", false);
    }

    private void Update()
    {
        //Waits a few seconds before pressing any key will end the credits.
        if (!canSkip)
        {
            waitTimer += Time.deltaTime;
            if(waitTimer > 1.5f)
            {
                canSkip = true;
            }
        }
        else
        {
            // Setting closed stops later key presses from restarting the fade or launching a
            // second coroutine.
            if (Input.anyKeyDown && closed == false)
            {
                closed = true;
                fadeEffect.SetBool("Fade", true);
                StartCoroutine(ClosingScreen());
            }
        }       
    }

    /// <summary>
    /// Language values 0 to 4 pick a sprite set; any other value leaves both images with the
    /// sprites they already had.
    /// </summary>
    private void SetFavourites()
    {
        //Writes the weapons of choice and favourite dress for the language of the game.
        if (resultKeeper.language == 0)
        {
            favWeapon.sprite = favWeaponSprites[resultKeeper.favWeapon];
            favDress.sprite = favDressSprites[resultKeeper.favDress];
        }
        else if(resultKeeper.language == 1)
        {
            favWeapon.sprite = favWeaponSprites_fr[resultKeeper.favWeapon];
            favDress.sprite = favDressSprites_fr[resultKeeper.favDress];
        }
        else if (resultKeeper.language == 2)
        {
            favWeapon.sprite = favWeaponSprites_it[resultKeeper.favWeapon];
            favDress.sprite = favDressSprites_it[resultKeeper.favDress];
        }
        else if (resultKeeper.language == 3)
        {
            favWeapon.sprite = favWeaponSprites_jp[resultKeeper.favWeapon];
            favDress.sprite = favDressSprites_jp[resultKeeper.favDress];
        }
        else if (resultKeeper.language == 4)
        {
            favWeapon.sprite = favWeaponSprites_custom[resultKeeper.favWeapon];
            favDress.sprite = favDressSprites_custom[resultKeeper.favDress];
        }
    }

    private IEnumerator ClosingScreen()
    {
        // The three-second wait gives the fade-out time to play before the scene is replaced.
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("InfoSplashScreen");
    }
}
