/*
 * Holds game options and key bindings, loading them from PlayerPrefs in Start and writing them
 * back in SaveSettings. Every frame, Update applies v-sync and the frame-rate cap, mirrors the
 * real fullscreen state, wraps out-of-range indices and reapplies the resolution. LateUpdate
 * records the UI selection, and the next Update's ClickFix restores it while a mouse button is
 * held. Bindings live in keys by action name and are stored as KeyCode names; axes are kept as
 * signed ints, and WhatAxis derives their name strings. The Start*, Reset and Set* methods rewrite
 * bindings or axes to presets, and only some of them save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;

public class Settings : MonoBehaviour
{
    public bool showFPS;
    public bool showTips;
    public bool vsync;
    public bool fullscreen;
    public int language;
    public int voice;
    public enum Voice { English = 0 }
    public int resolution;
    public bool rendering;
    public int buttonMapping;
    public int horizontalAxis;
    public int verticalAxis;
    public int keyboardAlt;
    public string customHorizontalAxis;
    public string customVerticalAxis;
    public int display;
    public bool controlType;
    /// <summary>
    /// The UI selection as of the last LateUpdate; ClickFix puts it back while a mouse button is
    /// down.
    /// </summary>
    GameObject currentSelected;
    /// <summary>
    /// LanguageStartScreen skips straight to the menu when this loads as true, and sets it the
    /// first time it shows the prompt.
    /// </summary>
    public bool newSettings;
	public bool xboxType;
    public int musicVolume;
    public int consoleType;

    /// <summary>
    /// Frame-rate cap, applied only while v-sync is off.
    /// </summary>
    private int frameRate = 240;
    /// <summary>
    /// Maps action name to bound key and is filled by LoadButtons with thirteen entries. The
    /// presets overwrite entries through the indexer, and SaveSettings writes each one as a
    /// PlayerPrefs string under its action name.
    /// </summary>
    public Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>();

    private void Start()
    {
        // The order matters: LoadButtons fills the axis ints that WhatAxis turns into axis names.
        LoadSettings();
        LoadButtons();
        WhatAxis();
    }

    private void Update()
    {
        if (vsync == true && QualitySettings.vSyncCount != 1) // if v-sync is enabled, enable vsync if not already
        {
            // In the MachineRoom scene the v-sync count is left alone, both when enabling and when
            // disabling.
            if (SceneManager.GetActiveScene().name != "MachineRoom")
            {
                QualitySettings.vSyncCount = 1;
            }
        }
        if (vsync == false)
        {
            if (QualitySettings.vSyncCount != 0 )//if v-sync is disabled, disable vsync if not already
            {
                if (SceneManager.GetActiveScene().name != "MachineRoom")
                {
                    QualitySettings.vSyncCount = 0;
                }
            }
            Application.targetFrameRate = frameRate;//target 240 frame rate
        }

        // Copied from the real screen state every frame, so SetResolution below keeps the current
        // window mode.
        if (Screen.fullScreen == true)//if the game's mode is fullscreen, set the value to true
        {
            fullscreen = true;
        }
        else
        {
            fullscreen = false;
        }

		// Indices past their last option wrap to 0, e.g. language 4 or resolution 10 becomes 0; a
		// negative musicVolume becomes 4.
		if(language > 3)
		{
		    language = 0;
		}

		if(voice > 1)
		{
		    voice = 0;
		}

		if(resolution > 9)
		{
		  resolution = 0;
		}

        if (musicVolume < 0)
        {
            musicVolume = 4;
        }
		
        SetResolution();
        // ClickFix here uses the selection that LateUpdate stored during the previous frame.
        ClickFix();
    }
	void LateUpdate()
	{
        ClickFixer();
	}

    /// <summary>
    /// Booleans are stored as 1 or 0, and key bindings as KeyCode names. The axis name strings are
    /// never stored; they are rebuilt from the saved ints.
    /// </summary>
    public void SaveSettings(){//Save all the current settings
        PlayerPrefs.SetInt("FPS", (showFPS ? 1 : 0));
        PlayerPrefs.SetInt("VSync", (vsync ? 1 : 0));
        PlayerPrefs.SetInt("Tips", (showTips ? 1 : 0));
        PlayerPrefs.SetInt("Language", language);
        PlayerPrefs.SetInt("Voice", voice);
        PlayerPrefs.SetInt("Resolution", resolution);
        PlayerPrefs.SetInt("Controls", (controlType ? 1 : 0));
        PlayerPrefs.SetInt("Rendering", (rendering ? 1 : 0));
        PlayerPrefs.SetInt("MusicVolume", (musicVolume));
        PlayerPrefs.SetInt("NewSettings", (newSettings ? 1 : 0));
        SaveAxis();

        foreach (KeyValuePair<string, KeyCode> entry in keys)
        {
            PlayerPrefs.SetString(entry.Key, entry.Value.ToString());
        }
        PlayerPrefs.Save();
        print("saved");
    }
    public void SaveAxis(){//Save currently used axis'
        PlayerPrefs.SetInt("HorizontalAxis", horizontalAxis);
        PlayerPrefs.SetInt("VerticalAxis", verticalAxis);
        PlayerPrefs.SetInt("KeyboardAlt", keyboardAlt);
        // Refreshes the axis name strings from the ints being saved.
        WhatAxis();
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Defaults when a pref is missing: v-sync and tips on, volume 4, newSettings off (the first start asks for a language).
    /// </summary>
    public void LoadSettings(){//Load all the settings
        showFPS = (PlayerPrefs.GetInt("FPS", 0) == 0 ? false : true);
        vsync = (PlayerPrefs.GetInt("VSync", 1) == 0 ? false : true);
        showTips = (PlayerPrefs.GetInt("Tips", 1) == 0 ? false : true);
        language = PlayerPrefs.GetInt("Language", 0);
        voice = PlayerPrefs.GetInt("Voice", 0);
        resolution = PlayerPrefs.GetInt("Resolution", 0);
        controlType = (PlayerPrefs.GetInt("Controls", 0) == 0 ? false : true);
        rendering = (PlayerPrefs.GetInt("Rendering", 0) == 0 ? false : true);
        musicVolume = PlayerPrefs.GetInt("MusicVolume", 4);
        newSettings = (PlayerPrefs.GetInt("NewSettings", 0) == 0 ? false : true);
    }

    /// <summary>
    /// Stored strings go through Enum.Parse, so a value that isn't a KeyCode name throws. Since Add
    /// rejects keys that already exist, this can run only once per instance; later changes go
    /// through the indexer.
    /// </summary>
    public void LoadButtons(){
        //Load Custom Buttons
        keys.Add("Action", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Action", KeyCode.LeftControl.ToString())));
        keys.Add("Cancel", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Cancel", KeyCode.Backspace.ToString())));
        keys.Add("Sprint", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Sprint", KeyCode.LeftShift.ToString())));
        keys.Add("SwitchWeapon", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SwitchWeapon", KeyCode.Tab.ToString())));
        keys.Add("Aim", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Aim", KeyCode.Space.ToString())));
        keys.Add("Submit", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Submit", KeyCode.Return.ToString())));
        keys.Add("Select", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Select", KeyCode.Escape.ToString())));
        keys.Add("Reload", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Reload", KeyCode.R.ToString())));
        keys.Add("Special", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Special", KeyCode.CapsLock.ToString())));
        keys.Add("Up", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Up", KeyCode.UpArrow.ToString())));
        keys.Add("Down", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Down", KeyCode.DownArrow.ToString())));
        keys.Add("Left", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Left", KeyCode.LeftArrow.ToString())));
        keys.Add("Right", (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Right", KeyCode.RightArrow.ToString())));
        horizontalAxis = PlayerPrefs.GetInt("HorizontalAxis", 0);
        verticalAxis = PlayerPrefs.GetInt("VerticalAxis", 0);
        keyboardAlt = PlayerPrefs.GetInt("KeyboardAlt", 0);
    }

    /// <summary>
    /// Maps the absolute value 1–12 to "1stAxis" through "12thAxis", e.g. -2 gives "2ndAxis", so
    /// the sign survives only in the int. 0 gives "28thAxis", and any other value leaves the
    /// previous string in place.
    /// </summary>
    public void WhatAxis(){//What custom axis are currently used
        if(horizontalAxis == 1 || horizontalAxis == -1){
            customHorizontalAxis = "1stAxis";
        }
        if(horizontalAxis == 2 || horizontalAxis == -2){
            customHorizontalAxis = "2ndAxis";
        }
        if(horizontalAxis == 3 || horizontalAxis == -3){
            customHorizontalAxis = "3rdAxis";
        }
        if(horizontalAxis == 4 || horizontalAxis == -4){
            customHorizontalAxis = "4thAxis";
        }
        if(horizontalAxis == 5 || horizontalAxis == -5){
            customHorizontalAxis = "5thAxis";
        }
        if(horizontalAxis == 6 || horizontalAxis == -6){
            customHorizontalAxis = "6thAxis";
        }
        if(horizontalAxis == 7 || horizontalAxis == -7){
            customHorizontalAxis = "7thAxis";
        }
        if(horizontalAxis == 8 || horizontalAxis == -8){
            customHorizontalAxis = "8thAxis";
        }
        if(horizontalAxis == 9 || horizontalAxis == -9){
            customHorizontalAxis = "9thAxis";
        }
        if(horizontalAxis == 10 || horizontalAxis == -10){
            customHorizontalAxis = "10thAxis";
        }
        if(horizontalAxis == 11 || horizontalAxis == -11){
            customHorizontalAxis = "11thAxis";
        }
        if(horizontalAxis == 12 || horizontalAxis == -12){
            customHorizontalAxis = "12thAxis";
        }



        if(verticalAxis == 1 || verticalAxis == -1){
            customVerticalAxis = "1stAxis";
        }
        if(verticalAxis == 2 || verticalAxis == -2){
            customVerticalAxis = "2ndAxis";
        }
        if(verticalAxis == 3 || verticalAxis == -3){
            customVerticalAxis = "3rdAxis";
        }
        if(verticalAxis == 4 || verticalAxis == -4){
            customVerticalAxis = "4thAxis";
        }
        if(verticalAxis == 5 || verticalAxis == -5){
            customVerticalAxis = "5thAxis";
        }
        if(verticalAxis == 6 || verticalAxis == -6){
            customVerticalAxis = "6thAxis";
        }
        if(verticalAxis == 7 || verticalAxis == -7){
            customVerticalAxis = "7thAxis";
        }
        if(verticalAxis == 8 || verticalAxis == -8){
            customVerticalAxis = "8thAxis";
        }
        if(verticalAxis == 9 || verticalAxis == -9){
            customVerticalAxis = "9thAxis";
        }
        if(verticalAxis == 10 || verticalAxis == -10){
            customVerticalAxis = "10thAxis";
        }
        if(verticalAxis == 11 || verticalAxis == -11){
            customVerticalAxis = "11thAxis";
        }
        if(verticalAxis == 12 || verticalAxis == -12){
            customVerticalAxis = "12thAxis";
        }

        if(verticalAxis == 0){//If no valid axis is active, move it away
            customVerticalAxis = "28thAxis";
        }
        if(horizontalAxis == 0){//If no valid axis is active, move it away
            customHorizontalAxis = "28thAxis";
        }
    }
    void SetResolution(){//Check for change in resolution
        // Each index maps to a 4:3 size, with index 0 at 640x480, and only the height is compared.
        // For example, index 4 on a 1080-high screen calls SetResolution(1024,768,fullscreen),
        // while a 768-high screen of any width is left alone.
        if(resolution == 0 && Screen.height != 480){
            Screen.SetResolution(640,480,fullscreen);//Reallocate resolution if the setting isnt used
        }
        if(resolution == 1 && Screen.height != 600){
            Screen.SetResolution(800,600,fullscreen);
        }
        if(resolution == 2 && Screen.height != 624){
            Screen.SetResolution(832,624,fullscreen);
        }
        if(resolution == 3 && Screen.height != 720){
            Screen.SetResolution(960,720,fullscreen);
        }
        if(resolution == 4 && Screen.height != 768){
            Screen.SetResolution(1024,768,fullscreen);
        }
        if(resolution == 5 && Screen.height != 864){
            Screen.SetResolution(1152,864,fullscreen);
        }
        if(resolution == 6 && Screen.height != 900){
            Screen.SetResolution(1200,900,fullscreen);
        }
        if(resolution == 7 && Screen.height != 960){
            Screen.SetResolution(1280,960,fullscreen);
        }
        if(resolution == 8 && Screen.height != 1050){
            Screen.SetResolution(1400,1050,fullscreen);
        }
        if(resolution == 9 && Screen.height != 1080){
            Screen.SetResolution(1440,1080,fullscreen);
        }
    }
    /// <summary>
    /// While any of mouse buttons 0–6 is held, puts back the selection from the last LateUpdate, so
    /// a click's change to the keyboard or controller focus is reverted.
    /// </summary>
    void ClickFix(){//Prevents clicks
        if (Input.GetMouseButton(0)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(1)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(2)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(3)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(4)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(5)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
        if (Input.GetMouseButton(6)){
            EventSystem.current.SetSelectedGameObject(currentSelected);
        }
    }
	void ClickFixer(){
		// Runs in LateUpdate, after Update's click check, so the stored value is what the next
		// frame restores.
		if(EventSystem.current.currentSelectedGameObject != currentSelected){
            currentSelected = EventSystem.current.currentSelectedGameObject;
        }
	}
    /// <summary>
    /// Unlike StartSetToDefault, this also zeroes the axes (WhatAxis would then give "28thAxis"),
    /// but it saves nothing.
    /// </summary>
    public void ResetToDefaultButtons(){//Default Custom Controls
        keys["Action"] = KeyCode.LeftControl;
        keys["Cancel"] = KeyCode.Backspace;
        keys["Sprint"] = KeyCode.LeftShift;
        keys["SwitchWeapon"] = KeyCode.Tab;
        keys["Aim"] = KeyCode.Space;
        keys["Submit"] = KeyCode.Return;
        keys["Select"] = KeyCode.Escape;
        keys["Reload"] = KeyCode.R;
        keys["Special"] = KeyCode.CapsLock;
        keys["Up"] = KeyCode.UpArrow;
        keys["Down"] = KeyCode.DownArrow;
        keys["Left"] = KeyCode.LeftArrow;
        keys["Right"] = KeyCode.RightArrow;
        horizontalAxis = 0;
        verticalAxis = 0;
        keyboardAlt = 0;
    }
	/// <summary>
	/// Resets only the key bindings and leaves the axis ints as they are, then saves everything.
	/// </summary>
	public void StartSetToDefault(){//Default Custom Controls
        keys["Action"] = KeyCode.LeftControl;
        keys["Cancel"] = KeyCode.Backspace;
        keys["Sprint"] = KeyCode.LeftShift;
        keys["SwitchWeapon"] = KeyCode.Tab;
        keys["Aim"] = KeyCode.Space;
        keys["Submit"] = KeyCode.Return;
        keys["Select"] = KeyCode.Escape;
        keys["Reload"] = KeyCode.R;
        keys["Special"] = KeyCode.CapsLock;
        keys["Up"] = KeyCode.UpArrow;
        keys["Down"] = KeyCode.DownArrow;
        keys["Left"] = KeyCode.LeftArrow;
        keys["Right"] = KeyCode.RightArrow;

        SaveSettings();
    }

	/// <summary>
	/// buttonMapping is set on every platform, but the bindings, axes and saves happen only off the
	/// macOS player. Reload and Special become KeyCode.None, directions stay on the arrow keys, and
	/// the axes get the analog pair (1, -2).
	/// </summary>
	public void StartSetToXbox(){//Default Xbox Controls
        buttonMapping = 1;
        if(Application.platform != RuntimePlatform.OSXPlayer)
        {
            keys["Action"] = KeyCode.JoystickButton0;
            keys["Cancel"] = KeyCode.JoystickButton1;
            keys["Sprint"] = KeyCode.JoystickButton2;
            keys["SwitchWeapon"] = KeyCode.JoystickButton3;
            keys["Aim"] = KeyCode.JoystickButton5;
            keys["Submit"] = KeyCode.JoystickButton7;
            keys["Select"] = KeyCode.JoystickButton6;
            keys["Reload"] = KeyCode.None;
            keys["Special"] = KeyCode.None;
            keys["Up"] = KeyCode.UpArrow;
            keys["Down"] = KeyCode.DownArrow;
            keys["Left"] = KeyCode.LeftArrow;
            keys["Right"] = KeyCode.RightArrow;
            customHorizontalAxis = "1stAxis";
            customVerticalAxis = "2ndAxis";
            horizontalAxis = 1;
            verticalAxis = -2;
            
            // SaveAxis re-derives the same names through WhatAxis, and SaveSettings then runs
            // SaveAxis again.
            SaveAxis();
            SaveSettings();
        }
    }
    /// <summary>
    /// Sets the (6, 7) axis pair that CheckControlType reads as xboxType true. Nothing is saved
    /// here, and on macOS nothing changes.
    /// </summary>
    public void SetDpad(){//Axis settings
        if(Application.platform != RuntimePlatform.OSXPlayer)
        {
            customHorizontalAxis = "6thAxis";
            customVerticalAxis = "7thAxis";
            horizontalAxis = 6;
            verticalAxis = 7;
        }
    }

    /// <summary>
    /// The same pair StartSetToXbox writes, which CheckControlType reads as xboxType false; this
    /// method does not save it.
    /// </summary>
    public void SetAnalog(){//Axis settings
        customHorizontalAxis = "1stAxis";
        customVerticalAxis = "2ndAxis";
        horizontalAxis = 1;
        verticalAxis = -2;
    }

	public void CheckControlType(){
		// Matches only the nine button bindings StartSetToXbox writes, not the arrow keys, and
		// only off macOS. Inside, (1, -2) gives xboxType false and (6, 7) gives true; any other
		// axis pair, or any binding mismatch, leaves buttonMapping and xboxType unchanged.
		if(Application.platform != RuntimePlatform.OSXPlayer && keys["Action"] == KeyCode.JoystickButton0 && keys["Cancel"] == KeyCode.JoystickButton1 && keys["Sprint"] == KeyCode.JoystickButton2 && keys["SwitchWeapon"] == KeyCode.JoystickButton3 && keys["Aim"] == KeyCode.JoystickButton5 && keys["Submit"] == KeyCode.JoystickButton7 && keys["Select"] == KeyCode.JoystickButton6 && keys["Reload"] == KeyCode.None && keys["Special"] == KeyCode.None)
        {
			if(horizontalAxis == 1 && verticalAxis == -2)
			{
				buttonMapping = 1;
				xboxType = false;
			}
			else if(horizontalAxis == 6 && verticalAxis == 7)
			{
				buttonMapping = 1;
				xboxType = true;
			}
		}
	}
}
