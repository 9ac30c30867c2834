/*
 * Opens the scene's TextBoxManager on a fixed line range, using the text asset that matches the
 * current language. Awake caches the Settings component and a text box. ActivateText finds the box
 * again and sets its scrolling and subtitle flags. It then reloads the box's script, writes
 * startLine and endLine into it and enables it, so both fields must be set before the call.
 */
using UnityEngine;

public class ActivateTextAtLine : MonoBehaviour 
{
	private Settings settings;
	public TextAsset theText;
	public TextAsset theTextFrench;
	public TextAsset theTextItalian;
	public TextAsset theTextJapanese;
	public int startLine;
	public int endLine;
	/// <summary>
	/// Overwritten in Awake and again on each ActivateText call, so a value assigned in the
	/// Inspector is not kept.
	/// </summary>
	public TextBoxManager theTextBox;
	public bool scrollingText;
	public bool subtitles;

	// Use this for initialization
	void Awake ()
	{
		settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();
		theTextBox = FindObjectOfType<TextBoxManager>();
	}

	public void ActivateText()
	{
		if (scrollingText) 
		{
			theTextBox = FindObjectOfType<TextBoxManager>();
			// This branch only clears the flag. With subtitles true, the scrolling branch leaves
			// isSubtitles as it was.
			if(!subtitles)
				theTextBox.isSubtitles = false;
			theTextBox.isScrollingText = true;

			// For language 1 to 3 with no asset assigned, or any value outside 0 to 3, no branch
			// reloads, so the box keeps whichever script it last held.
			if(settings.language == 0)
				theTextBox.ReloadScript (theText);
			else if(settings.language == 1 && theTextFrench != null)
				theTextBox.ReloadScript (theTextFrench);
			else if(settings.language == 2 && theTextItalian != null)
				theTextBox.ReloadScript (theTextItalian);
			else if(settings.language == 3 && theTextJapanese != null)
				theTextBox.ReloadScript (theTextJapanese);

			theTextBox.currentLine = startLine;
			theTextBox.endAtLine = endLine;
			theTextBox.EnableTextBox ();
		}
		if (!scrollingText) 
		{
			theTextBox = FindObjectOfType<TextBoxManager>();
			theTextBox.isScrollingText = false;

			if(settings.language == 0)
				theTextBox.ReloadScript (theText);
			else if(settings.language == 1 && theTextFrench != null)
				theTextBox.ReloadScript (theTextFrench);
			else if(settings.language == 2 && theTextItalian != null)
				theTextBox.ReloadScript (theTextItalian);
			else if(settings.language == 3 && theTextJapanese != null)
				theTextBox.ReloadScript (theTextJapanese);

			theTextBox.currentLine = startLine;
			theTextBox.endAtLine = endLine;
			if(subtitles)
			{
				theTextBox.isSubtitles = true;
			}
			else
			{
				theTextBox.isSubtitles = false;
			}
			theTextBox.EnableTextBox ();
		}
	}
}
