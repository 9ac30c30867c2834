/*
 * When the saved garden puzzle is done and this spawner is marked afterGardenPuzzle, the first two
 * enemies are moved to fixed positions and headings, and the trigger object is enabled if
 * assigned. The array needs at least two entries.
 */
using UnityEngine;

public class GardenEnemySpawn : MonoBehaviour {
    public GameObject[] enemiesToSpawn;
    public bool afterGardenPuzzle;
    public GameObject triggerCol;

	// Use this for initialization
	void Start () {

        if(ProgressManager.instance.data.gardenPuzzleDone && afterGardenPuzzle)
        {
            enemiesToSpawn[0].transform.position = new Vector3(-15.78f, -4.244f, -6.311f);
            enemiesToSpawn[0].transform.eulerAngles = new Vector3(0, -30.4f, 0);
            enemiesToSpawn[1].transform.position = new Vector3(-15.805f, -4.244f, 2.182f);
            enemiesToSpawn[1].transform.eulerAngles = new Vector3(0, 90.374f, 0);

            if(triggerCol != null)
                triggerCol.SetActive(true);
        }
	}
}
