/*
 * Runs the menu and completion logic of a sliding-block puzzle. While activated, it keeps the game
 * paused, lets Cancel leave key mode or slide mode back to the three buttons, and watches the key
 * piece. The buttons call KeyMoveButton, SlideMoveButton or ExitButton, and each of these hides
 * the menu first. In slide mode SlidePuzzleCursor takes the input, reading slideActive,
 * resetPieces and the audio fields from here. When the key reaches keyEnd the puzzle locks, and
 * the Finished coroutine plays the ending and turns activated off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlidePuzzle : MonoBehaviour, IEventSystemHandler
{
    public GameObject piece01;
    public GameObject piece02;
    public GameObject piece03;
    public GameObject piece04;
    public GameObject piece05;
    public GameObject piece06;
    public GameObject piece07;
    public GameObject piece08;
    public GameObject keyPiece;
    public SlidePuzzleKey slideKeyScript;

    /// <summary>
    /// Local positions of the key for a reset and for a win; the win check compares against keyEnd
    /// with Vector3 ==, which in Unity tolerates tiny float error.
    /// </summary>
    public Vector3 keyStart = new Vector3(-0.5f,0f,1f);
    public Vector3 keyEnd = new Vector3 (0.5f,0f,-1f);

    public GameObject keyButton;
    public GameObject slideButton;
    public GameObject exitButton;

    /// <summary>
    /// Set by KeyMoveButton or SlideMoveButton and cleared by Cancel in Update; while either is
    /// true the three menu buttons stay hidden.
    /// </summary>
    public bool keyActive;
    public bool slideActive;

    public GameObject cursorArrows;

    public bool resetPieces;
    public bool activated;
    public Puzzle01Interaction interactionScript;
    private SlidePuzzleCursor cursor;

    private PauzeGame pauze;
    private Settings settings;

    public ActivateTextAtLine theText;

    /// <summary>
    /// Set once the key reaches keyEnd; it blocks Cancel in both modes and keeps the win branch
    /// from running a second time.
    /// </summary>
    public bool locked;

    public AudioSource audioSource;
    public AudioClip moveBlockSound;
    public AudioClip blockHitSound;
    public AudioClip KeyOutSound;
    public AudioClip moveKeySound;

    /// <summary>
    /// Seconds counted while activated since the last HideButtons call; Finished grants the
    /// fast-solve achievement when this is 60 or less.
    /// </summary>
    private float timer;

    void Start(){
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        audioSource = this.gameObject.GetComponent<AudioSource>();
        settings = GameObject.Find("ScenePersistenceManager").GetComponent<Settings>();

        cursor = cursorArrows.GetComponentInParent<SlidePuzzleCursor>();
        slideKeyScript = keyPiece.GetComponent<SlidePuzzleKey>();
    }
    void Update()
    {
        if(activated)
        {
            // Every frame of the key's KeyOut animation clears the UI selection, so no button is
            // selected during the ending.
            if(slideKeyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("KeyOut"))
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            // Pause is re-applied each frame, so the game stays paused for as long as the puzzle
            // is activated.
            if(pauze.pauzed == false)
            {
                pauze.pauzeOn();
            }

            if(keyActive == true)
            {
                // Cancel is ignored while the key is sliding or moving back, so a key move always
                // finishes before the menu returns.
                if(Input.GetKeyDown(settings.keys["Cancel"]) && !locked && !slideKeyScript.moving && !slideKeyScript.moveBack)
                {
                    if(!slideKeyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("KeyOut"))
                    {
                        keyActive = false;
                        keyButton.SetActive(true);
                        slideButton.SetActive(true);
                        exitButton.SetActive(true);
                        EventSystem.current.SetSelectedGameObject(keyButton);     
                    }              
                }
            }
            if(slideActive == true)
            {
                // Leaving slide mode waits for the cursor's current slide to end, then clears
                // every direction flag and hides each arrow and the arrow group.
                if(Input.GetKeyDown(settings.keys["Cancel"]) && !locked && !cursor.moving)
                {
                    if(!slideKeyScript.anim.GetCurrentAnimatorStateInfo(0).IsName("KeyOut"))
                    {
                        slideActive = false;
                        keyButton.SetActive(true);
                        slideButton.SetActive(true);
                        exitButton.SetActive(true);
                        cursor.up = false;
                        cursor.down = false;
                        cursor.left = false;
                        cursor.right = false;
                        cursor.upArrow.SetActive(false);
                        cursor.downArrow.SetActive(false);
                        cursor.leftArrow.SetActive(false);
                        cursor.rightArrow.SetActive(false);
                        cursorArrows.SetActive(false);
                        EventSystem.current.SetSelectedGameObject(slideButton);             
                    }
                }
            }

            // Win check: lock first so this runs once, start the ending, hide the menu, and turn
            // off the BoxCollider on the interaction object.
            if(keyPiece.transform.localPosition == keyEnd && !locked)
            {
                locked = true;
                StartCoroutine(Finished());
                EventSystem.current.SetSelectedGameObject(null);
                keyButton.SetActive(false);
                slideButton.SetActive(false);
                exitButton.SetActive(false);

                interactionScript.gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            timer += Time.deltaTime;
        }
    }

    public void KeyMoveButton()
    {
        HideButtons();
        keyActive = true;
    }
    public void SlideMoveButton()
    {
        HideButtons();
        slideActive = true;
        cursorArrows.SetActive(true);

    }

    public void ExitButton()
    {
        interactionScript.InteractionEnd();
        interactionScript.startState = false;
        HideButtons();
        activated = false;
    }

    /// <summary>
    /// Shared by all three buttons; it also zeroes timer, so the fast-solve clock counts from the
    /// latest mode choice.
    /// </summary>
    void HideButtons()
    {
        interactionScript.startState = false;
        keyButton.SetActive(false);
        slideButton.SetActive(false);
        exitButton.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);

        timer = 0;
    }
    /// <summary>
    /// Clearing resetPieces releases the cursor, which SlidePuzzleCursor otherwise holds at its
    /// start each frame; Starter then selects keyButton after 0.1 seconds.
    /// </summary>
    public void ShowButtons()
    {
        interactionScript.startState = false;
        keyButton.SetActive(true);
        slideButton.SetActive(true);
        exitButton.SetActive(true);

        print("I showed the buttons");

        resetPieces = false;
        StartCoroutine(Starter());
    }

 

    /// <summary>
    /// Only the key is moved back here; the flag stays true until ShowButtons clears it.
    /// </summary>
    public void ResetPieces()
    {
        print("reset");
        resetPieces = true;
        keyPiece.transform.localPosition = keyStart;
    }

    IEnumerator Starter()
    {
        interactionScript.startState = false;
        interactionScript.textBox.DisableTextBox();
        yield return new WaitForSeconds(0.1f);
        EventSystem.current.SetSelectedGameObject(keyButton);
    }

    /// <summary>
    /// Runs once, from the win check. It grants the achievement if the solve took 60 seconds or
    /// less from the last mode choice, plays the key-out sound, sets the text range and calls the
    /// key's own Finished. After 0.1 seconds it shows the text and sets activated to false, which
    /// stops Update's per-frame work.
    /// </summary>
    IEnumerator Finished()
    {
        if(timer <= 60 && AchievementManager.instance != null)
        {
            AchievementManager.instance.SlidePuzzleFast();
        }

        audioSource.PlayOneShot(KeyOutSound, 1f);

        theText.startLine = 28;
        theText.endLine = 28;

        keyPiece.GetComponent<SlidePuzzleKey>().Finished();
        yield return new WaitForSeconds(0.1f);
        theText.ActivateText();
        activated = false;
    }
}
