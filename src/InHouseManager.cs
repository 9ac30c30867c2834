using UnityEngine;
using UnityEngine.UI;

public class InHouseManager : MonoBehaviour
{
    public Animator jeanAnim;
    public Animator oldmanAnim;
    public Canvas subtitleHolder;
    Text subtitles;
    public AudioSource voiceSource;
    /// <summary>
    /// Starts negative so the first subtitle window (above 1.5) opens about four seconds after the
    /// scene starts. For example, -2.5 + 4.0 = 1.5.
    /// </summary>
    public float timer = -2.5f;

    public TextAsset theTextEnglish;
    public TextAsset theTextFrench;
    public TextAsset theTextItalian;
    public TextAsset theTextJapanese;
    /// <summary>
    /// Filled by splitting the chosen text asset on '\n'. Any line kept with a trailing '\r' is
    /// shown as it is. A language outside 0 to 3 leaves whatever the inspector assigned.
    /// </summary>
    public string[] lines;
    private Settings settings;
    PauzeGame pauze;

    /// <summary>
    /// The inspector values of these fields are overwritten in `Start` with screens found under the
    /// `PlayerUI` object.
    /// </summary>
    public GameObject UI01;
    public GameObject UI02;
    public GameObject UI03;
    public GameObject UI04;
    public GameObject UI05;

    public bool dialogueEnded;
    public GameObject dialogueBoxJean;
    public GameObject dialogueBoxOldman;

    private AudioSource audioSource;
    public AudioClip so;
    public AudioClip youTheOnlyOne;
    public AudioClip whereAreNeighbours;
    public AudioClip whatAboutYou;
    public AudioClip whyYouStay;
    public AudioClip ISee;
    public AudioClip evenChurch;
    public AudioClip whatDoYouDo;
    public AudioClip alright;
    public AudioClip IllLeaveYou;
    public AudioClip thankYouForTime;
    public AudioClip beOnOurWay;
    public AudioClip everyoneWent;
    public AudioClip tooOld;
    public AudioClip exactly;
    public AudioClip justSomeReading;

    private WeaponControl weapon;

    public Font standardFont;
    public Font japaneseFont;

    // Start is called before the first frame update
    void Start()
    {
        // Sent before any other setup, at the same time as the talk values set below.
        jeanAnim.SetTrigger("Skip");

        // Takes the first `Text` under the subtitle canvas. Every subtitle line and font change
        // goes to that one component.
        subtitles = (Text)subtitleHolder.GetComponentInChildren<Text>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        UI01 = GameObject.FindWithTag("PlayerUI").transform.Find("EquipmentScreen").gameObject;
        UI02 = GameObject.FindWithTag("PlayerUI").transform.Find("KeysScreen").gameObject;
        UI03 = GameObject.FindWithTag("PlayerUI").transform.Find("MapScreen").gameObject;
        UI04 = GameObject.FindWithTag("PlayerUI").transform.Find("StatsScreen").gameObject;
        UI05 = GameObject.FindWithTag("PlayerUI").transform.Find("PauseMenuBackground").gameObject;

        if (settings.language == 0)
        {
            lines = theTextEnglish.text.Split('\n');
        }
        if (settings.language == 1)
        {
            lines = theTextFrench.text.Split('\n');
        }
        if (settings.language == 2)
        {
            lines = theTextItalian.text.Split('\n');
        }
        if (settings.language == 3)
        {
            lines = theTextJapanese.text.Split('\n');
        }

        // Talk value 1 is the state both characters start in. `ShowSubtitles` later switches each
        // between 1 and 2, and ends Jean at 0.
        oldmanAnim.SetInteger("Talk", 1);
        jeanAnim.SetInteger("Talk", 1);

        audioSource = GetComponent<AudioSource>();

        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame, so the subtitle canvas follows whichever camera is currently tagged
        // main.
        subtitleHolder.worldCamera = Camera.main;

        //timer +- animation and voice length
        if (!UI01.activeSelf && !UI02.activeSelf && !UI03.activeSelf && !UI04.activeSelf && !UI05.activeSelf)
        {
            // The timer grows only while every menu is closed, so opening a menu freezes the
            // conversation at its current point.
            timer += 1f * Time.deltaTime;
            ShowSubtitles();

            if (!audioSource.isPlaying)
            {
                // Unpausing here resumes a clip that was paused when a menu opened.
                audioSource.UnPause();
            }

            if (!subtitleHolder.isActiveAndEnabled)
            {
                subtitleHolder.enabled = true;
            }
        }
        else if (UI01.activeSelf || UI02.activeSelf || UI03.activeSelf || UI04.activeSelf || UI05.activeSelf)
        {
            if (subtitleHolder.isActiveAndEnabled)
            {
                subtitleHolder.enabled = false;
            }

            if (audioSource.isPlaying)
            {
                audioSource.Pause();
            }
        }

        // Forced off every frame, so the player cannot aim at any point during the conversation.
        if (weapon.canAim)
        {
            weapon.canAim = false;
        }

        // Japanese (language 3) uses its own font in normal style. Every other language uses the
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
    }

    /// <summary>
    /// Each window is checked every frame. A subtitle line is rewritten on each frame inside its
    /// window and stays on screen until a later window replaces it. A clip starts only when voice
    /// setting 0 is on and nothing is already playing. Once a clip starts, `isPlaying` keeps the
    /// rest of the window from starting it again. If the previous clip is still playing when a
    /// window opens, that window's clip can start on a later frame of the window or be missed
    /// entirely.
    /// </summary>
    void ShowSubtitles()
    {
        if (timer > 1.5f && timer < 1.9f)
        {
            subtitles.text = lines[52];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(so, 1f);
            }
        }

