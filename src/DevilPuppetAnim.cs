/*
 * Forwards GetPresent calls to the assigned DevilShop's LookForPresent.
 */
using UnityEngine;

public class DevilPuppetAnim : MonoBehaviour
{
	public DevilShop devilShop;

	public void GetPresent()
	{
		devilShop.LookForPresent();
	}
}
