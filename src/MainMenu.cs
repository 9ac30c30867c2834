/*
 * Runs the title menu as a small state machine keyed on menuDepth. Its levels are -1 for the
 * new-game submenu, 0 for the top level, 1 for the settings submenu, 2 for the game settings
 * panel, 3 for the button config panel and 10 for a console controls screen. UI button callbacks
 * move forward through these levels. Cancel, polled from Update once the opening fade has
 * finished, moves back one level and saves settings when leaving a panel. Setting buttons only
 * change the Settings component found on the persistent scene object, and Update and ShowSettings
 * redraw the indicators from it every frame. Most callbacks check and set the shared locked flag,
 * and DoubleTabBlock clears it a tenth of a second later so one press cannot fire twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    public GameObject fadeImage;
    /// <summary>
    /// Animator on fadeImage whose Fade bool starts the fade-out used before a scene change or
    /// quit.
    /// </summary>
    private Animator fadeControl;
    /// <summary>
    /// Set true in Awake so Update skips Cancel and ShowSettings until StartingMenu's one-second
    /// wait ends; the scene-changing and quit coroutines set it back to true.
    /// </summary>
    private bool fadeIsActive;
    public MusicPlayer musicPlayer;
    private AudioSource audioSource;
    public AudioClip startSound;
    public AudioClip cancelSound;
    public AudioClip errorSound;
    /// <summary>
    /// Shared input guard checked by every setting callback and by Cancel. Scene changes and the
    /// load screen set it, and DoubleTabBlock clears it briefly after a toggle.
    /// </summary>
    public bool locked;
    public GameObject newGameButton;
    public GameObject settingsButton;
    public GameObject quitButton;

    public GameObject gameSettingsButton;
    public GameObject buttonConfigButton;

    public GameObject prologueButton;
    public GameObject chapterButton;

    /// <summary>
    /// Object holding the LoadMenu component; it is shown by OpenLoadScreen and hidden by
    /// CloseLoadScreen.
    /// </summary>
    public GameObject loadScreen;

    public GameObject vsyncButton;

    public GameObject gameSettingsBackground;

    public GameObject ButtonConfigBackground;

    public GameObject vsyncDot;
    public GameObject tipsDot;
    public GameObject FPSDot;
    public GameObject fullscreenDot;

    public GameObject voiceText;
    public GameObject languageText;
    public GameObject voiceButton;
    public GameObject languageButton;
    public GameObject fullscreenButton;
    public GameObject renderButton;

    public Sprite off;
    public Sprite english;
    public Sprite japanese;
    public Sprite french;
    public Sprite italian;

    public Image resolutionText;
    public Sprite r480p;
    public Sprite r600p;
    public Sprite r624p;
    public Sprite r720p;
    public Sprite r768p;
    public Sprite r864p;
    public Sprite r900p;
    public Sprite r960p;
    public Sprite r1050p;
    public Sprite r1080p;

    public Image controlText;
    public Sprite tank;
    public Sprite modern;

    public Image renderText;
    public Sprite x1;
    public Sprite x2;

    public Image musicPercentage;
    /// <summary>
    /// Indexed directly by settingsManager.musicVolume in Update, so it needs an entry for every
    /// volume value Settings can hold.
    /// </summary>
    public Sprite[] vol;

    /// <summary>
    /// Current menu level as listed in the file overview; Cancel reads it to decide which screen to
    /// close.
    /// </summary>
    int menuDepth;

    /// <summary>
    /// 0 shows the custom key binding view and 1 the Xbox layout. ButtonConfigButton reloads it
    /// from settingsManager.buttonMapping each time the panel opens, and ButtonTypeSwitch flips it.
    /// </summary>
    int buttonView = 0;

    public GameObject xboxButton;
    public GameObject customButton;

    public GameObject xboxBackground;
    public GameObject customBackground;
    public GameObject controllerTypeButton;
    public GameObject noControllerOverlay;

    /// <summary>
    /// Settings component found by name on ScenePersistenceManager in Awake; every toggle and key
    /// lookup in this class goes through it.
    /// </summary>
    Settings settingsManager;

    public bool buttonPressed;

    public GameObject typeA;
    public GameObject typeB;

    public GameObject lineA;
    public GameObject lineB;

    /// <summary>
    /// KeyBindScript on customBackground, holding the binding buttons that Cancel and
    /// SetDefaultXboxControls read and relabel.
    /// </summary>
    KeyBindScript keyBind;
    /// <summary>
    /// Scratch state for the exit check at depth 3. count is the position in keyBind.buttons so
    /// only the first seven are checked, and nope marks that one of them reads None. Both are reset
    /// before Cancel returns.
    /// </summary>
    int count;
    bool nope;

    Button     controlsButton;
    /// <summary>
    /// One screen per console type, indexed by consoleType - 1, so consoleType 1 opens element 0.
    /// </summary>
    public GameObject[] consoleControlsScreen;
    LanguageChangingSprite controlsButtonLang;
    /// <summary>
    /// Normal and highlighted sprites for the controls button on consoles, in the order English,
    /// French, Italian, Japanese, as Awake assigns them.
    /// </summary>
    public Sprite[] lang01;
    public Sprite[] lang02;

    void Awake()
    {
        fadeIsActive = true;
        fadeControl = fadeImage.GetComponent<Animator>();
        // Fade starts false so the menu opens without the fade-out playing.
        fadeControl.SetBool("Fade", false);
        audioSource = gameObject.GetComponent<AudioSource>();
        settingsManager = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        keyBind = customBackground.GetComponent<KeyBindScript>();
        // CheckControlType is called before consoleType is read below.
        settingsManager.CheckControlType();
        // On consoles (consoleType above 0), the controls button's language sprites are replaced
        // by the lang01 and lang02 sets, so each array needs at least four entries.
        if ( settingsManager.consoleType > 0 )
        {
            controlsButton = buttonConfigButton.GetComponent<Button>();
            controlsButtonLang = controlsButton.GetComponent<LanguageChangingSprite>();
            controlsButtonLang.normalEnglish = lang01[0];
            controlsButtonLang.french = lang01[1];
            controlsButtonLang.italian = lang01[2];
            controlsButtonLang.japanese = lang01[3];
            controlsButtonLang.highlightEnglish = lang02[0];
            controlsButtonLang.highlightFrench = lang02[1];
            controlsButtonLang.highlightItalian = lang02[2];
            controlsButtonLang.highlightJapanese = lang02[3];
        }
    }

    /// <summary>
    /// Selects New Game and starts StartingMenu. That coroutine plays the menu song and, after one
    /// second, clears fadeIsActive so Update begins handling Cancel and the settings redraw.
    /// </summary>
    public void StartTheMenu()
    {
        EventSystem.current.SetSelectedGameObject(newGameButton);
        StartCoroutine(StartingMenu());
    }

    void Update()
    {
        // Back navigation and the settings redraw wait for the opening fade, and they stop again
        // once a scene change or quit begins.
        if (!fadeIsActive)
        {
            Cancel();
            ShowSettings();
        }

        // Holding F1 and F2 together deletes every PlayerPrefs key on each frame they are held.
        if (Input.GetKey(KeyCode.F1) && Input.GetKey(KeyCode.F2))
        {
            PlayerPrefs.DeleteAll();
        }

        // Shows the typeA and lineA pair when xboxType is false and the typeB and lineB pair when
        // it is true. The activeSelf checks skip SetActive when the state already matches.
        if (!settingsManager.xboxType)
        {
            if (!typeA.activeSelf)
            {
                typeA.SetActive(true);
            }
            if (typeB.activeSelf)
            {
                typeB.SetActive(false);
            }
            if (!lineA.activeSelf)
            {
                lineA.SetActive(true);
            }
            if (lineB.activeSelf)
            {
                lineB.SetActive(false);
            }

        }
        else
        {
            if (typeA.activeSelf)
            {
                typeA.SetActive(false);
            }
            if (!typeB.activeSelf)
            {
                typeB.SetActive(true);
            }
            if (lineA.activeSelf)
            {
                lineA.SetActive(false);
            }
            if (!lineB.activeSelf)
            {
                lineB.SetActive(true);
            }
        }

        // Tints the button for the active mapping green and the other white. buttonMapping 0
        // highlights customButton, and any other value highlights xboxButton.
        if (settingsManager.buttonMapping == 0)
        {
            customButton.GetComponent<Image>().color = new Color32(0, 236, 41, 255);
            xboxButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            xboxButton.GetComponent<Image>().color = new Color32(0, 236, 41, 255);
            customButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        // For example, musicVolume 5 shows vol[5]; this runs every frame, even before the fade
        // ends.
        musicPercentage.sprite = vol[settingsManager.musicVolume];
    }

    /// <summary>
    /// Locks input and starts QuitingGame; nothing here clears the lock afterwards.
    /// </summary>
    public void QuitButton()
    {
        if (!locked)
        {
            StartCoroutine(QuitingGame());
            locked = true;
        }
    }

    /// <summary>
    /// Locks the menu and starts StartingNewGame, which fades out and loads Stockroom01; the lock
    /// is not cleared in this scene.
    /// </summary>
    public void NewGameButton()
    {
        if (!locked)
        {
            StartCoroutine(StartingNewGame());
            locked = true;
        }
    }

    /// <summary>
    /// Same as NewGameButton but loads StoryIntroVideo through StartingPrologue.
    /// </summary>
    public void PrologueButton()
    { 
        if (!locked)
        {
            StartCoroutine(StartingPrologue());
            locked = true;
        }
    }

    /// <summary>
    /// Swaps the three top-level buttons for the two settings buttons and moves to depth 1.
    /// Selection is cleared before the swap and then set to gameSettingsButton, so a controller
    /// keeps a focused button.
    /// </summary>
    public void SettingButton()
    {
        if (!locked)
        {
            EventSystem.current.SetSelectedGameObject(null);
            newGameButton.SetActive(false);
            settingsButton.SetActive(false);
            quitButton.SetActive(false);
            gameSettingsButton.SetActive(true);
            buttonConfigButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(gameSettingsButton);
            audioSource.PlayOneShot(startSound, 1);
            menuDepth = 1;
        }
    }

    /// <summary>
    /// Opens the new-game submenu at depth -1, which the first branch in Cancel reverses.
    /// </summary>
    public void StartGameFromButton()
    {
        if (!locked)
        {
            EventSystem.current.SetSelectedGameObject(null);
            newGameButton.SetActive(false);
            settingsButton.SetActive(false);
            quitButton.SetActive(false);
            prologueButton.SetActive(true);
            chapterButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(prologueButton);
            audioSource.PlayOneShot(startSound, 1);
            menuDepth = -1;
        }
    }

    /// <summary>
    /// Opens the game settings panel over the settings submenu at depth 2 and focuses the vsync
    /// button.
    /// </summary>
    public void GameSettingsButton()
    {
        if (!locked)
        {
            EventSystem.current.SetSelectedGameObject(null);
            gameSettingsBackground.SetActive(true);
            EventSystem.current.SetSelectedGameObject(vsyncButton);
            audioSource.PlayOneShot(startSound, 1);
            menuDepth = 2;
        }
    }

    /// <summary>
    /// With consoleType 0 it builds the button config panel from the current mapping at depth 3.
    /// Any other console type shows the fixed console controls screen at depth 10 instead.
    /// </summary>
    public void ButtonConfigButton()
    {
        if (!locked)
        {
            EventSystem.current.SetSelectedGameObject(null);

            if ( settingsManager.consoleType == 0 )
            {
                settingsManager.CheckControlType();
                // The view is re-read from buttonMapping each time the panel opens, so a view left
                // by ButtonTypeSwitch is reset here.
                buttonView = settingsManager.buttonMapping;

                // If buttonMapping is neither 0 nor 1, neither view is switched or selected, yet
                // the panel still opens at depth 3.
                if ( buttonView == 1 )
                {
                    xboxButton.SetActive(true);
                    xboxBackground.SetActive(true);
                    customButton.SetActive(false);
                    customBackground.SetActive(false);

                }
                else if ( buttonView == 0 )
                {
                    xboxButton.SetActive(false);
                    xboxBackground.SetActive(false);
                    customButton.SetActive(true);
                    customBackground.SetActive(true);
                } 
            
                ButtonConfigBackground.SetActive(true);
                if ( buttonView == 1 )
                {
                    EventSystem.current.SetSelectedGameObject(xboxButton);
                }
                else if ( buttonView == 0 )
                {
                    EventSystem.current.SetSelectedGameObject(customButton);
                }
                audioSource.PlayOneShot(startSound, 1);
                menuDepth = 3;

            }
            else//settingsManager.consoleType != 0
            {
                OpenConsoleButtonScreen();
            }
        }
    }

    /// <summary>
    /// Each setting toggle follows the same pattern: change the Settings value, play startSound,
    /// then lock for 0.1 s through DoubleTabBlock so one submit cannot toggle twice. The change
    /// reaches the screen through ShowSettings and is saved when Cancel leaves the panel.
    /// </summary>
    public void VsyncButton()
    {
        if (!locked)
        {
            settingsManager.vsync = !settingsManager.vsync;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }
    public void FPSButton()
    {
        if (!locked)
        {
            settingsManager.showFPS = !settingsManager.showFPS;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void TipsButton()
    {
        if (!locked)
        {
            settingsManager.showTips = !settingsManager.showTips;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void FullscreenButton()
    {
        if (!locked)
        {
            // Unlike the other toggles, this writes Screen.fullScreen directly; the dot in
            // ShowSettings reads settingsManager.fullscreen.
            Screen.fullScreen = !Screen.fullScreen;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void LanguageButton()
    {
        if (!locked)
        {
            // Only increments here. ShowSettings draws a sprite for values 0 to 3 and keeps the
            // previous sprite for any other value.
            settingsManager.language++;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void VoiceButton()
    {
        if (!locked)
        {
            // Only increments here. ShowSettings draws values 0 and 1 and keeps the previous
            // sprite for others.
            settingsManager.voice++;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void ResolutionButton()
    {
        if (!locked)
        {
            // Only increments here. ShowSettings maps indices 0 to 9 to the ten resolution
            // sprites.
            settingsManager.resolution++;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void RenderButton()
    {
        if (!locked)
        {
            settingsManager.rendering = !settingsManager.rendering;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    public void MusicVolumeButton()
    {
        if (!locked)
        {
            // Steps the volume down by one. Update then indexes vol with the result, so 3 becomes
            // 2 and shows vol[2].
            settingsManager.musicVolume--;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    /// <summary>
    /// Redraws every indicator in the game settings panel from settingsManager. Dots follow the
    /// boolean settings, and image sprites follow voice, language, resolution, control type and
    /// rendering. Where the code compares the current sprite first, the sprite is only reassigned
    /// when it differs.
    /// </summary>
    void ShowSettings()
    {
        if ((bool)gameSettingsBackground == isActiveAndEnabled)
        {

            //if statements for show FPS button

            if (settingsManager.showFPS)
            {
                FPSDot.SetActive(true);
            }
            else
            {
                FPSDot.SetActive(false);
            }

            //if statement for vsync button

            if (settingsManager.vsync)
            {
                vsyncDot.SetActive(true);
            }
            else
            {
                vsyncDot.SetActive(false);
            }

            //if statement for showTips button

            if (settingsManager.showTips)
            {
                tipsDot.SetActive(true);
            }
            else
            {
                tipsDot.SetActive(false);
            }

            //if statement for fullscreen

            if (settingsManager.fullscreen)
            {
                fullscreenDot.SetActive(true);
            }
            else
            {
                fullscreenDot.SetActive(false);
            }

            //if statement for voice button

            if (settingsManager.voice == 0)
            {
                // voice 0 shows the English sprite and 1 the off sprite; other values leave the
                // sprite unchanged.
                voiceText.GetComponent<Image>().sprite = english;
            }
            else if (settingsManager.voice == 1)
            {
                voiceText.GetComponent<Image>().sprite = off;
            }

            //if statement for language button

            if (settingsManager.language == 0)
            {
                // language 0 to 3 map to English, French, Italian and Japanese in that order.
                languageText.GetComponent<Image>().sprite = english;
            }
            else if (settingsManager.language == 1)
            {
                languageText.GetComponent<Image>().sprite = french;
            }
            else if (settingsManager.language == 2)
            {
                languageText.GetComponent<Image>().sprite = italian;
            }
            else if (settingsManager.language == 3)
            {
                languageText.GetComponent<Image>().sprite = japanese;
            }

            //if statement for resolution button

            if (resolutionText.sprite != r480p && settingsManager.resolution == 0)
            {
                // Resolution indices 0 to 9 map in order to 480p through 1080p; for example,
                // resolution 3 shows r720p, and any other index keeps the last sprite.
                resolutionText.sprite = r480p;
            }

            if (resolutionText.sprite != r600p && settingsManager.resolution == 1)
            {
                resolutionText.sprite = r600p;
            }

            if (resolutionText.sprite != r624p && settingsManager.resolution == 2)
            {
                resolutionText.sprite = r624p;
            }

            if (resolutionText.sprite != r720p && settingsManager.resolution == 3)
            {
                resolutionText.sprite = r720p;
            }

            if (resolutionText.sprite != r768p && settingsManager.resolution == 4)
            {
                resolutionText.sprite = r768p;
            }

            if (resolutionText.sprite != r864p && settingsManager.resolution == 5)
            {
                resolutionText.sprite = r864p;
            }

            if (resolutionText.sprite != r900p && settingsManager.resolution == 6)
            {
                resolutionText.sprite = r900p;
            }

            if (resolutionText.sprite != r960p && settingsManager.resolution == 7)
            {
                resolutionText.sprite = r960p;
            }

            if (resolutionText.sprite != r1050p && settingsManager.resolution == 8)
            {
                resolutionText.sprite = r1050p;
            }

            if (resolutionText.sprite != r1080p && settingsManager.resolution == 9)
            {
                resolutionText.sprite = r1080p;
            }

            //if statement for control type button

            if (controlText.sprite != tank && !settingsManager.controlType)
            {
                // controlType false shows the tank sprite and true shows the modern sprite.
                controlText.sprite = tank;
            }
            else if (controlText.sprite != modern && settingsManager.controlType)
            {
                controlText.sprite = modern;
            }

            //if statement for render type button


            if (renderText.sprite != x1 && !settingsManager.rendering)
            {
                // rendering false shows x1 and true shows x2.
                renderText.sprite = x1;
            }
            else if (renderText.sprite != x2 && settingsManager.rendering)
            {
                renderText.sprite = x2;
            }
        }
    }

    /// <summary>
    /// Goes back one level per press of the bound Cancel key or Escape. The branches are separate
    /// ifs checked in order, but each sets menuDepth to a value whose branch has already been
    /// passed (for example 2 becomes 1 after the depth 1 check). So a single press never moves more
    /// than one level.
    /// </summary>
    void Cancel()
    {
        if (!locked)
        {
            if (Input.GetKeyDown(settingsManager.keys["Cancel"]) || Input.GetKeyDown(KeyCode.Escape))
            {
                // Leaving the new-game submenu restores the top-level buttons and focuses New
                // Game.
                if (menuDepth == -1)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    newGameButton.SetActive(true);
                    settingsButton.SetActive(true);
                    quitButton.SetActive(true);
                    prologueButton.SetActive(false);
                    chapterButton.SetActive(false);
                    EventSystem.current.SetSelectedGameObject(newGameButton);
                    audioSource.PlayOneShot(cancelSound, 1);
                    menuDepth = 0;
                }

                // Leaving the settings submenu restores the top level and focuses the Settings
                // button.
                if (menuDepth == 1)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    newGameButton.SetActive(true);
                    settingsButton.SetActive(true);
                    quitButton.SetActive(true);
                    gameSettingsButton.SetActive(false);
                    buttonConfigButton.SetActive(false);
                    EventSystem.current.SetSelectedGameObject(settingsButton);
                    audioSource.PlayOneShot(cancelSound, 1);
                    menuDepth = 0;
                }

                //this is settings cancel button

                if (menuDepth == 2)
                {
                    // Leaving the game settings panel saves settings and axes and returns to depth
                    // 1 with gameSettingsButton focused; the top-level buttons stay hidden.
                    EventSystem.current.SetSelectedGameObject(null);
                    settingsManager.SaveSettings();
                    settingsManager.SaveAxis();
                    newGameButton.SetActive(false);
                    settingsButton.SetActive(false);
                    quitButton.SetActive(false);
                    gameSettingsButton.SetActive(true);
                    buttonConfigButton.SetActive(true);
                    ButtonConfigBackground.SetActive(false);
                    gameSettingsBackground.SetActive(false);
                    EventSystem.current.SetSelectedGameObject(gameSettingsButton);
                    audioSource.PlayOneShot(cancelSound, 1);
                    menuDepth = 1;
                }

                //This is button config button
                if (menuDepth == 3)
                {
                    // Cancel is ignored while keyBind.buttonPushed is true.
                    if(!keyBind.buttonPushed)
                    {
                        // Only the first seven entries of keyBind.buttons are checked. Any reading
                        // None turns red (223, 0, 0) and blocks leaving, and entries still red
                        // from an earlier check turn white once they are bound.
                        foreach(Text text in keyBind.buttons)
                        {
                            if(count < 7)
                            {
                                if(text.text == "None")
                                {
                                    nope = true;
                                    text.color = new Color32(223, 0, 0, 255);
                                }else if(text.color == new Color32(223, 0, 0, 255))
                                {
                                    text.color = new Color(1, 1, 1, 1);
                                }
                            }
                            count++;
                        }
                        count = 0;
                        // With even one unbound entry, the error sound plays and the panel stays
                        // open at depth 3.
                        if(nope)
                        {
                            nope = false;
                            audioSource.PlayOneShot(errorSound);
                            return;
                        }
                        // Leaving the config panel saves settings and axes and returns to depth 1
                        // with buttonConfigButton focused.
                        EventSystem.current.SetSelectedGameObject(null);
                        settingsManager.SaveSettings();
                        settingsManager.SaveAxis();
                        newGameButton.SetActive(false);
                        settingsButton.SetActive(false);
                        quitButton.SetActive(false);
                        gameSettingsButton.SetActive(true);
                        buttonConfigButton.SetActive(true);
                        ButtonConfigBackground.SetActive(false);
                        gameSettingsBackground.SetActive(false);
                        EventSystem.current.SetSelectedGameObject(buttonConfigButton);
                        audioSource.PlayOneShot(cancelSound, 1);
                        menuDepth = 1;
                    }
                }

                // Closing the console controls screen saves and returns to depth 1 like the config
                // panel. It also locks input for 0.1 s, and CloseConsoleButtonScreen plays the
                // cancel sound.
                if ( menuDepth == 10 )
                {
                    EventSystem.current.SetSelectedGameObject(null);
                    settingsManager.SaveSettings();
                    settingsManager.SaveAxis();
                    newGameButton.SetActive(false);
                    settingsButton.SetActive(false);
                    quitButton.SetActive(false);
                    gameSettingsButton.SetActive(true);
                    buttonConfigButton.SetActive(true);
                    ButtonConfigBackground.SetActive(false);
                    gameSettingsBackground.SetActive(false);
                    CloseConsoleButtonScreen();
                    menuDepth  = 1;
                    locked     = true;
                    StartCoroutine(DoubleTabBlock());
                    EventSystem.current.SetSelectedGameObject(buttonConfigButton);
                }
            }
        }
    }

    /// <summary>
    /// Locks the main menu while the load screen is open. CloseLoadScreen is the matching call that
    /// unlocks it and returns focus to New Game.
    /// </summary>
    public void OpenLoadScreen()
    {
        audioSource.PlayOneShot(startSound);
        loadScreen.GetComponent<LoadMenu>().OpenLoadScreen();
        EventSystem.current.SetSelectedGameObject(null);
        locked = true;
        loadScreen.SetActive(true);
    }

    public void CloseLoadScreen()
    {
        // Clears LoadMenu's loadScreenActive flag before hiding the object.
        loadScreen.GetComponent<LoadMenu>().loadScreenActive = false;
        loadScreen.SetActive(false);
        EventSystem.current.SetSelectedGameObject(newGameButton);
        audioSource.PlayOneShot(cancelSound);
        locked = false;
    }

    public void ControlTypeButton()
    {
        if (!locked)
        {
            settingsManager.controlType = !settingsManager.controlType;
            audioSource.PlayOneShot(startSound, 1);
            locked = true;
            StartCoroutine(DoubleTabBlock());
        }
    }

    /// <summary>
    /// The one-second wait keeps Cancel and the settings redraw off while the menu song starts.
    /// </summary>
    IEnumerator StartingMenu()
    {
        musicPlayer.PlayMenuSong();
        yield return new WaitForSeconds(1);
        fadeIsActive = false;
    }

    /// <summary>
    /// Sets fadeIsActive and the Fade bool, waits one second, stops the music, waits another
    /// second, then loads Stockroom01.
    /// </summary>
    IEnumerator StartingNewGame()
    {
        audioSource.PlayOneShot(startSound, 1);
        fadeIsActive = true;
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1);
        musicPlayer.StopMusic();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Stockroom01");
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Same sequence as StartingNewGame, ending with the StoryIntroVideo scene.
    /// </summary>
    IEnumerator StartingPrologue()
    {
        audioSource.PlayOneShot(startSound, 1);
        fadeIsActive = true;
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1);
        musicPlayer.StopMusic();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("StoryIntroVideo");
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Stops the music at once, then quits after the two-second fade.
    /// </summary>
    IEnumerator QuitingGame()
    {
        musicPlayer.StopMusic();
        fadeIsActive = true;
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(2);
        Application.Quit();
    }

    /// <summary>
    /// Clears locked after 0.1 s; each caller sets locked itself before starting this.
    /// </summary>
    IEnumerator DoubleTabBlock()
    {
        yield return new WaitForSeconds(0.1f);
        locked = false;
    }

    /// <summary>
    /// Acts only when the first joystick name contains xbox (in any case) and the game is not
    /// running as the macOS player. buttonView toggles between 0 and 1. The Xbox view also shows
    /// controllerTypeButton and hides noControllerOverlay, and the custom view does the reverse.
    /// Only the view changes, not settingsManager.buttonMapping.
    /// </summary>
    public void ButtonTypeSwitch()
    {
        string[] controllers = Input.GetJoystickNames();

        if (controllers.Length > 0 && controllers[0].ToLower().Contains("xbox") && Application.platform != RuntimePlatform.OSXPlayer)
        {
            EventSystem.current.SetSelectedGameObject(null);
            buttonView++;
            if (buttonView > 1)
            {
                buttonView = 0;
            }
            if (buttonView == 1)
            {
                xboxButton.SetActive(true);
                xboxBackground.SetActive(true);
                customButton.SetActive(false);
                customBackground.SetActive(false);
                controllerTypeButton.SetActive(true);
                noControllerOverlay.SetActive(false);

            }
            else if (buttonView == 0)
            {
                xboxButton.SetActive(false);
                xboxBackground.SetActive(false);
                customButton.SetActive(true);
                customBackground.SetActive(true);
                controllerTypeButton.SetActive(false);
                noControllerOverlay.SetActive(true);
            }
            if (buttonView == 1)
            {
                EventSystem.current.SetSelectedGameObject(xboxButton);
            }
            else if (buttonView == 0)
            {
                EventSystem.current.SetSelectedGameObject(customButton);
            }
        }
    }
    //Xbox control type option
    public void XboxControlTypeSwitch()
    {
        settingsManager.xboxType = !settingsManager.xboxType;
        if (!settingsManager.xboxType)
        {
            settingsManager.SetAnalog();

        }
        else
        {
            settingsManager.SetDpad();
        }
    }
    public void PlaySubmitSound()
    {
        audioSource.PlayOneShot(startSound);
        print("played submit sound");
    }

    /// <summary>
    /// Does nothing on the macOS player. Otherwise it sets mapping 1 and rewrites every key binding
    /// to the default controller layout, with Reload and Special unbound and the directions on the
    /// arrow keys. The keyBind button labels are rewritten to match, with the directions shown as
    /// the first and second axis. horizontalAxis and verticalAxis are set to 1 and -2.
    /// </summary>
    public void SetDefaultXboxControls()
    {

        if (Application.platform != RuntimePlatform.OSXPlayer)
        {
            settingsManager.buttonMapping = 1;
            audioSource.PlayOneShot(startSound);
            print("Set to default xbox");

            settingsManager.keys["Action"] = KeyCode.JoystickButton0;
            settingsManager.keys["Cancel"] = KeyCode.JoystickButton1;
            settingsManager.keys["Sprint"] = KeyCode.JoystickButton2;
            settingsManager.keys["SwitchWeapon"] = KeyCode.JoystickButton3;
            settingsManager.keys["Aim"] = KeyCode.JoystickButton5;
            settingsManager.keys["Submit"] = KeyCode.JoystickButton7;
            settingsManager.keys["Select"] = KeyCode.JoystickButton6;
            settingsManager.keys["Reload"] = KeyCode.None;
            settingsManager.keys["Special"] = KeyCode.None;
            settingsManager.keys["Up"] = KeyCode.UpArrow;
            settingsManager.keys["Down"] = KeyCode.DownArrow;
            settingsManager.keys["Left"] = KeyCode.LeftArrow;
            settingsManager.keys["Right"] = KeyCode.RightArrow;
            settingsManager.customHorizontalAxis = "1stAxis";
            settingsManager.customVerticalAxis = "2ndAxis";
            settingsManager.horizontalAxis = 1;
            settingsManager.verticalAxis = -2;

            keyBind.action.GetComponentInChildren<Text>().text = "JS_Button0";
            keyBind.sprint.GetComponentInChildren<Text>().text = "JS_Button2";
            keyBind.cancel.GetComponentInChildren<Text>().text = "JS_Button1";
            keyBind.switchWeapon.GetComponentInChildren<Text>().text = "JS_Button3";
            keyBind.aim.GetComponentInChildren<Text>().text = "JS_Button5";
            keyBind.submit.GetComponentInChildren<Text>().text = "JS_Button7";
            keyBind.select.GetComponentInChildren<Text>().text = "JS_Button6";
            keyBind.special.GetComponentInChildren<Text>().text = "None";
            keyBind.reload.GetComponentInChildren<Text>().text = "None";
            keyBind.upButton.GetComponentInChildren<Text>().text = "2ndAxis-";
            keyBind.downButton.GetComponentInChildren<Text>().text = "2ndAxis+";
            keyBind.leftButton.GetComponentInChildren<Text>().text = "1stAxis-";
            keyBind.rightButton.GetComponentInChildren<Text>().text = "1stAxis+";
        }
    }

    /// <summary>
    /// Switches to mapping 0 without touching settingsManager.keys, so the previous bindings stay
    /// in place.
    /// </summary>
    public void SetCustomControls()
    {
        settingsManager.buttonMapping = 0;
        audioSource.PlayOneShot(startSound);
    }

    /// <summary>
    /// Expects consoleType of at least 1; for example, consoleType 2 activates
    /// consoleControlsScreen[1]. Depth 10 lets Cancel close the screen.
    /// </summary>
    public void OpenConsoleButtonScreen()
    {
        audioSource.PlayOneShot(startSound);
        consoleControlsScreen[ settingsManager.consoleType - 1 ].SetActive(true);
        menuDepth = 10;
    }

    /// <summary>
    /// Hides the screen picked by the same consoleType - 1 index that OpenConsoleButtonScreen used.
    /// </summary>
    void CloseConsoleButtonScreen()
    {
        audioSource.PlayOneShot(cancelSound);
        consoleControlsScreen[ settingsManager.consoleType - 1 ].SetActive(false);
    }
}
