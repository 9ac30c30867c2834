/*
 * Each frame, element 23 of itemsTotal is active exactly while the saved resurectOrb equals 1. The
 * array needs at least 24 entries.
 */
using UnityEngine;

public class KeyItemList : MonoBehaviour {
	
	public GameObject[] itemsTotal;
	
	void Update()
	{
		if(ProgressManager.instance.data.resurectOrb == 1 && itemsTotal[23].activeSelf == false)
		{
			itemsTotal[23].SetActive (true);
		}
		else if(itemsTotal[23].activeSelf == true && ProgressManager.instance.data.resurectOrb != 1)
		{
			itemsTotal[23].SetActive (false);
		}
	}
}
