/*
 * Keeps a tooth-wheel counter panel up to date and slides it in and out along x. FlashOverlay
 * slides it in to x 250 for three seconds, after which it returns to x 390; an active interaction
 * also sends it back. Its y follows the quick UI: -152 when that UI is shown and -218 when it is
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToothwheelsQuickUI : MonoBehaviour
{
    private AlisaAttributes attributes;
    public Text counter;
    private RectTransform myTransform;
    private bool active;
    public bool returningPos;
    private Interaction interact;

    public GameObject quickUI;
    private QuickUIController quickUIController;

    private void Start()
    {
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        myTransform = this.gameObject.GetComponent<RectTransform>();
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        quickUIController = quickUI.GetComponent<QuickUIController>();
    }

    private void Update()
    {
        UpdateCounter();
        ReturnToPosition();

        if (interact.interactionIsActive)
        {
            returningPos = true;
        }

        if (active)
        {
            if (myTransform.localPosition.x != 250f)
            {
                // Moves at 2000 units per second, so the 140-unit slide from 390 to 250 takes
                // about 0.07 seconds.
                myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, new Vector3(250f, myTransform.localPosition.y, 0f), 2000f * Time.deltaTime);
            }
            else
            {
                myTransform.localPosition = new Vector3(250f, myTransform.localPosition.y, 0f);
            }
        } 

        if (quickUIController.notHidden)
        {
            if (myTransform.localPosition.y != -152f)
            {
                myTransform.localPosition = new Vector3(myTransform.localPosition.x, -152f, 0);
            }
        }

        if (!quickUIController.notHidden)
        {
            if (myTransform.localPosition.y != -218f)
            {
                myTransform.localPosition = new Vector3(myTransform.localPosition.x, -218f, 0);
            }
        }
    }

    private void UpdateCounter()
    {
        // Pads the count to four digits: 7 shows as 0007, 42 as 0042, and values of 1000 and above
        // are shown without padding.
        if(ProgressManager.instance.data.currentToothWheels < 10)
        {
            counter.text = "000" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        if (ProgressManager.instance.data.currentToothWheels < 100 && ProgressManager.instance.data.currentToothWheels > 9)
        {
            counter.text = "00" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        if (ProgressManager.instance.data.currentToothWheels < 1000 && ProgressManager.instance.data.currentToothWheels > 99)
        {
            counter.text = "0" + ProgressManager.instance.data.currentToothWheels.ToString();
        }
        if (ProgressManager.instance.data.currentToothWheels >= 1000)
        {
            counter.text = ProgressManager.instance.data.currentToothWheels.ToString();
        }
    }

    private void ReturnToPosition()
    {
        if (returningPos)
        {
            if (myTransform.localPosition.x != 390f)
            {
                myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, new Vector3(390f, myTransform.localPosition.y, 0f), 2000f * Time.deltaTime);
            }
            else
            {
                // Once the target is reached, returningPos is cleared so the panel stops moving
                // until another return is requested.
                myTransform.localPosition = new Vector3(390f, myTransform.localPosition.y, 0f); returningPos = false;
            }
        }            
    }

    public void FlashOverlay()
    {
        // Stopping the pending coroutine restarts the three-second timer, so repeated flashes keep
        // the panel out until three seconds after the last one.
        StopAllCoroutines();
        active = true;
        StartCoroutine(DelayDisappear());
    }

    private IEnumerator DelayDisappear(){
        yield return new WaitForSeconds(3f);
        active = false;
        returningPos = true;
    }
}
