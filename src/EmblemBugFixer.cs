/*
 * Activates entries 10 and 14 of the sibling KeyItemList's itemsTotal when saved progress meets
 * that entry's conditions and the entry is still inactive. Check fetches the list, finds the
 * UpperHeaven scene record, then tests both conditions.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmblemBugFixer : MonoBehaviour
{
    KeyItemList itemList;
    int location;
    int count;
    bool upperHeavenChecked;

    private void Start()
    {
    }

    public void Check()
    {
        itemList = gameObject.GetComponent<KeyItemList>();

        count = 0;
        upperHeavenChecked = false;
        // Scans for the UpperHeaven key; after the break, count equals that key's index, which
        // later selects the matching sceneProgressValues record.
        foreach (string key in ProgressManager.instance.data.sceneProgressKeys)
        {
            if (key == "UpperHeaven")
            {
                location = count;
                upperHeavenChecked = true;
                break;
            }

            count++;
        }

        if (ProgressManager.instance.data.discSlot02 != 1 && ProgressManager.instance.data.discSlot01 != 1 && ProgressManager.instance.data.discSlot02 != 3
            && !itemList.itemsTotal[10].activeSelf && ProgressManager.instance.data.boss02Defeated)
        {
            GivePoseidonEmblem();
        }

        // upperHeavenChecked is tested first, so the sceneProgressValues[count] lookup runs only
        // when the key was found; otherwise count has run past the last key.
        if (upperHeavenChecked && ProgressManager.instance.data.discSlot02 != 2 && ProgressManager.instance.data.discSlot01 != 2 && ProgressManager.instance.data.discSlot01 != 3
            && !itemList.itemsTotal[14].activeSelf && !ProgressManager.instance.data.sceneProgressValues[count].items[2])
        {
            GiveWarriorEmblem();
        }
        
    }

    void GivePoseidonEmblem()
    {
        itemList.itemsTotal[10].SetActive(true);
    }

    void GiveWarriorEmblem()
    {
        itemList.itemsTotal[14].SetActive(true);
    }

    System.Collections.IEnumerator CheckWait()
    {
        yield return new WaitForSeconds(3);
        Check();
    }
}
