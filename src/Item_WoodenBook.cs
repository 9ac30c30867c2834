/*
 * Makes the wooden book usable from the key menu. UseItem locks the menu, clears its selection,
 * resets the item's rotation and starts a coroutine. The coroutine fades the screen and plays the
 * item's sound. After a quarter second it calls Interaction's wooden-book action and hides the
 * menu and title. Update shows the title exactly while the item is selected.
 */
using UnityEngine;
using System.Collections;

public class Item_WoodenBook : KeyItemFunction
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
		// Clearing selected before hiding the title matters, because Update would otherwise switch
		// the title back on the next frame.
		selected = false;
		interact.UseWoodenBook();
		keyMenuScreen.SetActive(false);
		myTitle.SetActive(false);
	}
}
