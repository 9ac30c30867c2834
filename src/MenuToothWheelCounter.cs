/*
 * Each frame, writes currentToothWheels from the progress data into the counter Text, left-padded
 * with zeros to four digits. Start caches AlisaAttributes from the Player-tagged object.
 */
using UnityEngine.UI;
using UnityEngine;

public class MenuToothWheelCounter : MonoBehaviour {
    AlisaAttributes attributes;

    public Text counter;
    
    private void Start()
    {
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
    }
    void Update()
    {
        // The range branches give, for example, 7 → 0007, 42 → 0042 and 512 → 0512. Values of 1000
        // and above print as is, so 12345 shows five digits.
        if (ProgressManager.instance.data.currentToothWheels < 10)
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
        if (ProgressManager.instance.data.currentToothWheels > 999)
        {
            counter.text = ProgressManager.instance.data.currentToothWheels.ToString();
        }
    }
}
