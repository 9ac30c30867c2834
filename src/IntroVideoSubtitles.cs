/*
 * Picks the intro subtitle text by settings.language and sets a matching font. When StartSubtitles
 * runs, it steps through sixteen lines on fixed delays. Start also sets canShowResults on the
 * progress data. StopSubtitles halts the sequence and blanks the text, so calling it mid-sequence
 * leaves the later lines unshown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IntroVideoSubtitles : MonoBehaviour {
    Settings settings;
    public TextAsset theTextEnglish;
    public TextAsset theTextFrench;
    public TextAsset theTextItalian;
    public TextAsset theTextJapanese;

    public string[] lines;
    public Text subtitles;

    public Font standardFont;
    public Font japaneseFont;

    // Use this for initialization
    void Start () {
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();

        // Languages 0 to 3 each select one TextAsset. Any other value keeps the lines set in the
        // Inspector.
        if (settings.language == 0)
        {
            lines = (theTextEnglish.text.Split('\n'));
        }
        if (settings.language == 1)
        {
            lines = (theTextFrench.text.Split('\n'));
        }
        if (settings.language == 2)
        {
            lines = (theTextItalian.text.Split('\n'));
        }
        if (settings.language == 3)
        {
            lines = (theTextJapanese.text.Split('\n'));
        }

        // Only language 3 switches to the Japanese font in normal style; all others get the
        // standard font in bold.
        if (settings.language != 3)
        {
            subtitles.font = standardFont;
            subtitles.fontStyle = FontStyle.Bold;
        }
        else if (settings.language == 3)
        {
            subtitles.font = japaneseFont;
            subtitles.fontStyle = FontStyle.Normal;
        }

        ProgressManager.instance.data.canShowResults = true;
    }

    public void StartSubtitles()
    {
        StartCoroutine(Subtitles());
    }

	public void StopSubtitles()
	{
		// StopAllCoroutines stops every coroutine on this component, which in this class means the
		// Subtitles sequence. The text becomes a single space rather than an empty string.
		StopAllCoroutines();
		subtitles.text = " ";
	}

    /// <summary>
    /// The chosen text needs at least 145 lines. The delays add up, so lines[129] shows at 3 s,
    /// lines[131] at 10.05 s, lines[143] at 43.7 s and lines[144] at 46.7 s after the start.
    /// </summary>
    IEnumerator Subtitles()
    {
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[129];
        yield return new WaitForSeconds(1.45f);
        subtitles.text = lines[130];
        yield return new WaitForSeconds(5.6f);
        subtitles.text = lines[131];
        yield return new WaitForSeconds(2f);
        subtitles.text = lines[132];
		yield return new WaitForSeconds(1.3f);
		subtitles.text = lines[133];
        yield return new WaitForSeconds(2.4f);
        subtitles.text = lines[134];
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[135];
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[136];
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[137];
        yield return new WaitForSeconds(1.75f);
        subtitles.text = lines[138];
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[139];
        yield return new WaitForSeconds(2.2f);
        subtitles.text = lines[140];
        yield return new WaitForSeconds(2.5f);
        subtitles.text = lines[141];
        yield return new WaitForSeconds(2f);
        subtitles.text = lines[142];
        yield return new WaitForSeconds(7.5f);
        subtitles.text = lines[143];
        yield return new WaitForSeconds(3f);
        subtitles.text = lines[144];
    }
}
