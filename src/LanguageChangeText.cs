/*
 * Sets a UI Text's string and font once in Start from the language index on the Settings component
 * of the object tagged PersistenceManager: 0 to 3 pick english, french, italian or japanese, and
 * any other value keeps the current text.
 */
using UnityEngine;
using UnityEngine.UI;



public class LanguageChangeText : MonoBehaviour {
	public string english;

	public string french;
	
	public string italian;
	
	public string japanese;


	Settings settings;

	Text text;
	
	public Font englishFont;
	public Font japaneseFont;
	
	
	/// <summary>
	/// Settings is looked up here so that Start can read it.
	/// </summary>
	void Awake () 
	{
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
		text = GetComponent<Text> ();
		
	}

	void Start () {
		if(settings.language == 0 && text.text != english)
		{
			text.text = english;	
		}
		if(settings.language == 1 && text.text != french)
		{
			text.text = french;	
		}
		if(settings.language == 2 && text.text != italian)
		{
			text.text = italian;
		}
		if(settings.language == 3 && text.text != japanese)
		{
			text.text = japanese;
		}	

		if(settings.language != 3 && text.font != englishFont)
		{
			text.font = englishFont;
		}
		if(settings.language == 3 && text.font != japaneseFont)
		{
			text.font = japaneseFont;
		}

	}
	
	
}
