/*
 * Bobs the object up and down at 0.05 units per second while the game is not paused, reversing
 * once its height passes high.y or low.y. For a 0.1 gap, each sweep takes about two seconds.
 */
using UnityEngine;

public class BottleFloat : MonoBehaviour 
{
	public Vector3 high;
	public Vector3 low;
	private int state = 0;
	private PauzeGame pauze;

	// Use this for initialization
	void Start () 
	{
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
	}

	// Update is called once per frame
	void Update () 
	{
		if(!pauze.pauzed)	
		{
			if(state == 0)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y + (0.05f * Time.deltaTime), transform.position.z);
				if(transform.position.y > high.y)
				{
					state = 1;
				}
			}
			else
			{
				transform.position = new Vector3(transform.position.x, transform.position.y - (0.05f * Time.deltaTime), transform.position.z);
				if(transform.position.y < low.y)
				{
					state = 0;
				}
			}
		}
	}
}
