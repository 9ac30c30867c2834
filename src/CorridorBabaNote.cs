/*
 * At scene start, hides this object unless the saved babaEscaped flag is true.
 */
using UnityEngine;

public class CorridorBabaNote : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(ProgressManager.instance.data.babaEscaped == false)
        {
            gameObject.SetActive(false);
        }
	}
}
