/*
 * Runs a two-slot disc puzzle on a pair of statues. The slot contents live in
 * ProgressManager.instance.data as discSlot01 and discSlot02: 0 for empty, 1 for the Poseidon
 * disc, 2 for the warrior disc and 3 for the solved state. Start rebuilds the scene from those
 * values, the four Set methods place a disc and run PlugSequence, and Update clears the slot of
 * any disc that was deactivated while sitting in a slot. SolutionCheck runs every frame once no
 * placement is in progress, and the warrior disc in slot one with Poseidon in slot two locks both
 * discs, unlocks the door and plays OpenCutscene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockingStatues : MonoBehaviour
{
    private Animator playerAnim;
    private PauzeGame pauze;

    private Transform player;

    public Transform poseidonDiscItem;
    public Transform warriorDiscItem;

    private MeshRenderer poseidonDiscGraphics;
    private MeshRenderer warriorDiscGraphics;

    public GameObject col;

    //locked state
    public Animator spearAnim;
    /// <summary>
    /// True from a Set method until PlugSequence finishes, so SolutionCheck cannot lock the discs
    /// or start the cutscene while the placement pause and animation are still running.
    /// </summary>
    private bool interactionActive;

    //cutsceneCamera
    public GameObject cutsceneCamera;
    public Image statueBackground;
    public Sprite background02;
    public Animator blackbars;
    public Canvas cutsceneCanvas;
    public GameObject mainCamera;
    public ParticleSystem sparks;
    public ParticleSystem sparks2;

    private AudioSource spearsAudio;
    public AudioClip spearsOpenSound;

    public GameObject statueBlock01;
    public GameObject statueBlock02;

    //audio
    public AudioClip placeDisc;

    /// <summary>
    /// World positions of the two slots; Start and the Set methods move a disc onto one of these.
    /// </summary>
    Vector3 discSlotPos01 = new Vector3(6.091f, 4.401f, -9.136f);
    Vector3 discSlotPos02 = new Vector3(6.091f, 4.401f, -6.0153f);

    /// <summary>
    /// Parking spot for discs outside the slots; Update treats a deactivated disc at any other
    /// position as one that was just taken out of a slot.
    /// </summary>
    Vector3 itemHideZone = new Vector3(0f, 0f, 500f);

    void Start()
    {
        
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        pauze = GameObject.FindGameObjectWithTag("PersistenceManager").gameObject.GetComponent<PauzeGame>();

        player = GameObject.FindWithTag("Player").transform;

        poseidonDiscGraphics = poseidonDiscItem.GetComponentInChildren<MeshRenderer>();
        warriorDiscGraphics = warriorDiscItem.GetComponentInChildren<MeshRenderer>();

        // Both discs start parked and invisible, and the saved slot values below bring back only
        // the ones that were placed.
        poseidonDiscItem.position = itemHideZone;
        warriorDiscItem.position = itemHideZone;

        poseidonDiscGraphics.enabled = false;
        warriorDiscGraphics.enabled = false;

        //audio
        spearsAudio = GetComponent<AudioSource>();

        if (ProgressManager.instance.data.discSlot01 == 1)
        {
            poseidonDiscItem.gameObject.SetActive(true);
            poseidonDiscItem.position = discSlotPos01;
            poseidonDiscGraphics.enabled = true;
            poseidonDiscItem.GetComponent<BoxCollider>().enabled = true;
        } 
        else if (ProgressManager.instance.data.discSlot01 == 2 || ProgressManager.instance.data.discSlot01 == 3)
        {
            warriorDiscItem.gameObject.SetActive(true);
            warriorDiscItem.position = discSlotPos01;
            warriorDiscGraphics.enabled = true;
            warriorDiscItem.GetComponent<BoxCollider>().enabled = true;
        }

        // When discSlot01 is 3 the Poseidon disc also goes to slot two, so a solved save shows
        // warrior in slot one and Poseidon in slot two, the layout SolutionCheck accepts.
        if (ProgressManager.instance.data.discSlot02 == 1 || ProgressManager.instance.data.discSlot01 == 3)
        {
            poseidonDiscItem.gameObject.SetActive(true);
            poseidonDiscItem.position = discSlotPos02;
            poseidonDiscGraphics.enabled = true;
            poseidonDiscItem.GetComponent<BoxCollider>().enabled = true;
        }
        else if (ProgressManager.instance.data.discSlot02 == 2)
        {
            warriorDiscItem.gameObject.SetActive(true);
            warriorDiscItem.position = discSlotPos02;
            warriorDiscGraphics.enabled = true;
            warriorDiscItem.GetComponent<BoxCollider>().enabled = true;
        }

        //lockedState

        if (!ProgressManager.instance.data.heavenDoorFromStairsUnlocked)
        {
            // col stays active until the puzzle is solved; SolutionCheck turns it off.
            col.SetActive(true);
        }
        else
        {
            // Already solved: the spear animator is sent to its Skip trigger and the blocks are
            // renamed as SolutionCheck does when solving.
            spearAnim.SetTrigger("Skip");
            statueBlock01.name = "Nope";
            statueBlock02.name = "Nope";
        }

        // Solved discs keep their slots, so their colliders are turned off after the branches
        // above enabled them.
        if(ProgressManager.instance.data.discSlot01 == 3 && ProgressManager.instance.data.discSlot02 == 3)
        {
            poseidonDiscItem.GetComponent<BoxCollider>().enabled = false;
            warriorDiscItem.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void Update()
    {
        // A disc deactivated away from the hide zone was removed from a slot. It is parked and
        // reactivated so this check does not repeat next frame, and any slot holding its value is
        // cleared; e.g. warrior in slot one (discSlot01 == 2) is deactivated, so it moves to the
        // hide zone and discSlot01 becomes 0.
        if (!poseidonDiscItem.gameObject.activeSelf && poseidonDiscItem.position != itemHideZone)
        {
            poseidonDiscItem.position = itemHideZone;
            poseidonDiscItem.gameObject.SetActive(true);
            poseidonDiscItem.GetComponent<BoxCollider>().enabled = true;

            if (ProgressManager.instance.data.discSlot01 == 1)
            {
                ProgressManager.instance.data.discSlot01 = 0;
            }

            if (ProgressManager.instance.data.discSlot02 == 1)
            {
                ProgressManager.instance.data.discSlot02 = 0;
            }
        }

        if (!warriorDiscItem.gameObject.activeSelf && warriorDiscItem.position != itemHideZone)
        {
            warriorDiscItem.position = itemHideZone;
            warriorDiscItem.gameObject.SetActive(true);
            warriorDiscItem.GetComponent<BoxCollider>().enabled = true;

            if (ProgressManager.instance.data.discSlot01 == 2)
            {
                ProgressManager.instance.data.discSlot01 = 0;
            }

            if (ProgressManager.instance.data.discSlot02 == 2)
            {
                ProgressManager.instance.data.discSlot02 = 0;
            }
        }

        //lockedState
        SolutionCheck();
        // Reassigned every frame because OpenCutscene swaps the active camera, and Camera.main
        // follows whichever enabled camera is tagged MainCamera.
        cutsceneCanvas.worldCamera = Camera.main;
    }

    /// <summary>
    /// Records the disc in slot one right away; its mesh and collider are only turned on 0.3
    /// seconds later inside PlugSequence.
    /// </summary>
    public void SetPoseidonDiscAtSlot01()
    {
        interactionActive = true; //  lockedState

        playerAnim.SetBool("isInteracting", true);
        poseidonDiscItem.position = discSlotPos01;
        ProgressManager.instance.data.discSlot01 = 1;
        StartCoroutine(PlugSequence());
    }

    public void SetPoseidonDiscAtSlot02()
    {
        interactionActive = true; // lockedState

        playerAnim.SetBool("isInteracting", true);
        poseidonDiscItem.position = discSlotPos02;
        ProgressManager.instance.data.discSlot02 = 1;
        StartCoroutine(PlugSequence());
    }

    public void SetWarriorDiscAtSlot01()
    {
        interactionActive = true;

        playerAnim.SetBool("isInteracting", true);
        warriorDiscItem.position = discSlotPos01;
        ProgressManager.instance.data.discSlot01 = 2;
        StartCoroutine(PlugSequence());
    }

    public void SetWarriorDiscAtSlot02()
    {
        interactionActive = true; // lockedState

        playerAnim.SetBool("isInteracting", true);
        warriorDiscItem.position = discSlotPos02;
        ProgressManager.instance.data.discSlot02 = 2;
        StartCoroutine(PlugSequence());
    }

    /// <summary>
    /// Keeps the game paused for about 0.8 seconds in total (0.3 + 0.2 + 0.3) and enables the
    /// meshes and colliders of both discs, not only the one just placed.
    /// </summary>
    IEnumerator PlugSequence()
    {
        pauze.pauzeOn();

        yield return new WaitForSeconds(0.3f);

        poseidonDiscGraphics.enabled = true;
        warriorDiscGraphics.enabled = true;

        poseidonDiscItem.GetComponent<BoxCollider>().enabled = true;
        warriorDiscItem.GetComponent<BoxCollider>().enabled = true;

        spearsAudio.PlayOneShot(placeDisc);

        yield return new WaitForSeconds(0.2f);

        // The player's interaction pose ends before the pause is lifted.
        playerAnim.SetBool("isInteracting", false);

        yield return new WaitForSeconds(0.3f);

        pauze.pauzeOff();

        // Clearing this last lets SolutionCheck judge the new slot values on the next Update.
        interactionActive = false; // lockedState
    }

    private void SolutionCheck()
    {
        // Setting both slots to 3 makes this condition false on later frames, so the unlock and
        // cutscene run once, and the 3 values make Start restore the solved layout after a reload.
        if (!interactionActive && ProgressManager.instance.data.discSlot01 == 2 && ProgressManager.instance.data.discSlot02 == 1)
        {
            print("Discs Locked");

            ProgressManager.instance.data.discSlot01 = 3;
            ProgressManager.instance.data.discSlot02 = 3;

            poseidonDiscItem.GetComponent<BoxCollider>().enabled = false;
            warriorDiscItem.GetComponent<BoxCollider>().enabled = false;

            ProgressManager.instance.data.heavenDoorFromStairsUnlocked = true;

            col.SetActive(false);

            // OpenCutscene plays over several seconds while the rest of this block finishes in the
            // same frame.
            StartCoroutine(OpenCutscene());

            statueBlock01.name = "Nope";
            statueBlock02.name = "Nope";

            ProgressManager.instance.data.heavensGateLocked = false;
        }
    }

    /// <summary>
    /// Timed unlock cutscene of about 8.7 seconds (0.3 + 1.5 + 2 + 2 + 0.3 + 0.05 + 1 + 1.25 +
    /// 0.3), with the game paused from the fade-in until just before the end.
    /// </summary>
    private IEnumerator OpenCutscene()
    {
        yield return new WaitForSeconds(0.3f);

        blackbars.SetBool("Fade", true);
        pauze.pauzeOn();

        yield return new WaitForSeconds(1.5f);

        mainCamera.SetActive(false);
        cutsceneCamera.SetActive(true);

        // The capsule collider stays off while the player is moved beside the statues, and comes
        // back on only after pauzeOff.
        player.GetComponent<CapsuleCollider>().enabled = false;

        yield return new WaitForSeconds(2f);

        // Only x and z are set, so the player keeps the current height.
        player.position = new Vector3(8.34f, player.position.y, -6.39f);
        player.eulerAngles = new Vector3(0f, -115f, 0f);

        statueBackground.sprite = background02;

        yield return new WaitForSeconds(2f);

        mainCamera.SetActive(true);
        cutsceneCamera.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        spearAnim.SetTrigger("Open");
        spearsAudio.PlayOneShot(spearsOpenSound);

        yield return new WaitForSeconds(0.05f);
        // sparks plays for one second, then sparks2 emits a single burst of 12 particles.
        sparks.Play();

        yield return new WaitForSeconds(1f);
        sparks.Stop();
        sparks2.Emit(12);

        yield return new WaitForSeconds(1.25f);

        blackbars.SetBool("Fade", false);

        yield return new WaitForSeconds(0.3f);

        pauze.pauzeOff();

        player.GetComponent<CapsuleCollider>().enabled = true;
    }
}
