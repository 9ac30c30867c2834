/*
 * Runs the player's in-game menus each frame. It opens the interaction menu on the Submit key and
 * the pause menu on Select or Escape. While any of three menu backgrounds is shown it swaps the
 * scene ambient colour for a dark grey, and it adds frame time to the saved playtime. Update
 * relies on the scene references that Start looks up by tag, name and path, so Start must have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class EquipmentMenu: MonoBehaviour
{
    private GameObject rayPoint;
    private Interaction interaction;

    public Canvas playerUI;

    public bool canOpenMenu;

    public bool disablePauseMenu;

    public bool charlotteIsActive;

    TextBoxManager textBox;

    public bool buttonLock;

    Settings settings;

    PauzeGame pauze;

    /// <summary>
    /// Ambient sky colour used while a menu background is visible; sceneAmbientColor is put back
    /// once all three are hidden.
    /// </summary>
    Color standardColor = new Color (0.13333f, 0.13333f, 0.13333f);
    public GameObject pauseMenu;
    public bool pauseMenuIsActive;
    public GameObject resumeButton;

    public GameObject equipmentMenuBackground;
    public GameObject keyMenuBackground;
    public GameObject statsMenuBackground;
    public Color sceneAmbientColor;

    Scene currentScene;

    GameObject equipmentIconHolder;

    AlisaAttributes attributes;
    Animator anim;

    public PuppetShopMenu shopMenu;

    // Use this for initialization
    void Start()
    {
        rayPoint = GameObject.FindGameObjectWithTag("RayCastPoint");
        interaction = rayPoint.GetComponent<Interaction>();
        charlotteIsActive = false;
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        equipmentIconHolder = GameObject.Find("PlayerUIHolder/PlayerUI/EquipmentIconHolder");
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        anim = attributes.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        currentScene = SceneManager.GetActiveScene();

        // Set every frame so the canvas follows whatever camera is currently main, which can
        // change after a scene load.
        playerUI.worldCamera = Camera.main;

        // Submit opens the menu only when the menu is allowed and unlocked, the game is not
        // soft-paused, the boss and voice flags are off, and jumpState is 0.
        if (canOpenMenu && Input.GetKeyDown(settings.keys["Submit"]) && !buttonLock && pauze.softPauzed == false && ProgressManager.instance.data.boss04Active == false && ProgressManager.instance.data.floraVoicePlaying == false && attributes.jumpState == 0)
        {
            // Also blocks opening while base layer 0 plays any of these six action states.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Magic") && !anim.GetCurrentAnimatorStateInfo(0).IsName("Slide") && !anim.GetCurrentAnimatorStateInfo(0).IsName("Dodge") && !anim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand") && !anim.GetCurrentAnimatorStateInfo(0).IsName("Ramming") && !anim.GetCurrentAnimatorStateInfo(0).IsName("RamAttack"))
            {
                interaction.OpenMenu();
            }
        }

        // An active text box forces canOpenMenu off; nothing in this class sets it back to true.
        if (textBox.isActive == true)
        {
            canOpenMenu = false;
        }

        TurnOnPauseMenu();

            // Compared before assigning, so RenderSettings is written only when the colour
            // actually has to change.
            if (equipmentMenuBackground.activeSelf == false && keyMenuBackground.activeSelf == false && statsMenuBackground.activeSelf == false)
            {

                if (RenderSettings.ambientSkyColor != sceneAmbientColor)
                {
                    RenderSettings.ambientSkyColor = sceneAmbientColor;
                }
            }
            else if (equipmentMenuBackground.activeSelf == true || keyMenuBackground.activeSelf == true || statsMenuBackground.activeSelf == true)
            {
                if (RenderSettings.ambientSkyColor != standardColor)
                {
                    RenderSettings.ambientSkyColor = standardColor;
                }
            }

        // Playtime is not counted in the StartQuestion scene.
        if (SceneManager.GetActiveScene().name != "StartQuestion")
        {
            PlayTime();
        }

    }

    /// <summary>
    /// Opens the pause menu with a hard pause and gives the resume button UI focus so keyboard or
    /// pad navigation starts there.
    /// </summary>
    void TurnOnPauseMenu()
    {
        if (pauseMenuIsActive == false && canOpenMenu == true && pauze.softPauzed == false && ProgressManager.instance.data.floraVoicePlaying == false && attributes.jumpState == 0)
        {
            // Escape works alongside whatever key is bound to Select.
            if (Input.GetKeyDown(settings.keys["Select"]) || Input.GetKeyDown(KeyCode.Escape))
            {
                canOpenMenu = false;
                pauseMenu.SetActive(true);
                pauze.HardPauzeOn();
                pauseMenuIsActive = true;
                EventSystem.current.SetSelectedGameObject(resumeButton);
            }
        }
        // If the equipment icons are showing while the pause menu is up, they are hidden and the
        // pause steps are applied again.
        if (pauseMenuIsActive == true && equipmentIconHolder.activeSelf == true)
        {
            equipmentIconHolder.SetActive(false);
            canOpenMenu = false;
            pauseMenu.SetActive(true);
            pauze.HardPauzeOn();
            pauseMenuIsActive = true;
            EventSystem.current.SetSelectedGameObject(resumeButton);
        }
    }

    /// <summary>
    /// pauseMenuIsActive is never cleared in this class, so playtime resumes only when other code
    /// resets it.
    /// </summary>
    void PlayTime()
    {
        if (pauseMenuIsActive == false)
        {
            ProgressManager.instance.data.playtime += Time.deltaTime;
        }
    }
}
