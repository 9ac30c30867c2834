/*
 * Records which of three named letter blocks last entered this trigger as 1, 2 or 3; other
 * colliders leave the value unchanged.
 */
using UnityEngine;

public class CheckerBlock : MonoBehaviour {
	public int whatBlock;
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "LetterBlock01")
		{
			whatBlock = 1;
		}
		if(other.gameObject.name == "LetterBlock02")
		{
			whatBlock = 2;
		}
		if(other.gameObject.name == "LetterBlock03")
		{
			whatBlock = 3;
		}
	}
	

}
