/*
 * Keeps `hideThis` and up to three optional extras inactive while `activeObject` is active, and
 * turns them back on when it is not. Only the state of `hideThis` decides whether anything is
 * toggled.
 */
using UnityEngine;

public class HideObject : MonoBehaviour
{
    public GameObject activeObject;
    public GameObject hideThis;
    public GameObject hideThisExtra;
    public GameObject hideThisExtra2;
    public GameObject hideThisExtra3;

    void Update()
    {
        //turn off renderer of hideObject so that green plasma can't be seen beyond sliding doors
        if (activeObject.activeSelf && hideThis.activeSelf)
        {
            hideThis.SetActive(false);
            // The extras may be left unassigned. Null ones are skipped, but `activeObject` and
            // `hideThis` must both be set.
            if (hideThisExtra != null)
            {
                hideThisExtra.SetActive(false);
            }
            if (hideThisExtra2 != null)
            {
                hideThisExtra2.SetActive(false);
            }
            if (hideThisExtra3 != null)
            {
                hideThisExtra3.SetActive(false);
            }
        }
        else if (!activeObject.activeSelf && !hideThis.activeSelf)
        {
            hideThis.SetActive(true);
            if (hideThisExtra != null)
            {
                hideThisExtra.SetActive(true);
            }
            if (hideThisExtra2 != null)
            {
                hideThisExtra2.SetActive(true);
            }
            if (hideThisExtra3 != null)
            {
                hideThisExtra3.SetActive(true);
            }
        }
    }
}
