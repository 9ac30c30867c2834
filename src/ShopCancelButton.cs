/*
 * Drives one shop menu button: it spins its render object while selected and handles the cancel
 * key. When the button gains selection, it plays a move sound and shows the info panel that
 * matches its GameObject name. The four flags mark buttons inside a shop sub-page: for those,
 * cancel clears the selection and, after a short delay, returns PuppetShopMenu to its main page.
 * On any other button, cancel closes the menu. Update polls EventSystem every frame to keep
 * selected current, and the rotation state follows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopCancelButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{

    PuppetShopMenu shopScript;
    public GameObject shopUI;
    public bool weaponsButton;
    public bool dressesButton;
    public bool itemsButton;
    public bool pierShopButton;

    public GameObject myRenderObj;
    bool rotation;
    bool selected;

    Settings settings;
    AudioSource audioSource;
    public AudioClip moveSelected;
    public AudioClip cancelSelected;

    // Use this for initialization
    void Awake()
    {
        // Awake looks up each dependency once: the shop script under shopUI, the AudioSource on
        // the PlayerUI-tagged object, and the Settings on the object named
        // ScenePersistenceManager.
        shopScript = shopUI.GetComponentInChildren<PuppetShopMenu>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
    }

    // Update is called once per frame
    void Update()
    {

        // Turns at 85 degrees per second about the y axis, scaled by frame time; when the button
        // is not rotating, the rotation is forced back to identity every frame.
        if (rotation)
        {
            myRenderObj.transform.Rotate(0, -85 * Time.deltaTime, 0);
        }
        else
        {
            myRenderObj.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // selected still holds the previous frame's value here, because it is refreshed only
        // further down, so a button must have been selected on an earlier frame to react to
        // cancel.
        if (selected && Input.GetKeyDown(settings.keys["Cancel"]))
        {
            if (weaponsButton || dressesButton || itemsButton || pierShopButton)
            {
                Cancel();
            }
            else if (!shopScript.waitToQuit && !shopScript.saveWait)
            {
                // Buttons outside the sub-pages close the menu only while the shop is neither
                // waiting to quit nor waiting on a save; otherwise the key press is ignored.
                shopScript.CloseMenu();
            }

        }

        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            selected = true;
        }
        else
        {
            selected = false;
        }

        // Only sub-page buttons spin; for every other button rotation stays false and Update holds
        // its render object at identity.
        if (weaponsButton || dressesButton || itemsButton || pierShopButton)
        {
            if (selected)
            {
                rotation = true;
            }
            else
            {
                rotation = false;
            }
        }

    }

    public void Cancel()
    {

        // Clearing the EventSystem selection makes Update treat this button as unselected from the
        // next frame on.
        EventSystem.current.SetSelectedGameObject(null);
        if (myRenderObj != null)
        {
            myRenderObj.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        rotation = false;
        selected = false;
        audioSource.PlayOneShot(cancelSelected, 1);
        // The return to the main page runs 0.02 seconds later through GoBack, not inside this
        // call.
        StartCoroutine(GoBack());

    }

    public void OnSelect(BaseEventData eventData)
    {
        // The move sound plays only if a navigation axis is non-zero at the moment of selection,
        // so selection gained without axis input is silent. keyboardAlt picks the extra axis pair:
        // 0 means the custom axes from Settings, a positive value WASD, a negative value ZQSD.
        if (settings.keyboardAlt == 0)
        {
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis(settings.customHorizontalAxis) != 0 || Input.GetAxis(settings.customVerticalAxis) != 0)
            {
                audioSource.PlayOneShot(moveSelected, 1);
            }
        }

        if (settings.keyboardAlt > 0)
        {
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal_WASD") != 0 || Input.GetAxis("Vertical_WASD") != 0)
            {
                audioSource.PlayOneShot(moveSelected, 1);
            }
        }

        if (settings.keyboardAlt < 0)
        {
            if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal_ZQSD") != 0 || Input.GetAxis("Vertical_ZQSD") != 0)
            {
                audioSource.PlayOneShot(moveSelected, 1);
            }
        }

        // Each info panel is set active only when this GameObject's name matches its slot and
        // inactive otherwise, so selecting a button leaves at most its own panel showing. Example:
        // selecting DressSlot03 shows nurseDress_info and hides the other eighteen, saveInfo
        // included.
        if (gameObject.name == "WeaponSlot01")
        {
            shopScript.blunderbuss_info.SetActive(true);
        }
        else
        {
            shopScript.blunderbuss_info.SetActive(false);
        }
        if (gameObject.name == "WeaponSlot02")
        {
            shopScript.saber_info.SetActive(true);
        }
        else
        {
            shopScript.saber_info.SetActive(false);
        }
        if (gameObject.name == "WeaponSlot03")
        {
            shopScript.M1_info.SetActive(true);
        }
        else
        {
            shopScript.M1_info.SetActive(false);
        }
        if (gameObject.name == "WeaponSlot04")
        {
            shopScript.revolver_info.SetActive(true);
        }
        else
        {
            shopScript.revolver_info.SetActive(false);
        }
        if (gameObject.name == "WeaponSlot05")
        {
            shopScript.shotgun_info.SetActive(true);
        }
        else
        {
            shopScript.shotgun_info.SetActive(false);
        }
        if (gameObject.name == "WeaponSlot06")
        {
            shopScript.rifle_info.SetActive(true);
        }
        else
        {
            shopScript.rifle_info.SetActive(false);
        }

        if (gameObject.name == "DressSlot01")
        {
            shopScript.militaryDress_info.SetActive(true);
        }
        else
        {
            shopScript.militaryDress_info.SetActive(false);
        }
        if (gameObject.name == "DressSlot02")
        {
            shopScript.wetSuit_info.SetActive(true);
        }
        else
        {
            shopScript.wetSuit_info.SetActive(false);
        }
        if (gameObject.name == "DressSlot03")
        {
            shopScript.nurseDress_info.SetActive(true);
        }
        else
        {
            shopScript.nurseDress_info.SetActive(false);
        }
        if (gameObject.name == "DressSlot04")
        {
            shopScript.leatherArmor_info.SetActive(true);
        }
        else
        {
            shopScript.leatherArmor_info.SetActive(false);
        }
        if (gameObject.name == "DressSlot05")
        {
            shopScript.eyeDress_info.SetActive(true);
        }
        else
        {
            shopScript.eyeDress_info.SetActive(false);
        }
        if (gameObject.name == "DressSlot06")
        {
            shopScript.whiteDress_info.SetActive(true);
        }
        else
        {
            shopScript.whiteDress_info.SetActive(false);
        }

        if (gameObject.name == "PistolAmmoButton")
        {
            shopScript.pistolAmmo_info.SetActive(true);
        }
        else
        {
            shopScript.pistolAmmo_info.SetActive(false);
        }
        if (gameObject.name == "M1AmmoButton")
        {
            shopScript.m1Ammo_info.SetActive(true);
        }
        else
        {
            shopScript.m1Ammo_info.SetActive(false);
        }
        if (gameObject.name == "HealItemButton")
        {
            shopScript.healItem_info.SetActive(true);
        }
        else
        {
            shopScript.healItem_info.SetActive(false);
        }

        if (gameObject.name == "BobAmmoButton")
        {
            shopScript.bobAmmo_info.SetActive(true);
        }
        else
        {
            shopScript.bobAmmo_info.SetActive(false);
        }
        if (gameObject.name == "HanzAmmoButton")
        {
            shopScript.hanzAmmo_info.SetActive(true);
        }
        else
        {
            shopScript.hanzAmmo_info.SetActive(false);
        }
        if (gameObject.name == "BoltAmmoButton")
        {
            shopScript.boltAmmo_info.SetActive(true);
        }
        else
        {
            shopScript.boltAmmo_info.SetActive(false);
        }

        if (gameObject.name == "Save_Button")
        {
            shopScript.saveInfo.SetActive(true);
        }
        else
        {
            shopScript.saveInfo.SetActive(false);
        }


    }

    public void OnDeselect(BaseEventData eventData)
    {
        // Stops the spin as soon as selection is lost, without waiting for Update to notice the
        // change.
        myRenderObj.transform.rotation = Quaternion.Euler(0, 0, 0);
        rotation = false;
        selected = false;
    }

    IEnumerator GoBack()
    {

        yield return new WaitForSeconds(0.02f);

        // Only the first flag that is set is acted on, checked in the order weapons, dresses,
        // items, pier shop.
        if (weaponsButton)
        {
            shopScript.WeaponsBackToMain();
        }
        else if (dressesButton)
        {
            shopScript.DressesBackToMain();
        }
        else if (itemsButton)
        {
            shopScript.ItemsBackToMain();
        }
        else if (pierShopButton)
        {
            shopScript.SecondShopBack();
        }
    }

}
