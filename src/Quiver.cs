/*
 * Shows the bolts object while sigwardBolts_Total is above zero and hides it at zero or below,
 * changing the active state only when it differs.
 */
using UnityEngine;

public class Quiver : MonoBehaviour
{
    public GameObject bolts;

    // Update is called once per frame
    void Update()
    {
        if (ProgressManager.instance.data.sigwardBolts_Total <= 0 && bolts.activeSelf == true)
        {
            bolts.SetActive(false);
        }
        else if (ProgressManager.instance.data.sigwardBolts_Total > 0 && bolts.activeSelf == false)
        {
            bolts.SetActive(true);
        }
    }
}
