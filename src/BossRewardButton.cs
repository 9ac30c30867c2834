/*
 * Each frame, checks save progress in ProgressManager against buttonType and, once the matching
 * condition holds, gives the button its unselected sprite with a selected highlight and sets
 * buttonActive. Start must run first to build the sprite state that gets copied.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossRewardButton : MonoBehaviour
{
	public Sprite buttonUnselected;
	public Sprite buttonSelected;

	/// <summary>
	/// Picks which progress check in Update applies, from 1 to 4; any other value never matches.
	/// </summary>
	public int buttonType;

	Button button;
	Image image;

	SpriteState spriteState;

	public bool buttonActive;

	void Start ()
	{
		button = GetComponent<Button>();
		image = GetComponent<Image>();

		spriteState.highlightedSprite = buttonSelected;
		spriteState.pressedSprite = buttonUnselected;
		spriteState.disabledSprite = buttonUnselected;
	}

	void Update()
	{
		if(ProgressManager.instance.data.boss02Defeated && buttonType == 1)
		{
			ChangeSprite();
		}
		else if(ProgressManager.instance.data.boss03Defeated && buttonType == 2)
		{
			ChangeSprite();
		}
		else if(ProgressManager.instance.data.boss04Defeated > 1 && buttonType == 3)
		{
			ChangeSprite();
		}
		else if(ProgressManager.instance.data.newGamePlus > 0 && buttonType == 4)
		{
			ChangeSprite();
		}
	}

	void ChangeSprite()
	{
		// Each field is written only when it differs, so calls after the first match change
		// nothing.
		if(image.sprite != buttonUnselected)
		{
			image.sprite = buttonUnselected;
		}
		if(button.spriteState.highlightedSprite != buttonSelected)
		{
			button.spriteState = spriteState;
			print("changed sprite state");
		}
		if(!buttonActive)
		{
			buttonActive = true;
		}
	}
}
