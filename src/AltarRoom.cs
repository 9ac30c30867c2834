/*
 * On scene start, sets the saved boss04Defeated value to 1 when it is still 0; any other value is
 * left unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AltarRoom : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(ProgressManager.instance.data.boss04Defeated ==0)
        {
            ProgressManager.instance.data.boss04Defeated = 1;
        }
	}
}
