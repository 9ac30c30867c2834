/*
 * Loads ending subtitles from the TextAsset that matches settings.language. Once StartSubtitles is
 * called, it shows four fixed lines of that text on a timer. Language 3 gets the Japanese font in
 * normal style; every other value uses the standard font in bold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndingVideoSubs : MonoBehaviour {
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

        // The chosen text is split on '\n' into lines. A language outside 0 to 3 leaves lines as
        // set in the Inspector.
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
    }

    public void StartSubtitles()
    {
        StartCoroutine(Subtitles());
    }

    public void StopSubtitles()
    {
        StopAllCoroutines();
        subtitles.text = " ";
    }

    /// <summary>
    /// Indices 292 to 295 require the chosen text to have at least 296 lines. The lines appear 10,
    /// 12.4, 58.4 and 63.4 s after the start, and the last one stays until StopSubtitles.
    /// </summary>
    IEnumerator Subtitles()
    {
        yield return new WaitForSeconds(10f);
        subtitles.text = lines[292];
        yield return new WaitForSeconds(2.4f);
        subtitles.text = lines[293];
        yield return new WaitForSeconds(46f);
        subtitles.text = lines[294];
        yield return new WaitForSeconds(5);
        subtitles.text = lines[295];
    }
}
