/*
 * Marks the parent PushCage side (number) the Player enters, resetting currentPos to 0 whenever
 * the Player leaves any side trigger.
 */
using UnityEngine;

public class PushCageTrigger : MonoBehaviour
{
	private PushCage cage;
    public int number;

    void Start()
    {
		cage = GetComponentInParent<PushCage> ();
    }

    private void OnTriggerEnter(Collider col)
    {
		if (col.gameObject.tag == "Player") {
			cage.currentPos = number;
		}
    }

    private void OnTriggerExit(Collider col)
    {
		if (col.gameObject.tag == "Player") {
			cage.currentPos = 0;
		}
    }
}
