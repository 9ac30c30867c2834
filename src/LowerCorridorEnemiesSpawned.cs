/*
 * When the saved waterCreaturesActive flag is set at scene start, moves the four assigned enemies
 * to fixed positions at one shared height; otherwise they keep their scene positions.
 */
using UnityEngine;

public class LowerCorridorEnemiesSpawned : MonoBehaviour {

	public Transform enemy01;
	public Transform enemy02;
	public Transform enemy03;
	public Transform enemy04;
	// Use this for initialization
	void Start () {
		if (ProgressManager.instance.data.waterCreaturesActive) {
			enemy01.position = new Vector3(-3.911f, -11.194f, -15.564f);
			enemy02.position = new Vector3(-6.51f, -11.194f, -8.55f);
			enemy03.position = new Vector3(-8.166f, -11.194f, -0.644f);
			enemy04.position = new Vector3(-14.92f, -11.194f, -7.92f);
		}
	}

}
