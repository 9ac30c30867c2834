/*
 * Spins this object about its own Y axis at 750 degrees per second until the parent crawler dies.
 */
using UnityEngine;

public class RotateBone : MonoBehaviour {

	CrawlerBehaviour controller;

	void Start () {
		controller = GetComponentInParent<CrawlerBehaviour>();
	}

	void Update () {
		if(!controller.enemyIsDead)
			gameObject.transform.Rotate(0, 750.0F * Time.deltaTime, 0, Space.Self);
	}
}
