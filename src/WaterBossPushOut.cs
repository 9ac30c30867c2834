/*
 * When the boss enters this trigger it is moved to z 12 with x capped at -15, so x 3 becomes -15
 * while x -20 stays.
 */
using UnityEngine;

public class WaterBossPushOut : MonoBehaviour
{
	public Transform boss;

	private void OnTriggerEnter(Collider other)
	{
		if(other.transform == boss)
        {
			float x = boss.position.x;

			if(x > -15f)
            {
				x = -15f;
            }

			boss.position = new Vector3(x, boss.transform.position.y, 12f);
        }
	}
}
