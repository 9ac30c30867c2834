/*
 * Runs a gear-fitting puzzle through selectable UI buttons. A cursor follows the selected button
 * over four rest spots and four slots. The Action key picks a cog up from its rest spot onto the
 * cursor, drops it back, lowers it into a slot, or pulls a seated cog back up. Update runs the
 * lowering and raising as small state machines (movingDown, movingUp, noFit), and softLock holds
 * back cursor tracking and input until they finish. guiDepth records the open layer (0 main
 * buttons, 1 cog moving, 2 crank), and Cancel steps back one layer. While the crank runs,
 * Rotations spins each cog that extends the chain from slot01 to slot04; with cogXS, cogM, cogS
 * and cogL in slots 01 to 04, a chin piece slides open and KeyOut flies a key out in stages before
 * handing control back to the interactor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class TorsoPuzzle : MonoBehaviour
{
    /// <summary>
    /// Marker that snaps to the selected button's position; a picked-up cog is parented to it, so
    /// the cog travels with the cursor as the selection moves.
    /// </summary>
    public Transform cursor;
    /// <summary>
    /// Each cog has its own rest position, as ResetCogPieces sets: cogL at bottom01, cogM at
    /// bottom02, cogS at bottom03 and cogXS at bottom04.
    /// </summary>
    public Transform cogXS, cogS, cogM, cogL;
    /// <summary>
    /// innerCog01 turns whenever the crank turns, while innerCog02 turns only once the whole chain
    /// is complete.
    /// </summary>
    public Transform innerCog01, innerCog02;
    public Transform crank;

    /// <summary>
    /// Local positions, in this object's space, where fitted cogs end up; Rotations compares the
    /// cogs' localPositions against them to decide which gears mesh.
    /// </summary>
    public Vector3 slot01, slot02, slot03, slot04;
    /// <summary>
    /// Rest positions of the four cogs, also used as the cursor position when the matching bottom
    /// button is selected.
    /// </summary>
    public Vector3 bottom01, bottom02, bottom03, bottom04;

    /// <summary>
    /// Bottom button N picks up or returns the cog that rests at bottomN; it is hidden while that
    /// cog sits in a slot.
    /// </summary>
    public GameObject bottomButton01, bottomButton02, bottomButton03, bottomButton04;
    /// <summary>
    /// Upper button N places the held cog into slotN, or pulls out the cog seated there.
    /// </summary>
    public GameObject upperButton01, upperButton02, upperButton03, upperButton04;

    /// <summary>
    /// True while a cog hangs from the cursor; it decides whether bottom buttons pick up or drop,
    /// and whether upper buttons place or pull.
    /// </summary>
    private bool cogMoving;
    /// <summary>
    /// The cog being carried, lowered or raised; null when nothing is in hand.
    /// </summary>
    private Transform holdingCog;
    /// <summary>
    /// Set while a cog animates or the finished chain runs; while it is true, Update returns before
    /// cursor tracking and input handling.
    /// </summary>
    public bool softLock;
    public bool movingDown;
    public bool movingUp;
    /// <summary>
    /// Marks the current lowering as a cog that does not fit: it descends only until its local y
    /// drops below 0.268, then rises back to the cursor.
    /// </summary>
    public bool noFit;

    private Vector3 lastCogPos;
    /// <summary>
    /// Upper button used last; it is re-selected when a lowering or raising animation ends and when
    /// cog-moving mode opens again.
    /// </summary>
    [HideInInspector]
    public GameObject lastButton;
    
    /// <summary>
    /// Target local position for the lowering animation, set by the upper button that was pressed.
    /// </summary>
    private Vector3 currentSlot;

    //place cogs in the slot it is currently filled Transform
    private Transform cogAtSlot01, cogAtSlot02, cogAtSlot03, cogAtSlot04;
    /// <summary>
    /// Slot bookkeeping: each slot's filled flag and cog reference are set together when a fitting
    /// cog is placed, and cleared together when the cog is pulled out or the puzzle exits.
    /// </summary>
    private bool slot01Filled, slot02Filled, slot03Filled, slot04Filled;
    
    //tells where in the menu the player is
    public int guiDepth;

    /// <summary>
    /// Parent of the bottom and upper buttons, shown only in cog-moving mode.
    /// </summary>
    public GameObject cogButtonSet;

    public GameObject moveCogsButton;
    public GameObject crankButton;
    public GameObject exitButton;

    /// <summary>
    /// While true, Update calls Rotations every frame.
    /// </summary>
    private bool crankActive;
    /// <summary>
    /// True while the CrankStuck jiggle coroutine runs, so Rotations does not start a second one on
    /// top of it.
    /// </summary>
    private bool crankStuck;

    /// <summary>
    /// Debounce flag: it is cleared on each pick-up, drop or opening of cog-moving mode, and
    /// ShortWait restores it 0.1 s later; the bottom-button handlers do nothing while it is false.
    /// </summary>
    private bool buttonReady = true;

    public GameObject chinPiece;

    public GameObject keyObject;
    /// <summary>
    /// Key animation stage: 0 idle, 1 rising out locally, 2 flying to a fixed world point, 3
    /// waiting for Action or Submit.
    /// </summary>
    public int keyDestination;

    public TorsoPuzzleInteract interactor;
    /// <summary>
    /// Makes the closing text start only once, because Rotations reaches that branch on every frame
    /// while the chin moves.
    /// </summary>
    private bool endTextStarted;

    //pauze on and pauze off access
    private PauzeGame pauze;

    /// <summary>
    /// Holds the key bindings that Update and KeyOut look up by name ("Action", "Cancel",
    /// "Submit").
    /// </summary>
    private Settings settings;

    /// <summary>
    /// Animator found under the Player-tagged object; KeyOut sets its isInteracting flag when
    /// handing control back.
    /// </summary>
    private Animator anim;

    /// <summary>
    /// AudioSource taken from the PlayerUI-tagged object and used for every sound here, so Stop in
    /// ExitCrank and Rotations silences whatever it is playing.
    /// </summary>
    private AudioSource audioSource;
    public AudioClip crankAndGears, JawMove, gearConnect, gearNoFit, removeGear, pickUpGear, dropGear, keyOutSound, crankStuckSound;

    // Use this for initialization
    void Awake ()
    {
        // Awake runs only once for this object, so these lookups and the initial selection are not
        // repeated when the puzzle object is enabled again; ExitingPuzzle does the per-visit reset
        // instead.
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        EventSystem.current.SetSelectedGameObject(moveCogsButton);

        // Puts every cog at its rest position before the first frame, so the pick-up checks, which
        // compare z with the bottom positions, succeed.
        ResetCogPieces();

        // The cursor and cog buttons stay hidden until MoveCogsButton opens the cog-moving layer.
        cursor.gameObject.SetActive(false);
        cogButtonSet.SetActive(false);

        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Lowering phase started by FitCog: the cog, now parented to this object, moves toward
        // currentSlot at 0.5 units per second, about 0.0083 units per frame at 60 fps.
        if (movingDown)
        {
            if (!softLock )
            {
                softLock = true;
            }

            holdingCog.localPosition = Vector3.MoveTowards(holdingCog.localPosition, currentSlot,  0.5f * Time.deltaTime);

            // MoveTowards lands exactly on the target once it is within one step, and Vector3 ==
            // tolerates tiny float error, so for a fitting cog this test passes on the last frame
            // of the descent.
            if(holdingCog.localPosition == currentSlot && !noFit)
            {
                movingDown = false;
                softLock = false;
                holdingCog = null;

                // Re-selects the upper button that started the placement.
                EventSystem.current.SetSelectedGameObject(lastButton);

                // Shows each bottom button whose cog sits at its rest position and hides the rest,
                // so a cog seated in a slot offers no return button.
                if (cogL.localPosition == bottom01)
                {
                    bottomButton01.SetActive(true);
                }
                else
                {
                    bottomButton01.SetActive(false);
                }
                if (cogM.localPosition == bottom02)
                {
                    bottomButton02.SetActive(true);
                }
                else
                {
                    bottomButton02.SetActive(false);
                }
                if (cogS.localPosition == bottom03)
                {
                    bottomButton03.SetActive(true);
                }
                else
                {
                    bottomButton03.SetActive(false);
                }
                if (cogXS.localPosition == bottom04)
                {
                    bottomButton04.SetActive(true);
                }
                else
                {
                    bottomButton04.SetActive(false);
                }
                cogMoving = false;

                holdingCog = null;
            }
            else if (holdingCog.localPosition.y < 0.268f && noFit)
            {
                // A non-fitting cog turns back once its local y is below 0.268 and plays the
                // no-fit sound once; noFit stays true until the raising phase reaches the cursor,
                // so the slot cannot be retried meanwhile.
                movingDown = false;
                movingUp = true;

                audioSource.PlayOneShot(gearNoFit);
            }
            
        }
        
        // Raising phase, started by PullCog or a failed fit: the cog moves in world space to the
        // cursor's x and z at a fixed world height of -3.610033, at 0.5 units per second.
        if (movingUp)
        {
            if (!softLock)
            {
                softLock = true;
            }

            holdingCog.position = Vector3.MoveTowards(holdingCog.position, new Vector3(cursor.position.x, -3.610033f, cursor.position.z),  0.5f * Time.deltaTime);

            if (holdingCog.position == new Vector3(cursor.position.x, -3.610033f, cursor.position.z))
            {
                movingUp = false;
                softLock = false;       

                cogMoving = true;
                noFit = false;

                // The cog is parented to the cursor only after it arrives, and from then on it
                // rides along with cursor moves; DisableBottomButtons then leaves only the held
                // cog's own button active.
                holdingCog.parent = cursor;
                DisableBottomButtons();

                EventSystem.current.SetSelectedGameObject(lastButton);
            }
        }

        // Rotations and KeyOut run before the softLock return below, so the crank and key
        // animations keep going while input is locked.
        if (crankActive)
        {
            Rotations();
        }

        if (keyDestination > 0)
        {
            KeyOut();
        }

        // While locked, nothing below runs: no cursor tracking, no Action or Cancel handling and
        // no navigation refresh.
        if (softLock)
        {
            return;
        }

        else if (EventSystem.current.currentSelectedGameObject == bottomButton01 && cursor.localPosition != bottom01)
        {
            // Each selected bottom or upper button snaps the cursor to its matching bottom or slot
            // position; a held cog moves with it because it is parented to the cursor.
            cursor.localPosition = bottom01;
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton02 && cursor.localPosition != bottom02)
        {
            cursor.localPosition = bottom02;
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton03 && cursor.localPosition != bottom03)
        {
            cursor.localPosition = bottom03;
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton04 && cursor.localPosition != bottom04)
        {
            cursor.localPosition = bottom04;
        }

        // The upper-button cases rebuild the slot vector component by component, which compares
        // and assigns the same values as slotN itself.
        if (EventSystem.current.currentSelectedGameObject == upperButton01 && cursor.localPosition != new Vector3(slot01.x, slot01.y, slot01.z))
        {
            cursor.localPosition = new Vector3(slot01.x, slot01.y, slot01.z);
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton02 && cursor.localPosition != new Vector3(slot02.x, slot02.y, slot02.z))
        {
            cursor.localPosition = new Vector3(slot02.x, slot02.y, slot02.z);
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton03 && cursor.localPosition != new Vector3(slot03.x, slot03.y, slot03.z))
        {
            cursor.localPosition = new Vector3(slot03.x, slot03.y, slot03.z);
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton04 && cursor.localPosition != new Vector3(slot04.x, slot04.y, slot04.z))
        {
            cursor.localPosition = new Vector3(slot04.x, slot04.y, slot04.z);
        }


        //INPUT SECTION

        if (EventSystem.current.currentSelectedGameObject == bottomButton01 && Input.GetKeyDown(settings.keys["Action"]))
        {
            // Each check reads the selection as it stands at that moment, so order matters:
            // MoveCogsButton is tested after the bottom and upper buttons, so the button it
            // selects is not fired by the same press. buttonReady also blocks the bottom handlers.
            BottomButton01();
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton02 && Input.GetKeyDown(settings.keys["Action"]))
        {
            BottomButton02();
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton03 && Input.GetKeyDown(settings.keys["Action"]))
        {
            BottomButton03();
        }

        if (EventSystem.current.currentSelectedGameObject == bottomButton04 && Input.GetKeyDown(settings.keys["Action"]))
        {
            BottomButton04();
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton01 && Input.GetKeyDown(settings.keys["Action"]))
        {
            UpperButton01();
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton02 && Input.GetKeyDown(settings.keys["Action"]))
        {
            UpperButton02();
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton03 && Input.GetKeyDown(settings.keys["Action"]))
        {
            UpperButton03();
        }

        if (EventSystem.current.currentSelectedGameObject == upperButton04 && Input.GetKeyDown(settings.keys["Action"]))
        {
            UpperButton04();
        }

        if (EventSystem.current.currentSelectedGameObject == moveCogsButton && Input.GetKeyDown(settings.keys["Action"]))
        {
            MoveCogsButton();
        }

        if (EventSystem.current.currentSelectedGameObject == crankButton && Input.GetKeyDown(settings.keys["Action"]))
        {
            CrankButton();
        }

        // Cancel while carrying a cog returns it to its own rest spot by calling that cog's
        // bottom-button handler, then selects that button; the return stops the check below from
        // also leaving cog-moving mode in this frame, now that cogMoving is false.
        if (cogMoving && Input.GetKeyDown(settings.keys["Cancel"]) && guiDepth == 1)
        {
            if (cogL.parent == cursor)
            {
                BottomButton01();
                EventSystem.current.SetSelectedGameObject(bottomButton01);
                return;
            }
            else if (cogM.parent == cursor)
            {
                BottomButton02();
                EventSystem.current.SetSelectedGameObject(bottomButton02);
                return;
            }
            else if (cogS.parent == cursor)
            {
                BottomButton03();
                EventSystem.current.SetSelectedGameObject(bottomButton03);
                return;
            }
            else if(cogXS.parent == cursor)
            {
                BottomButton04();
                EventSystem.current.SetSelectedGameObject(bottomButton04);
                return;
            }
        }

        // With nothing carried, Cancel leaves cog-moving mode for the main buttons; in crank mode
        // it stops the crank instead.
        if (!cogMoving && Input.GetKeyDown(settings.keys["Cancel"]) && guiDepth == 1 && !softLock)
        {
            ExitMovingCogs();
            return;
        }

        else if(Input.GetKeyDown(settings.keys["Cancel"]) && guiDepth == 2 && !softLock)
        {
            ExitCrank();
            return;
        }

        // Runs on every unlocked frame in cog-moving mode, so the upper buttons' downward
        // navigation is moved off a hidden bottom button.
        if(guiDepth == 1)
        {
            SetDiagonalButtons();
        }

    }//END OF UPDATE



    //FUNCTIONS: -----------------------------------------------------------------------------

    private void ResetCogPieces()
    {
        // Snaps all four cogs to their rest positions and makes them active; used at start-up and
        // when leaving the puzzle.
        cogL.localPosition = bottom01;
        cogM.localPosition = bottom02;
        cogS.localPosition = bottom03;
        cogXS.localPosition = bottom04;

        cogL.gameObject.SetActive(true);
        cogM.gameObject.SetActive(true);
        cogS.gameObject.SetActive(true);
        cogXS.gameObject.SetActive(true);
    }

    private void DisableBottomButtons()
    {
        // The first pass hides every bottom button except one whose cog is both held and at rest;
        // the second turns on the held cog's button. Net effect: only the held cog's button is
        // shown, or none when nothing is held. Example: holding cogM leaves only button 02.
        if(cogL.localPosition != bottom01 || holdingCog != cogL)
        {
            bottomButton01.SetActive(false);
        }
        if (cogM.localPosition != bottom02 || holdingCog != cogM)
        {
            bottomButton02.SetActive(false);
        }
        if (cogS.localPosition != bottom03 || holdingCog != cogS)
        {
            bottomButton03.SetActive(false);
        }
        if (cogXS.localPosition != bottom04 || holdingCog != cogXS)
        {
            bottomButton04.SetActive(false);
        }

        if (holdingCog == cogL)
        {
            bottomButton01.SetActive(true);
        }
        if (holdingCog == cogM)
        {
            bottomButton02.SetActive(true);
        }
        if (holdingCog == cogS)
        {
            bottomButton03.SetActive(true);
        }
        if (holdingCog == cogXS)
        {
            bottomButton04.SetActive(true);
        }
    }

    //BOTTOM BUTTONS: --------------------------------------------------------------------------------

    public void BottomButton01()
    {
        // Pick-up: the cog counts as resting when its local z equals bottom01.z. It is parented to
        // the cursor 0.15 above it, and the other bottom buttons are hidden so that only this one
        // can put it back.
        if (cogL.localPosition.z == bottom01.z && !cogMoving && buttonReady && !softLock)
        {
            cogL.parent = cursor;
            cogL.localPosition = new Vector3(0f, 0.15f, 0f);
            cogMoving = true;

            bottomButton02.SetActive(false);
            bottomButton03.SetActive(false);
            bottomButton04.SetActive(false);

            // Clearing buttonReady here also keeps the drop branch below from running in this same
            // call, so one press picks the cog up without dropping it again at once.
            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = cogL;

            audioSource.PlayOneShot(pickUpGear);
        }

        // Drop: the cog is parented back to this object at a fixed position with bottom01's z,
        // cogMoving is cleared, and every bottom button whose cog is at rest is shown again.
        if (cogMoving && buttonReady && !softLock)
        {
            cogL.parent = this.gameObject.transform;
            cogL.localPosition = new Vector3(1.143f, -0.146f, bottom01.z);
            cogMoving = false;

            if (cogL.localPosition == bottom01)
            {
                bottomButton01.SetActive(true);
            }
            if (cogM.localPosition == bottom02)
            {
                bottomButton02.SetActive(true);
            }
            if (cogS.localPosition == bottom03)
            {
                bottomButton03.SetActive(true);
            }
            if (cogXS.localPosition == bottom04)
            {
                bottomButton04.SetActive(true);
            }

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = null;

            audioSource.PlayOneShot(dropGear);
        }
    }

    /// <summary>
    /// Same pick-up and drop steps as BottomButton01, for cogM and bottom02.
    /// </summary>
    public void BottomButton02()
    {
        if (cogM.localPosition.z == bottom02.z && !cogMoving && buttonReady && !softLock)
        {
            cogM.parent = cursor;
            cogM.localPosition = new Vector3(0f, 0.15f, 0f);
            cogMoving = true;

            bottomButton01.SetActive(false);
            bottomButton03.SetActive(false);
            bottomButton04.SetActive(false);

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = cogM;

            audioSource.PlayOneShot(pickUpGear);
        }

        if (cogMoving && buttonReady && !softLock)
        {
            cogM.parent = this.gameObject.transform;
            cogM.localPosition = new Vector3(1.143f, -0.146f, bottom02.z);
            cogMoving = false;

            if (cogL.localPosition == bottom01)
            {
                bottomButton01.SetActive(true);
            }
            if (cogM.localPosition == bottom02)
            {
                bottomButton02.SetActive(true);
            }
            if (cogS.localPosition == bottom03)
            {
                bottomButton03.SetActive(true);
            }
            if (cogXS.localPosition == bottom04)
            {
                bottomButton04.SetActive(true);
            }

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = null;

            audioSource.PlayOneShot(dropGear);
        }
    }

    /// <summary>
    /// Same pick-up and drop steps as BottomButton01, for cogS and bottom03.
    /// </summary>
    public void BottomButton03()
    {
        if (cogS.localPosition.z == bottom03.z && !cogMoving && buttonReady && !softLock)
        {
            cogS.parent = cursor;
            cogS.localPosition = new Vector3(0f, 0.15f, 0f);
            cogMoving = true;

            bottomButton01.SetActive(false);
            bottomButton02.SetActive(false);
            bottomButton04.SetActive(false);

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = cogS;

            audioSource.PlayOneShot(pickUpGear);
        }

        if (cogMoving && buttonReady && !softLock)
        {
            cogS.parent = this.gameObject.transform;
            cogS.localPosition = new Vector3(1.143f, -0.146f, bottom03.z);
            cogMoving = false;

            if (cogL.localPosition == bottom01)
            {
                bottomButton01.SetActive(true);
            }
            if (cogM.localPosition == bottom02)
            {
                bottomButton02.SetActive(true);
            }
            if (cogS.localPosition == bottom03)
            {
                bottomButton03.SetActive(true);
            }
            if (cogXS.localPosition == bottom04)
            {
                bottomButton04.SetActive(true);
            }

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = null;

            audioSource.PlayOneShot(dropGear);
        }
    }

    /// <summary>
    /// Same pick-up and drop steps as BottomButton01, for cogXS and bottom04.
    /// </summary>
    public void BottomButton04()
    {
        if (cogXS.localPosition.z == bottom04.z && !cogMoving && buttonReady && !softLock)
        {
            cogXS.parent = cursor;
            cogXS.localPosition = new Vector3(0f, 0.15f, 0f);
            cogMoving = true;

            bottomButton01.SetActive(false);
            bottomButton02.SetActive(false);
            bottomButton03.SetActive(false);

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = cogXS;

            audioSource.PlayOneShot(pickUpGear);
        }

        if (cogMoving && buttonReady && !softLock)
        {
            cogXS.parent = this.gameObject.transform;
            cogXS.localPosition = new Vector3(1.143f, -0.146f, bottom04.z);
            cogMoving = false;

            if (cogL.localPosition == bottom01)
            {
                bottomButton01.SetActive(true);
            }
            if (cogM.localPosition == bottom02)
            {
                bottomButton02.SetActive(true);
            }
            if (cogS.localPosition == bottom03)
            {
                bottomButton03.SetActive(true);
            }
            if (cogXS.localPosition == bottom04)
            {
                bottomButton04.SetActive(true);
            }

            buttonReady = false;
            StartCoroutine(ShortWait());

            holdingCog = null;

            audioSource.PlayOneShot(dropGear);
        }
    }

    //UPPER BUTTONS: --------------------------------------------------------------------------------


    public void UpperButton01()
    {
        // Placing needs a carried cog, an empty slot and no animation already running. Slot 01
        // takes only cogS or cogXS; cogL and cogM are marked noFit, so FitCog still lowers them,
        // but Update bounces them back and the slot stays empty.
        if (cogMoving && !slot01Filled && !noFit && !movingDown && !movingUp)
        {
            currentSlot = slot01;

            if (holdingCog == cogL)
            {
                noFit = true;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
            }
            if (holdingCog == cogM)
            {
                noFit = true;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
            }
            if (holdingCog == cogS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                // Only a fitting cog is recorded in the slot, and that record is what lets this
                // button pull the cog out later.
                cogAtSlot01 = cogS;
                slot01Filled = true;
            }
            if (holdingCog == cogXS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot01 = cogXS;
                slot01Filled = true;
            }
        }

        else if(!cogMoving && slot01Filled)
        {
            // Pull-out path: with empty hands and a filled slot, the seated cog becomes holdingCog
            // and PullCog raises it to the cursor; the slot is freed at once, before the raise
            // finishes.
            currentSlot = slot01;
            lastCogPos = slot01;
            lastButton = EventSystem.current.currentSelectedGameObject.gameObject;

            if (cogAtSlot01 != null)
            {
                holdingCog = cogAtSlot01;

                PullCog();
                cogAtSlot01 = null;
                slot01Filled = false;
            }
        }
    }

    /// <summary>
    /// Slot 02 rejects only cogL; cogM, cogS and cogXS fit and are recorded. Otherwise the same as
    /// UpperButton01.
    /// </summary>
    public void UpperButton02()
    {
        if (cogMoving && !slot02Filled && !noFit && !movingDown && !movingUp)
        {
            currentSlot = slot02;

            if (holdingCog == cogL)
            {
                noFit = true;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
            }
            if (holdingCog == cogM)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot02 = cogM;
                slot02Filled = true;
            }
            if (holdingCog == cogS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot02 = cogS;
                slot02Filled = true;
            }
            if (holdingCog == cogXS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot02 = cogXS;
                slot02Filled = true;
            }
        }

        else if (!cogMoving && slot02Filled)
        {
            currentSlot = slot02;
            lastCogPos = slot02;
            lastButton = EventSystem.current.currentSelectedGameObject.gameObject;

            if (cogAtSlot02 != null)
            {
                holdingCog = cogAtSlot02;

                PullCog();
                cogAtSlot02 = null;
                slot02Filled = false;
            }
        }
    }

    /// <summary>
    /// Slot 03 also rejects only cogL; the other three cogs fit and are recorded.
    /// </summary>
    public void UpperButton03()
    {
        if (cogMoving && !slot03Filled && !noFit && !movingDown && !movingUp)
        {
            currentSlot = slot03;

            if (holdingCog == cogL)
            {
                noFit = true;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
            }
            if (holdingCog == cogM)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot03 = cogM;
                slot03Filled = true;
            }
            if (holdingCog == cogS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot03 = cogS;
                slot03Filled = true;
            }
            if (holdingCog == cogXS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot03 = cogXS;
                slot03Filled = true;
            }
        }

        else if (!cogMoving && slot03Filled)
        {
            currentSlot = slot03;
            lastCogPos = slot03;
            lastButton = EventSystem.current.currentSelectedGameObject.gameObject;

            if (cogAtSlot03 != null)
            {
                holdingCog = cogAtSlot03;

                PullCog();
                cogAtSlot03 = null;
                slot03Filled = false;
            }
        }
    }

    /// <summary>
    /// Slot 04 accepts all four cogs, so no case here sets noFit.
    /// </summary>
    public void UpperButton04()
    {
        if (cogMoving && !slot04Filled && !noFit && !movingDown && !movingUp)
        {
            currentSlot = slot04;

            if (holdingCog == cogL)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot04 = cogL;
                slot04Filled = true;
            }
            if (holdingCog == cogM)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot04 = cogM;
                slot04Filled = true;
            }
            if (holdingCog == cogS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot04 = cogS;
                slot04Filled = true;
            }
            if (holdingCog == cogXS)
            {
                noFit = false;
                FitCog();
                lastButton = EventSystem.current.currentSelectedGameObject.gameObject;
                cogAtSlot04 = cogXS;
                slot04Filled = true;
            }
        }

        else if (!cogMoving && slot04Filled)
        {
            currentSlot = slot04;
            lastCogPos = slot04;
            lastButton = EventSystem.current.currentSelectedGameObject.gameObject;

            if (cogAtSlot04 != null)
            {
                holdingCog = cogAtSlot04;

                PullCog();
                cogAtSlot04 = null;
                slot04Filled = false;
            }
        }
    }

    /// <summary>
    /// Starts the lowering phase: the cog leaves the cursor and is parented to this object, so
    /// Update moves its localPosition in the same space as the slot positions. The connect sound
    /// plays even for a cog that will not fit.
    /// </summary>
    private void FitCog()
    {
        holdingCog.parent = this.gameObject.transform;
        lastCogPos = holdingCog.transform.localPosition;

        movingDown = true;

        audioSource.PlayOneShot(gearConnect);
    }

    /// <summary>
    /// Starts the raising phase and sets softLock at once, so input is blocked from now on and not
    /// only from the next Update.
    /// </summary>
    private void PullCog()
    {
        movingUp = true;
        softLock = true;

        audioSource.PlayOneShot(removeGear);
    }

    //buttons

    public void MoveCogsButton()
    {
        // Opens cog-moving mode on the last upper button used, or on bottomButton01 on the first
        // visit or after ExitingPuzzle cleared lastButton.
        cursor.gameObject.SetActive(true);
        cogButtonSet.SetActive(true);

        if (lastButton != null)
        {
            EventSystem.current.SetSelectedGameObject(lastButton);
        }

        else
        {
            EventSystem.current.SetSelectedGameObject(bottomButton01);
        }
               
        moveCogsButton.SetActive(false);
        crankButton.SetActive(false);
        exitButton.SetActive(false);

        //set gui to piece selection layer
        guiDepth = 1;
        // Debounce, so the bottom-button handlers, which need buttonReady, ignore input for 0.1 s
        // after the mode opens.
        buttonReady = false;
        StartCoroutine(ShortWait());
    }
    /// <summary>
    /// Enters crank mode; with the selection cleared, no Action dispatch in Update matches, and
    /// Cancel at guiDepth 2 is left as the way out.
    /// </summary>
    public void CrankButton()
    {
        moveCogsButton.SetActive(false);
        crankButton.SetActive(false);
        exitButton.SetActive(false);

        EventSystem.current.SetSelectedGameObject(null);

        crankActive = true;

        //set gui to crank layer
        guiDepth = 2;
    }

    /// <summary>
    /// Returns from cog-moving mode to the main buttons; cogs placed in slots stay where they are.
    /// </summary>
    public void ExitMovingCogs()
    {
        cursor.gameObject.SetActive(false);
        cogButtonSet.SetActive(false);

        moveCogsButton.SetActive(true);
        crankButton.SetActive(true);
        exitButton.SetActive(true);

        //set gui to sub main menu layer
        guiDepth = 0;

        EventSystem.current.SetSelectedGameObject(moveCogsButton);
    }
    /// <summary>
    /// Stops the crank: restores the three speeds that CrankStuck toggles, disables every
    /// RotateObject, shows the main buttons with the crank button selected, and stops the shared
    /// audio source.
    /// </summary>
    public void ExitCrank()
    {
        crank.GetComponent<RotateObject>().speed = 30f;
        innerCog01.GetComponent<RotateObject>().speed = 30f;
        cogS.GetComponent<RotateObject>().speed = -47f;

        crankStuck = false;
        innerCog01.GetComponent<RotateObject>().enabled = false;
        innerCog02.GetComponent<RotateObject>().enabled = false;
        crank.GetComponent<RotateObject>().enabled = false;
        cogXS.GetComponent<RotateObject>().enabled = false;
        cogS.GetComponent<RotateObject>().enabled = false;
        cogM.GetComponent<RotateObject>().enabled = false;
        cogL.GetComponent<RotateObject>().enabled = false;

        crankActive = false;

        moveCogsButton.SetActive(true);
        crankButton.SetActive(true);
        exitButton.SetActive(true);

        EventSystem.current.SetSelectedGameObject(crankButton);
        guiDepth = 0;

        audioSource.Stop();
    }

    /// <summary>
    /// Called each frame while crankActive. A cogS in slot01 jams the mechanism: it starts the
    /// CrankStuck jiggle and returns before the chain checks. Once the coroutine clears crankStuck
    /// after about 0.6 s, the next frame starts it again for as long as cogS stays there.
    /// </summary>
    private void Rotations()
    {
        if(cogS.localPosition == slot01 && !crankStuck)
        {
            StartCoroutine(CrankStuck());
            crank.GetComponent<RotateObject>().enabled = true;
            innerCog01.GetComponent<RotateObject>().enabled = true;
            cogS.GetComponent<RotateObject>().enabled = true;
            crankStuck = true;
            return;
        }

        else
        {
            crank.GetComponent<RotateObject>().enabled = true;
            innerCog01.GetComponent<RotateObject>().enabled = true;

            // The clip conditions are tried in order, and only the first whose clip differs from
            // the current one is applied; Play is called only when the source is idle.
            if (!softLock && audioSource.clip != crankAndGears)
            {
                audioSource.clip = crankAndGears;
            }
            else if (softLock && audioSource.clip != JawMove)
            {
                audioSource.clip = JawMove;
            }
            else if (crankStuck && audioSource.clip != crankStuckSound)
            {
                audioSource.clip = crankStuckSound;
            }
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }

        // The chain is checked outward from slot01: each cog turns only when it and every earlier
        // link are in place. Example: cogXS and cogM in slots 01 and 02 both turn, but a cogS
        // outside slot03 stops the chain there.
        if (cogXS.localPosition == slot01)
        {
            cogXS.GetComponent<RotateObject>().enabled = true;

            if (cogM.localPosition == slot02)
            {
                cogM.GetComponent<RotateObject>().enabled = true;

                if (cogS.localPosition == slot03)
                {
                    cogS.GetComponent<RotateObject>().enabled = true;

                    if (cogL.localPosition == slot04)
                    {
                        cogL.GetComponent<RotateObject>().enabled = true;
                        innerCog02.GetComponent<RotateObject>().enabled = true;

                        // With all four cogs seated the puzzle is solved: softLock stops further
                        // input, and the chin piece slides toward its open position at 0.03 units
                        // per second.
                        softLock = true;

                        chinPiece.transform.localPosition = Vector3.MoveTowards(chinPiece.transform.localPosition, new Vector3(0.0015f, 0.227f, 0.946f), 0.03f * Time.deltaTime);

                        if (!endTextStarted)
                        {
                            endTextStarted = true;

                            // Shows the closing text through the interactor's ActivateTextAtLine,
                            // only once, guarded by endTextStarted.
                            interactor.gameObject.GetComponent<ActivateTextAtLine>().startLine = 236;
                            interactor.gameObject.GetComponent<ActivateTextAtLine>().endLine = 236;
                            interactor.gameObject.GetComponent<ActivateTextAtLine>().ActivateText();
                        }

                        // pauzeOn is called only when the game is not already paused, since this
                        // branch runs every frame.
                        if (!pauze.pauzed)
                        {
                            pauze.pauzeOn();
                        }

                        // When the chin arrives, everything stops turning and keyDestination is
                        // set to 1; KeyOut starts in this same Update, because Update checks
                        // keyDestination right after calling Rotations.
                        if (chinPiece.transform.localPosition == new Vector3(0.0015f, 0.227f, 0.946f))
                        { 
                            crankActive = false;
                            audioSource.Stop();
                            
                            innerCog01.GetComponent<RotateObject>().enabled = false;
                            innerCog02.GetComponent<RotateObject>().enabled = false;
                            crank.GetComponent<RotateObject>().enabled = false;
                            cogXS.GetComponent<RotateObject>().enabled = false;
                            cogS.GetComponent<RotateObject>().enabled = false;
                            cogM.GetComponent<RotateObject>().enabled = false;
                            cogL.GetComponent<RotateObject>().enabled = false;

                            keyDestination = 1;

                            audioSource.PlayOneShot(keyOutSound);
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Runs every frame once keyDestination is positive and keeps the game paused. The stage checks
    /// run in sequence, so a stage that finishes moves the key on in the next check of the same
    /// frame.
    /// </summary>
    private void KeyOut()
    {
        if (!pauze.pauzed)
        {
            pauze.pauzeOn();
        }

        if (keyDestination == 1)
        {
            // Stage 1 moves in local space at 0.5 units per second; stage 2 switches to world
            // space toward a fixed scene point at 1.4 units per second while tumbling.
            keyObject.transform.localPosition = Vector3.MoveTowards(keyObject.transform.localPosition, new Vector3(0f, 0.8f, 1.05f), 0.5f * Time.deltaTime);
        }

        if (keyObject.transform.localPosition == new Vector3(0f, 0.8f, 1.05f) && keyDestination == 1)
        {
            keyDestination = 2;
        }

        if (keyDestination == 2)
        {
            keyObject.transform.position = Vector3.MoveTowards(keyObject.transform.position, new Vector3(38.373f, -2.172f, 36.099f),  1.4f * Time.deltaTime);
            //move through wall
            keyObject.transform.Rotate(46 * Time.deltaTime, 72 * Time.deltaTime, -36 * Time.deltaTime, Space.Self);
        }

        if (keyObject.transform.position == new Vector3(38.373f, -2.172f, 36.099f) && keyDestination == 2)
        {
            keyDestination = 3;
        }

        if(keyDestination == 3)
        {
            // Stage 3 waits for Action or Submit; if the progress flag torsoPuzzleDone is already
            // set, the press does nothing and the key stays at stage 3.
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Submit"]))
            {
                //open door
                if (!ProgressManager.instance.data.torsoPuzzleDone)
                {
                        interactor.gameObject.GetComponent<ActivateTextAtLine>().startLine = 240;
                        interactor.gameObject.GetComponent<ActivateTextAtLine>().endLine = 240;
                        interactor.gameObject.GetComponent<ActivateTextAtLine>().scrollingText = false;
                        interactor.gameObject.GetComponent<ActivateTextAtLine>().ActivateText();

                        // Hands control back to the interactor: its own collider is switched off,
                        // cogs02's collider is enabled, cogs01 is hidden, its camera is shown, and
                        // the player animator enters the interacting state.
                        interactor.GetComponent<BoxCollider>().enabled = false;
                        interactor.cogs02.GetComponent<BoxCollider>().enabled = true;
                        interactor.cogs01.SetActive(false);
                        interactor.myCam.SetActive(true);
                        anim.SetBool("isInteracting", true);

                        interactor.PickUpSound();

                        //keyPick = true, open door
                        interactor.keyPick = true;

                        // Deactivating this object ends its Update calls and stops any coroutines
                        // running on it.
                        this.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Leaves the puzzle from the main buttons: clearing the selection stops any Action dispatch
    /// during the 0.2 s delay in ExitingPuzzle, and the text box's current line is set before
    /// leaving.
    /// </summary>
    public void ExitButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        interactor.gameObject.GetComponent<ActivateTextAtLine>().theTextBox.currentLine = 231;

        StartCoroutine(ExitingPuzzle());
    }

    //CONTROLLER FUNCTIONS

    IEnumerator ShortWait()
    {
        // Restores buttonReady after 0.1 s; every caller clears it just before starting this.
        yield return new WaitForSeconds(0.1f);
        buttonReady = true;
    }

    /// <summary>
    /// Flips the sign of the crank, innerCog01 and cogS speeds every 0.1 s, six times, so the crank
    /// rocks back and forth. It ends on the same values ExitCrank sets, then clears crankStuck so
    /// Rotations can start it again.
    /// </summary>
    IEnumerator CrankStuck()
    {
        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = -30f;
        innerCog01.GetComponent<RotateObject>().speed = -30f;
        cogS.GetComponent<RotateObject>().speed = 47f;

        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = 30f;
        innerCog01.GetComponent<RotateObject>().speed = 30f;
        cogS.GetComponent<RotateObject>().speed = -47f;

        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = -30f;
        innerCog01.GetComponent<RotateObject>().speed = -30f;
        cogS.GetComponent<RotateObject>().speed = 47f;

        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = 30f;
        innerCog01.GetComponent<RotateObject>().speed = 30f;
        cogS.GetComponent<RotateObject>().speed = -47f;

        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = -30f;
        innerCog01.GetComponent<RotateObject>().speed = -30f;
        cogS.GetComponent<RotateObject>().speed = 47f;

        yield return new WaitForSeconds(0.1f);
        crank.GetComponent<RotateObject>().speed = 30f;
        innerCog01.GetComponent<RotateObject>().speed = 30f;
        cogS.GetComponent<RotateObject>().speed = -47f;

        crankStuck = false;
    }

    /// <summary>
    /// Resets what a new visit needs, since Awake does not run again: cogs return to rest, all
    /// bottom buttons are shown, and selection memory and slot records are cleared. It then
    /// unpauses, shows the interactor's camera and deactivates this object.
    /// </summary>
    IEnumerator ExitingPuzzle()
    {
        yield return new WaitForSeconds(0.2f);

        ResetCogPieces();

        bottomButton01.SetActive(true);
        bottomButton02.SetActive(true);
        bottomButton03.SetActive(true);
        bottomButton04.SetActive(true);

        lastButton = null;
        holdingCog = null;

        slot01Filled = false;
        slot02Filled = false;
        slot03Filled = false;
        slot04Filled = false;

        cogAtSlot01 = null;
        cogAtSlot02 = null;
        cogAtSlot03 = null;
        cogAtSlot04 = null;

        pauze.pauzeOff();
        interactor.myCam.SetActive(true);
        this.gameObject.SetActive(false);
    }

    //Refreshing the upper buttons navDown; 

    private void SetDiagonalButtons()
    {
        // For each upper button whose navDown target is hidden, navDown is pointed at the first
        // active bottom button in order 01 to 04; if none is active, the old target stays.
        // Example: with cogL and cogM seated, buttons 01 and 02 are hidden, so navDown moves to
        // bottomButton03. Each upper button needs a navDown assigned, since its activeSelf is
        // read.
        if (!upperButton01.GetComponent<UIButton>().navDown.activeSelf)
        {
            if (bottomButton01.activeSelf)
            {
                upperButton01.GetComponent<UIButton>().navDown = bottomButton01;
            }
            else if (bottomButton02.activeSelf)
            {
                upperButton01.GetComponent<UIButton>().navDown = bottomButton02;
            }
            else if (bottomButton03.activeSelf)
            {
                upperButton01.GetComponent<UIButton>().navDown = bottomButton03;
            }
            else if (bottomButton04.activeSelf)
            {
                upperButton01.GetComponent<UIButton>().navDown = bottomButton04;
            }
        }

        if (!upperButton02.GetComponent<UIButton>().navDown.activeSelf)
        {
            if (bottomButton01.activeSelf)
            {
                upperButton02.GetComponent<UIButton>().navDown = bottomButton01;
            }
            else if (bottomButton02.activeSelf)
            {
                upperButton02.GetComponent<UIButton>().navDown = bottomButton02;
            }
            else if (bottomButton03.activeSelf)
            {
                upperButton02.GetComponent<UIButton>().navDown = bottomButton03;
            }
            else if (bottomButton04.activeSelf)
            {
                upperButton02.GetComponent<UIButton>().navDown = bottomButton04;
            }
        }

        if (!upperButton03.GetComponent<UIButton>().navDown.activeSelf)
        {
            if (bottomButton01.activeSelf)
            {
                upperButton03.GetComponent<UIButton>().navDown = bottomButton01;
            }
            else if (bottomButton02.activeSelf)
            {
                upperButton03.GetComponent<UIButton>().navDown = bottomButton02;
            }
            else if (bottomButton03.activeSelf)
            {
                upperButton03.GetComponent<UIButton>().navDown = bottomButton03;
            }
            else if (bottomButton04.activeSelf)
            {
                upperButton03.GetComponent<UIButton>().navDown = bottomButton04;
            }
        }

        if (!upperButton04.GetComponent<UIButton>().navDown.activeSelf)
        {
            if (bottomButton01.activeSelf)
            {
                upperButton04.GetComponent<UIButton>().navDown = bottomButton01;
            }
            else if (bottomButton02.activeSelf)
            {
                upperButton04.GetComponent<UIButton>().navDown = bottomButton02;
            }
            else if (bottomButton03.activeSelf)
            {
                upperButton04.GetComponent<UIButton>().navDown = bottomButton03;
            }
            else if (bottomButton04.activeSelf)
            {
                upperButton04.GetComponent<UIButton>().navDown = bottomButton04;
            }
        }

    }
}
