/*
 * Every physics step, sets the Image sprite for the language index in Settings (0 English, 1
 * French, 2 Italian, 3 Japanese). With isButton set, it also gives the Button a new SpriteState
 * whose highlighted sprite matches that language. Because it checks the language every step rather
 * than once, a language change made while the object is active shows up without reloading.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageChangingSprite : MonoBehaviour {

	Settings settings;
    public Sprite normalEnglish;
	public Sprite french;
	public Sprite italian;
	public Sprite japanese;
    Image image;
    Button button;

    public bool isButton = false;
    public Sprite highlightEnglish;
    public Sprite highlightFrench;
    public Sprite highlightItalian;
    public Sprite highlightJapanese;
	
	// Use this for initialization
	void Awake () 
	{
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
		image = GetComponent<Image> ();
        // isButton is read only here, so it must be set before Awake for the Button to be fetched.
        if(isButton == true)
        {
            button = GetComponent<Button>();
        }
	}

    void FixedUpdate()
    {
        if (settings.language == 0 && image.sprite != normalEnglish)
        {
			image.sprite = normalEnglish;	
		}
		if(settings.language == 1 && image.sprite != french)
		{
			image.sprite = french;	
		}
		if(settings.language == 2 && image.sprite != italian)
		{
			image.sprite = italian;	
		}
		if(settings.language == 3 && image.sprite != japanese)
		{
			image.sprite = japanese;	
		}
        if(isButton == true)
        {
            // The SpriteState is built new each step, so its highlighted sprite starts unset. Only
            // the highlight slot is filled, which leaves the pressed and disabled sprites unset.
            SpriteState spritestate = new SpriteState();
            if(settings.language == 0 && spritestate.highlightedSprite != highlightEnglish)
            {
                spritestate.highlightedSprite = highlightEnglish;
                button.spriteState = spritestate;
                button.image.sprite = normalEnglish;
            }
            if (settings.language == 1 && spritestate.highlightedSprite != highlightFrench)
            {
                spritestate.highlightedSprite = highlightFrench;
                button.spriteState = spritestate;
                button.image.sprite = french;
            }
            if (settings.language == 2 && spritestate.highlightedSprite != highlightItalian)
            {
                spritestate.highlightedSprite = highlightItalian;
                button.spriteState = spritestate;
                button.image.sprite = italian;
            }
            if (settings.language == 3 && spritestate.highlightedSprite != highlightJapanese)
            {
                spritestate.highlightedSprite = highlightJapanese;
                button.spriteState = spritestate;
                button.image.sprite = japanese;
            }
        }
	}
}
