/*
 * Menu entry with no use action; its title is shown only while it is selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Item_None : KeyItemFunction
{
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
}
