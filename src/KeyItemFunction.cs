/*
 * Holds state shared by key-menu items. UseItem does nothing until a subclass overrides it.
 */
using UnityEngine;

public class KeyItemFunction : MonoBehaviour {
	
	public GameObject myTitle;
	public bool selected;
	public AudioClip mySound;
	public GameObject keyMenuScreen;
	
	public virtual void UseItem()
	{
		
	}
}
