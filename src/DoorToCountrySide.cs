using UnityEngine;

public class DoorToCountrySide : MonoBehaviour {

    public InHouseManager manager;

    public bool readyToLeave;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Latches to true once the house dialogue ends and never resets.
        if (readyToLeave==false && manager.dialogueEnded ==true )
        {
            readyToLeave = true;
        }
	}
}
