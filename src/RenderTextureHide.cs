/*
 * Each frame while menu.canOpenMenu is false, this sets a group of camera and preview objects on
 * or off to match which entries of the screens array are showing, so each render-texture source
 * runs only while a screen that shows it is open. The mapping goes by position: screens[0] drives
 * closetObjects, screens[1] or [3] drive keyMenuCam, screens[4] picks between polShop and
 * pierShop, and indices 5 to 15 each drive their own objects. The three slotCams are shared by
 * screens 0, 1 and 3. Every SetActive call is guarded, so it only fires when the object's state
 * actually differs.
 */
using UnityEngine;

public class RenderTextureHide : MonoBehaviour
{
    /// <summary>
    /// Indexed directly from 0 to 15 below, so the array needs at least 16 entries, and their order
    /// fixes which object each screen controls.
    /// </summary>
    public GameObject[] screens;
    public GameObject camCollection;
    public EquipmentMenu menu;
    /// <summary>
    /// Only the first three entries are used; they stay on while any of screens 0, 1 or 3 is
    /// active.
    /// </summary>
    public GameObject[] slotCams;
    public GameObject keyMenuCam;
    public GameObject closetObjects;
    public GameObject polShop;
    public GameObject pierShop;
    public GameObject makeUpCam;
    public GameObject polWeapons;
    public GameObject polItems;
    public GameObject polDresses;
    public GameObject pierRewards;
    public GameObject pierMods;
    public GameObject closetWeapons;
    public GameObject closetDresses;
    public GameObject shopPuppetsCam;

    /// <summary>
    /// Cached in Start from screens[4]; its shopchanged flag picks which shop preview is shown.
    /// </summary>
    private PuppetShopMenu shopMenu;

    void Start()
    {
        shopMenu = screens[4].GetComponent<PuppetShopMenu>();
    }

