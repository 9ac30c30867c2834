/*
 * Menu entry that closes the keys menu through the assigned KeysMenuV2 as soon as it is used, with
 * no fade or delay. Its title shows only while it is selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Item_Return : KeyItemFunction
{
    public KeysMenuV2 keyMenu;

    private void Update()
    {
        if (!selected && myTitle.activeSelf == true)
        {
            myTitle.SetActive(false);
        }

        if (selected && myTitle.activeSelf == false)
        {
            myTitle.SetActive(true);
        }
    }

    public override void UseItem()
    {
        keyMenu.CloseMenuFunction();
    }
}
