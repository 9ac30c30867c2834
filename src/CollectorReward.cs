/*
 * When collectorsRetreated is exactly 3 at scene start, moves item to a fixed position.
 */
using UnityEngine;

public class CollectorReward : MonoBehaviour {

    public Transform item;
	// Use this for initialization
	void Start () {
		if(ProgressManager.instance.data.collectorsRetreated ==3)
        {
            item.position = new Vector3(2.104f, 0.059f, -0.155f);
        }
	}
}
