/*
 * If the treasure has not been taken but the chosen item (straightjacket or crossbow) is already
 * unlocked or found, hides the main treasure item and shows the secondary one instead.
 */
using UnityEngine;

public class TreasureManager : MonoBehaviour
{
    public GameObject mainTreasureItem;
    public GameObject secondaryTreasureItem;
    public int whatTreasure;//0 = straightjacket, 1 = crossbow

	void Start ()
    {
        if (!ProgressManager.instance.data.treasureTaken)
        {
            if ((whatTreasure == 0 && ProgressManager.instance.data.straightJacketUnlocked) 
                || (whatTreasure == 1 && ProgressManager.instance.data.crossbowFound))
            {
                mainTreasureItem.SetActive(false);
                secondaryTreasureItem.SetActive(true);
            }
        }
	}
}