    void Update()
    {
        // When canOpenMenu is true nothing is touched, so every object keeps the state it had the
        // last frame this block ran.
        if (!menu.canOpenMenu)
        {
            if (screens[0].activeSelf)
            {
                if (!slotCams[0].activeSelf)
                {
                    slotCams[0].SetActive(true); 
                }
                if(!slotCams[1].activeSelf)
                {
                    slotCams[1].SetActive(true);
                }
                if(!slotCams[2].activeSelf)
                {
                    slotCams[2].SetActive(true);
                }
                if(!closetObjects.activeSelf)
                {
                    closetObjects.SetActive(true);
                }
            }
            else
            {

                // Slot cameras are turned off here only if screens 1 and 3 are also closed;
                // otherwise this block and the next would switch them off and back on within the
                // same frame.
                if (!screens[1].activeSelf && !screens[3].activeSelf)
                {
                    if (slotCams[0].activeSelf)
                    {
                        slotCams[0].SetActive(false);
                    }
                    if (slotCams[1].activeSelf)
                    {
                        slotCams[1].SetActive(false);
                    }
                    if (slotCams[2].activeSelf)
                    {
                        slotCams[2].SetActive(false);
                    }

                }

                if (closetObjects.activeSelf)
                {
                    closetObjects.SetActive(false);
                }
            }
            if (screens[1].activeSelf || screens[3].activeSelf) /// drive/keys
            {
                if (!slotCams[0].activeSelf)
                {
                    slotCams[0].SetActive(true);
                }
                if (!slotCams[1].activeSelf)
                {
                    slotCams[1].SetActive(true);
                }
                if (!slotCams[2].activeSelf)
                {
                    slotCams[2].SetActive(true);
                }
                if (!keyMenuCam.activeSelf)
                {
                    keyMenuCam.SetActive(true);
                }
            }
            else
            {
                // Mirror of the earlier check: screens[0] also needs the slot cameras, so they are
                // left on while it is open.
                if (!screens[0].activeSelf)
                {
                    if (slotCams[0].activeSelf)
                    {
                        slotCams[0].SetActive(false);
                    }
                    if (slotCams[1].activeSelf)
                    {
                        slotCams[1].SetActive(false);
                    }
                    if (slotCams[2].activeSelf)
                    {
                        slotCams[2].SetActive(false);
                    }
                }

                if (keyMenuCam.activeSelf)
                {
                    keyMenuCam.SetActive(false);
                }
            }
            // Exactly one of polShop and pierShop is on while screens[4] is open: shopchanged
            // false shows polShop, true shows pierShop. For example, when shopchanged turns true,
            // polShop is switched off and pierShop on in the same frame.
            if (screens[4].activeSelf)
            {
                if (!polShop.activeSelf && !shopMenu.shopchanged)
                {
                    polShop.SetActive(true);
                }
                else if (polShop.activeSelf && shopMenu.shopchanged)
                {
                    polShop.SetActive(false);
                }
                if (!pierShop.activeSelf && shopMenu.shopchanged)
                {
                    pierShop.SetActive(true);
                }
                else if (pierShop.activeSelf && !shopMenu.shopchanged)
                {
                    pierShop.SetActive(false);
                }
            }
            else // all these for the applying puppets to backpack menu
            {
                if (polShop.activeSelf)
                {
                    polShop.SetActive(false);
                }
                if (pierShop.activeSelf)
                {
                    pierShop.SetActive(false);
                }
            }

            // Two screens share makeUpCam, so it is turned off only when screens 5 and 6 are both
            // closed.
            if (screens[5].activeSelf || screens[6].activeSelf)
            {
                if(!makeUpCam.activeSelf)
                {
                    makeUpCam.SetActive(true);
                }
            }
            else
            {
                if(makeUpCam.activeSelf)
                {
                    makeUpCam.SetActive(false);
                }
            }

            if (screens[7].activeSelf)
            {
                if (!polWeapons.activeSelf)
                {
                    polWeapons.SetActive(true);
                }
            }
            else
            {
                if (polWeapons.activeSelf)
                {
                    polWeapons.SetActive(false);
                }
            }

            if (screens[8].activeSelf)
            {
                if (!polDresses.activeSelf)
                {
                    polDresses.SetActive(true);
                }
            }
            else
            {
                if (polDresses.activeSelf)
                {
                    polDresses.SetActive(false);
                }
            }

            if (screens[9].activeSelf)
            {
                if (!polItems.activeSelf)
                {
                    polItems.SetActive(true);
                }
            }
            else
            {
                if (polItems.activeSelf)
                {
                    polItems.SetActive(false);
                }
            }

            if (screens[10].activeSelf)
            {
                if (!pierMods.activeSelf)
                {
                    pierMods.SetActive(true);
                }
            }
            else
            {
                if (pierMods.activeSelf)
                {
                    pierMods.SetActive(false);
                }
            }

            if (screens[11].activeSelf)
            {
                if (!pierRewards.activeSelf)
                {
                    pierRewards.SetActive(true);
                }
            }
            else
            {
                if (pierRewards.activeSelf)
                {
                    pierRewards.SetActive(false);
                }
            }


            // closetWeapons is shared by screens 12 and 13 in the same way.
            if (screens[12].activeSelf || screens[13].activeSelf)
            {
                if (!closetWeapons.activeSelf)
                {
                    closetWeapons.SetActive(true);
                }
            }
            else
            {
                if (closetWeapons.activeSelf)
                {
                    closetWeapons.SetActive(false);
                }
            }

            if (screens[14].activeSelf)
            {
                if (!closetDresses.activeSelf)
                {
                    closetDresses.SetActive(true);
                }
            }
            else
            {
                if (closetDresses.activeSelf)
                {
                    closetDresses.SetActive(false);
                }
            }


            // Last mapping: screens[15] alone controls shopPuppetsCam.
            if (screens[15].activeSelf)
            {
                if (!shopPuppetsCam.activeSelf)
                {
                    shopPuppetsCam.SetActive(true);
                }
            }
            else
            {
                if (shopPuppetsCam.activeSelf)
                {
                    shopPuppetsCam.SetActive(false);
                }
            }
        }
    }
}
