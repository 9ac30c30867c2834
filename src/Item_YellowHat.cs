/*
 * Makes the yellow hat usable from the key menu. The steps match the wooden book except for the
 * Interaction call. UseItem locks the key menu, drops its current selection and zeroes the item's
 * rotation. The coroutine then fades the screen and plays the sound. After 0.25 seconds it
 * triggers the hat action and closes the menu.
 */
using UnityEngine;
using System.Collections;

public class Item_YellowHat : KeyItemFunction
{
	private Interaction interact;
	private Animator fadeControl;
	private ProgressManager progress;
	
	void Start()
	{
		interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
		fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
		progress = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<ProgressManager>();
	}
	
	void Update()
	{
		
		if(!selected && myTitle.activeSelf == true)
		{
			myTitle.SetActive(false);
		}
		if(selected == true && myTitle.activeSelf == false)
		{
			myTitle.SetActive(true);
			
		}
		
	}
	
	public override void UseItem()
	{
		keyMenuScreen.GetComponent<KeysMenuV2>().locked = true;
		keyMenuScreen.GetComponent<KeysMenuV2>().currentSelectedItem = null;
		gameObject.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		StartCoroutine(UseMenuItem());
	}
	
	IEnumerator UseMenuItem()
	{
		fadeControl.SetBool("Fade", true);
		GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>().PlayOneShot(mySound, 0.8f);
		yield return new WaitForSeconds(0.25f);
		// Clearing selected first stops Update from reactivating the title once it is hidden.
		selected = false;
		interact.UseYellowHat();
		keyMenuScreen.SetActive(false);
		myTitle.SetActive(false);
	}
}