        // This clip follows on from the previous one without a new subtitle line.
        if (timer > 2f && timer < 3.5f && !audioSource.isPlaying && settings.voice == 0)
        {
            audioSource.PlayOneShot(youTheOnlyOne, 1f);
        }

        // The gap after 3.5 leaves the previous subtitle on screen while the old man's clips play
        // out.
        if (timer > 5.5f && timer < 6f)
        {
            subtitles.text = lines[53];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(whereAreNeighbours, 1f);
            }
        }

        if (timer > 7.6f && timer < 8f)
        {
            subtitles.text = lines[54];
        }

        // Talk value 2 on the old man plays alongside his voiced lines. Switching him back to 1 at
        // 16.8 ends that stretch.
        if (timer > 8.3f && timer < 8.8f)
        {
            subtitles.text = lines[55];
            oldmanAnim.SetInteger("Talk", 2);
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(everyoneWent);
            }
        }

        if (timer > 11f && timer < 12.5f)
        {
            subtitles.text = lines[56];
        }

        if (timer > 14f && timer < 14.5f)
        {
            subtitles.text = lines[57];
        }

        if (timer > 16.8f && timer < 17.3f)
        {
            subtitles.text = lines[58];
            oldmanAnim.SetInteger("Talk", 1);
        }

        if (timer > 17.5f && timer < 17.9f)
        {
            subtitles.text = lines[59];
            jeanAnim.SetInteger("Talk", 2);
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(whatAboutYou, 1f);
            }
        }

        if (timer > 19f && timer < 19.5f && !audioSource.isPlaying && settings.voice == 0)
        {
            audioSource.PlayOneShot(whyYouStay, 1f);
        }

        if (timer > 20.6f && timer < 21f)
        {
            subtitles.text = lines[60];
        }

        // The double literals 21.2 and 26.2 below compare the float timer as a double and behave
        // the same as the float windows.
        if (timer > 21.2 && timer < 21.8f)
        {
            subtitles.text = lines[61];
            oldmanAnim.SetInteger("Talk", 2);
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(tooOld);
            }
        }

        if (timer > 24f && timer < 24.5f)
        {
            subtitles.text = lines[62];
            oldmanAnim.SetInteger("Talk", 1);
        }

        if (timer > 25f && timer < 25.5f)
        {
            subtitles.text = lines[63];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(ISee, 1f);
            }
        }

        if (timer > 26.2 && timer < 26.7f)
        {
            subtitles.text = lines[64];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(evenChurch, 1f);
            }
        }

        if (timer > 28f && timer < 28.5f)
        {
            subtitles.text = lines[65];
        }

        // This window lasts a full second, unlike most others, which last 0.4 to 0.5 s.
        if (timer > 28.6f && timer < 29.6f)
        {
            subtitles.text = lines[66];
            oldmanAnim.SetInteger("Talk", 2);
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(exactly);
            }
        }

        if (timer > 30.75f && timer < 31.2f)
        {
            subtitles.text = lines[67];
        }

        if (timer > 32.6f && timer < 33f)
        {
            subtitles.text = lines[68];
        }

        if (timer > 34.5f && timer < 35f)
        {
            subtitles.text = lines[69];
            oldmanAnim.SetInteger("Talk", 1);
        }

        if (timer > 35.1f && timer < 35.6f)
        {
            subtitles.text = lines[70];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(whatDoYouDo, 1f);
            }
        }

        if (timer > 38.2f && timer < 38.7f)
        {
            subtitles.text = lines[71];
            jeanAnim.SetInteger("Talk", 1);
        }

        if (timer > 39.6f && timer < 40f)
        {
            subtitles.text = lines[72];
            oldmanAnim.SetInteger("Talk", 2);
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(justSomeReading);
            }
        }

        if (timer > 43.6f && timer < 44f)
        {
            subtitles.text = lines[73];
        }

        if (timer > 48f && timer < 48.5f)
        {
            subtitles.text = lines[74];
            oldmanAnim.SetInteger("Talk", 1);
        }

        if (timer > 49.4f && timer < 50f)
        {
            subtitles.text = lines[75];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(alright, 1f);
            }
        }

        if (timer > 51.5f && timer < 52f)
        {
            subtitles.text = lines[76];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(IllLeaveYou, 1f);
            }
        }

        if (timer > 53.5f && timer < 54f)
        {
            subtitles.text = lines[77];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(thankYouForTime, 1f);
            }
        }

        if (timer > 55.5f && timer < 56f)
        {
            subtitles.text = lines[78];
            if (!audioSource.isPlaying && settings.voice == 0)
            {
                audioSource.PlayOneShot(beOnOurWay, 1f);
            }
        }

        if (timer > 57.8f && timer < 58.2f)
        {
            subtitles.text = lines[79];
            jeanAnim.SetInteger("Talk", 0);
        }

        if (timer > 58.6f && !dialogueEnded)
        {
            dialogueEnded = true;
            dialogueBoxJean.SetActive(false);
            dialogueBoxOldman.GetComponent<ActivateTextAtLine>().startLine = 199;
            dialogueBoxOldman.GetComponent<ActivateTextAtLine>().endLine = 199;
        }
    }
}
