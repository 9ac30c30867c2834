/*
 * Drives a 3D keys menu in which the active inventory objects are laid out in a row 0.65 units
 * apart. A 1-unit forward raycast from rayPoint picks whichever object sits in front of it, spins
 * it, and lets the Action key use it. Horizontal input from several axes steps rayPoint one slot
 * at a time by tweening it toward nextPos, and leftEnd and rightEnd stop it at the row's ends.
 * Pressing Action on the object named KeyRing starts a zoom state machine in which horizontal
 * input fires animator triggers to cycle keys, and Action on a key's idle state fades out, hands
 * that key to Interaction and deactivates the menu object. Update does all of this only while
 * locked is false: closing the menu or using a key sets it, and OpenedTheKeysMenu clears it again.
 */
using UnityEngine;
using System.Collections;

using Debug = UnityEngine.Debug;

/// <summary>
/// IEventSystemHandler is a marker interface with no methods; the class implements no handlers and
/// reads input directly through Input each frame.
/// </summary>
public class KeysMenuV2 : MonoBehaviour, UnityEngine.EventSystems.IEventSystemHandler
{       
	/// <summary>
	/// Found by tag in Start. It supplies the keys dictionary read with "Action" and "Cancel", plus
	/// keyboardAlt, horizontalAxis and customHorizontalAxis, which choose the extra axes Move
	/// polls.
	/// </summary>
	Settings settings;
	/// <summary>
	/// RefreshItemList walks itemList.itemsTotal in order, and Update reads itemsTotal[0] every
	/// frame, so that list must hold at least one element.
	/// </summary>
	public KeyItemList itemList; //It contains the current items that has
    /// <summary>
    /// Rebuilt by RefreshItemList in itemsTotal order. RayCheckItem compares the hit object with
    /// index 0 and Count-1, so it expects at least one entry whenever the ray hits something.
    /// </summary>
    public System.Collections.Generic.List<GameObject> itemsCurrent; //These are the ones that are currently activated in the hierarchy (not every available item)
	/// <summary>
	/// Its local position acts as the menu cursor: the raycast starts here, Move shifts it in 0.65
	/// steps, and Zoom carries it to zoomedIn and back.
	/// </summary>
	public Transform rayPoint;
	/// <summary>
	/// Overwritten by every raycast in RayCheckItem and only read after a hit.
	/// </summary>
	RaycastHit rayHit;

    private AudioSource audioSource;

    /// <summary>
    /// Object whose collider the ray hit this frame, or null after a miss; Update runs Zoom,
    /// CloseKeysMenu and ItemFunction only while it is set.
    /// </summary>
    public GameObject currentSelectedItem;
    /// <summary>
    /// Assigned only when the ray misses, so it holds the last object hit. SelectedItem uses it to
    /// zero that object's rotation while moving and to clear its selected flag.
    /// </summary>
    public GameObject previousItem;
    /// <summary>
    /// True while rayPoint travels toward nextPos after a step. Zoom also sets it when zooming in
    /// and clears it on return to zoom 0. New steps, the zoom-in press and CloseKeysMenu all wait
    /// for it to be false, and SelectedItem stops spinning while it is set.
    /// </summary>
    bool moving;
    /// <summary>
    /// Set by RayCheckItem when the hit object is the first (leftEnd) or last (rightEnd) entry of
    /// itemsCurrent, and Move refuses a step in that direction. With a single item both are true,
    /// so no step is possible.
    /// </summary>
    public bool leftEnd;
    public bool rightEnd;

    /// <summary>
    /// Zoom state: 0 is browsing the row, 1 is rayPoint travelling to zoomedIn, 2 is zoomed on the
    /// key ring, 3 is travelling back to the origin. Move reacts to input only at 0 and 2.
    /// </summary>
    int zoom;
    /// <summary>
    /// Latch set when a step or animator trigger fires. Move clears it only after every polled
    /// horizontal axis reads exactly 0, so one push gives one step.
    /// </summary>
    public bool buttonPushed;

    public AudioClip keyRingZoomInSound;
    public AudioClip keyRingZoomOutSound;
    public AudioClip keyRingJiggleSound;
    public AudioClip ScrollSound;
    public AudioClip closeMenuSound;

    /// <summary>
    /// Degrees per second about the y axis for the selected item's spin; at 60 fps that is about
    /// 1.42 degrees per frame.
    /// </summary>
    float rotateSpeed = -85f;
    /// <summary>
    /// Units per second for every rayPoint tween. One 0.65 step takes about 0.24 s (0.65 / 2.75),
    /// and the trip from the origin to zoomedIn, about 0.43 units, takes roughly 0.16 s.
    /// </summary>
    float moveSpeed = 2.75f;
    /// <summary>
    /// Local target for rayPoint at zoom 1. Its x is 0, the same x as the first slot.
    /// </summary>
    Vector3 zoomedIn = new Vector3(0, -0.186f, 0.386f);
    /// <summary>
    /// Target of the row tween, where each step adds or subtracts 0.65 on x. Slot k, counting from
    /// 1, is at 0.65 * (k - 1); ResetRayPoint puts it back at the origin.
    /// </summary>
    Vector3 nextPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Key whose title is shown (1 to 8), or 0 for none. KeyRingUpdate compares against it so
    /// titles are toggled only when the shown key changes.
    /// </summary>
    public int currentKey;
    /// <summary>
    /// Animator for the zoomed key ring. KeyRingUpdate reads its layer 0 state (tag "Idle", names
    /// Idle1 to Idle8) and sets its "KeyCount" integer, and Move fires its "Left" and "Right"
    /// triggers.
    /// </summary>
    public Animator keyAnim;
    public GameObject keyRing_Obj;
    /// <summary>
    /// Extra keys on the ring, switched on by KeyRingUpdate once the matching ProgressManager
    /// condition holds; nothing here switches them off.
    /// </summary>
    public GameObject key02;
    public GameObject key03;
    public GameObject key04;
    public GameObject key05;
	public GameObject key06;
    public GameObject key07;
    public GameObject key08;

    /// <summary>
    /// Reactivated, and told to close the keys menu through InventoryTabButtons, whenever this menu
    /// closes.
    /// </summary>
    public GameObject equipmentScreen;

    /// <summary>
    /// When true, Update skips raycasting, input, zoom and key-ring logic and only holds the
    /// selected item's rotation at zero. Both close paths and every UseKey method set it; only
    /// OpenedTheKeysMenu clears it.
    /// </summary>
    public bool locked;

    /// <summary>
    /// keyRingTitle follows the KeyRing selection at zoom 0 in Zoom; the eight key titles are shown
    /// one at a time by KeyRingUpdate according to currentKey.
    /// </summary>
    public GameObject keyRingTitle;
    public GameObject key01Title;
    public GameObject key02Title;
    public GameObject key03Title;
    public GameObject key04Title;
    public GameObject key05Title;
    public GameObject key06Title;
    public GameObject key07Title;
    public GameObject key08Title;
    /// <summary>
    /// Update hides this whenever the first object of itemList.itemsTotal is inactive; nothing here
    /// shows it.
    /// </summary>
    public GameObject titleNone;

    /// <summary>
    /// Interaction found on the RayCastPoint tag; the UsingKey coroutines call its UseKey01 to
    /// UseKey08 methods.
    /// </summary>
    Interaction interact;

    /// <summary>
    /// Animator on the FadeEffect tag; the UsingKey coroutines set its "Fade" bool to true.
    /// </summary>
    Animator fadeControl;

    public GameObject medkit;

    /// <summary>
    /// Looks up shared objects by tag, so each tag must exist in the scene when this runs, then
    /// lays out the row.
    /// </summary>
    void Start()
	{
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        settings = GameObject.FindGameObjectWithTag("PersistenceManager").gameObject.GetComponent<Settings>();
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        RefreshItemList();
    }

    /// <summary>
    /// The per-frame order matters. RayCheckItem runs first so SelectedItem, Move and Zoom act on
    /// this frame's hit. Zoom runs before CloseKeysMenu, so a Cancel press that starts zoom 3
    /// cannot also close the menu in the same frame.
    /// </summary>
    void Update()
	{
        if (!locked)
        {
            RayCheckItem();
            SelectedItem();
            Move();

            // Zoom, CloseKeysMenu and ItemFunction dereference currentSelectedItem, so they only
            // run while the ray hits something.
            if (currentSelectedItem != null)
            {
                Zoom();
                CloseKeysMenu();
                ItemFunction();
            }

            if (keyRing_Obj.activeSelf == true)
            {
                // Runs whether or not the ray hits, as long as the key ring object is active, so
                // key unlocks and the KeyCount sync also happen while browsing.
                KeyRingUpdate();
            }
        }

        if (locked)
        {
            if (currentSelectedItem != null)
            {
                // While locked, SelectedItem no longer runs, so the selection is held at zero
                // rotation here instead.
                currentSelectedItem.transform.rotation = Quaternion.Euler(0,0,0);
            }
        }

		if (itemList.itemsTotal [0].activeSelf == false)
        {
            if (titleNone.activeSelf == true)
            {
                titleNone.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Rebuilds itemsCurrent from the active objects and lines them up, with the n-th active object
	/// at x = -0.65 + 0.65 * n. The first sits at 0, the second at 0.65 and the third at 1.3.
	/// Inactive objects take no slot, so the row closes up, and rayPoint starts over the first
	/// slot.
	/// </summary>
	public void RefreshItemList() //Leading key is always the first active key in the inventory
	{       
        ResetRayPoint();
        currentSelectedItem = null; // when entering the keymenu

        itemsCurrent.Clear (); //always clear the item values before adding them again
		//if they have 2 items, there should be 2 items on the screen
        foreach (GameObject currentItems in itemList.itemsTotal)
		{
			if (currentItems.activeInHierarchy) //Populates the item count and active heirarchy model GameObjects (to refresh the count)
			{                 
				itemsCurrent.Add (currentItems); //Contains only the active Inventory Items (refreshed everytime this code runs)
                // Starts one step left of the origin, then adds one step per object counted so
                // far; e.g. the third active object ends at -0.65 + 1.95 = 1.3.
                currentItems.transform.localPosition = new Vector3(-0.65f, 0, 0);
                currentItems.transform.localPosition = new Vector3(currentItems.transform.localPosition.x + (0.65f * itemsCurrent.Count), 0, 0);
            }			
		}                      
	}
		
	/// <summary>
	/// Casts 1 unit along rayPoint.forward. A hit makes the hit collider's object the selection and
	/// refreshes the end flags. A miss moves the selection into previousItem and clears it, so if
	/// the ray falls between objects during a step, the item being left becomes previousItem.
	/// </summary>
	public void RayCheckItem()
	{
        if (Physics.Raycast (rayPoint.position, rayPoint.forward, out rayHit, 1f)) 
		{
            if(currentSelectedItem != null || currentSelectedItem != rayHit.collider.gameObject)
            {
                currentSelectedItem = rayHit.collider.gameObject;
            }
            // Compared by reference against the row ends; an object not in itemsCurrent leaves
            // both flags false.
            if (currentSelectedItem == itemsCurrent[0])
            {
                leftEnd = true;
            }
            else
            {
                leftEnd = false;
            }

            if (currentSelectedItem == itemsCurrent[itemsCurrent.Count-1])
            {
                rightEnd = true;
            }
            else
            {
                rightEnd = false;
            }
        }
		else
		{
            // Keeps the last hit so SelectedItem can reset its rotation and selected flag. After
            // two misses in a row, both fields are null.
            previousItem = currentSelectedItem;
            currentSelectedItem = null;
		}
	}

	/// <summary>
	/// Handles the look and use of the selection. While moving, the last item left is set back to
	/// zero rotation; otherwise the selection spins at zoom 0. A selection not named KeyRing must
	/// carry KeyItemFunction: its selected flag is raised and Action calls UseItem. Last,
	/// previousItem's selected flag is lowered.
	/// </summary>
	void SelectedItem()
	{
        if (moving == true)
        {
            if(previousItem != null)
            {
                previousItem.transform.rotation = Quaternion.Euler(0,0,0);
            }
        }
        else if (currentSelectedItem != null)
        {
            if (zoom == 0)
            {
                // Frame-rate independent: the item turns rotateSpeed * Time.deltaTime degrees this
                // frame.
                currentSelectedItem.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            }
        }

        if (currentSelectedItem != null)
        {
            // The KeyRing object is told apart only by its name; Zoom drives it instead of
            // KeyItemFunction.
            if (currentSelectedItem.name != "KeyRing")
            {
                if (currentSelectedItem.GetComponent<KeyItemFunction>().selected == false)
                {
                    currentSelectedItem.GetComponent<KeyItemFunction>().selected = true;
                }

                // Action uses the item only when selected is true, which the lines just above
                // ensure for this frame.
                if (Input.GetKeyDown(settings.keys["Action"]) && currentSelectedItem.GetComponent<KeyItemFunction>().selected)
                {
                    currentSelectedItem.GetComponent<KeyItemFunction>().UseItem();
                }
            }
        }

        if (previousItem != null)
        {   
            if (previousItem.name != "KeyRing")
            {
                if(previousItem.GetComponent<KeyItemFunction>().selected == true)
                {
                    previousItem.GetComponent<KeyItemFunction>().selected = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns horizontal input into a row step or a ring turn. At zoom 0 a step changes nextPos.x by
    /// 0.65, sets moving and buttonPushed, and plays the scroll sound. At zoom 2 it fires an
    /// animator trigger, but only while the current state is tagged Idle; zoom 1 and 3 ignore
    /// input. Every check requires buttonPushed to be false, so a source that sets it stops the
    /// later checks that frame. Last, it releases the latch and advances the tween.
    /// </summary>
    void Move()
    {
        if ((Input.GetAxis("Horizontal") < -0.1f) && !buttonPushed) //Negative [left]
        {
            if (zoom == 0)
            {
                if (!moving && !leftEnd)
                {
                    nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                    moving = true;
                    buttonPushed = true;
                    audioSource.PlayOneShot(ScrollSound, 0.8f);
                }                
            }
            // While zoomed in, left and right turn the ring through the animator, and a trigger is
            // set only from an Idle-tagged state.
            if (zoom == 2)
            {
                if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                {
                    buttonPushed = true;
                    keyAnim.SetTrigger("Left");
                }
            }
        }
        if ((Input.GetAxis("Horizontal") > 0.1f) && !buttonPushed) //Positive [right]
        {
            if (zoom == 0)
            {
                if (!moving && !rightEnd)
                {
                    nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                    moving = true;
                    buttonPushed = true;
                    audioSource.PlayOneShot(ScrollSound, 0.8f);
                }                
            }
            if (zoom == 2)
            {
                if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                {
                    buttonPushed = true;
                    keyAnim.SetTrigger("Right");
                }
            }
        }

        //Keyboard Alt WASD
        if (settings.keyboardAlt > 0)
        {
            // Polled only when keyboardAlt is positive, with the same ±0.1 thresholds as the
            // default axis, read from Horizontal_WASD.
            if ((Input.GetAxis("Horizontal_WASD") < -0.1f) && !buttonPushed) //Negative [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
            if ((Input.GetAxis("Horizontal_WASD") > 0.1f) && !buttonPushed) //Positive [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
        }
        else if (settings.keyboardAlt < 0) //Keyboard Alt ZQSD
        {
            // A negative keyboardAlt selects the Horizontal_ZQSD axis instead; at 0 neither
            // alternative axis is polled here.
            if ((Input.GetAxis("Horizontal_ZQSD") < -0.1f) && !buttonPushed) //Negative [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
            if ((Input.GetAxis("Horizontal_ZQSD") > 0.1f) && !buttonPushed) //Positive [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
        }

        // The custom axis uses a wider ±0.5 dead zone; a positive horizontalAxis maps positive
        // values to right.
        if (settings.horizontalAxis > 0)
        {
            if ((Input.GetAxis(settings.customHorizontalAxis) > 0.5f) && !buttonPushed) //Positive [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
            if ((Input.GetAxis(settings.customHorizontalAxis) < -0.5f) && !buttonPushed) //Negative [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
        }
        if (settings.horizontalAxis < 0) //Inverted custom axis
        {
            // With horizontalAxis negative the mapping flips: a value below -0.5 steps right and
            // one above 0.5 steps left. At 0 the custom axis is not polled, though the release
            // check still reads it.
            if ((Input.GetAxis(settings.customHorizontalAxis) < -0.5f) && !buttonPushed) //Negative [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
            if ((Input.GetAxis(settings.customHorizontalAxis) > 0.5f) && !buttonPushed) //Positive [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        buttonPushed = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
        }

        //Buttons Swapped for the Alt custom WASD
        if (settings.keyboardAlt > 0)
        {
            // These repeats use a threshold of 0, so they act only on frames where buttonPushed is
            // still false after the checks above, e.g. an alternate-axis value between 0 and 0.1
            // in size. At zoom 0 they set moving but not buttonPushed.
            if ((Input.GetAxis("Horizontal_WASD") > 0.0f) && !buttonPushed) //Positive [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
            if ((Input.GetAxis("Horizontal_WASD") < 0.0f) && !buttonPushed) //Negative [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
        }
        else if (settings.keyboardAlt < 0) //Keyboard Alt ZQSD
        {
            // Same zero-threshold repeat, read from the ZQSD axis.
            if ((Input.GetAxis("Horizontal_ZQSD") > 0.0f) && !buttonPushed) //Positive [right]
            {
                if (zoom == 0)
                {
                    if (!moving && !rightEnd)
                    {
                        nextPos = new Vector3(nextPos.x + 0.65f, 0, 0);
                        moving = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Right");
                    }
                }
            }
            if ((Input.GetAxis("Horizontal_ZQSD") < 0.0f) && !buttonPushed) //Negative [left]
            {
                if (zoom == 0)
                {
                    if (!moving && !leftEnd)
                    {
                        nextPos = new Vector3(nextPos.x - 0.65f, 0, 0);
                        moving = true;
                        audioSource.PlayOneShot(ScrollSound, 0.8f);
                    }
                }
                if (zoom == 2)
                {
                    if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
                    {
                        buttonPushed = true;
                        keyAnim.SetTrigger("Left");
                    }
                }
            }
        }

        // The latch clears only when all four polled axes read exactly 0, so
        // settings.customHorizontalAxis must name an input axis that exists even when
        // horizontalAxis is 0. Resetting Left and Right drops any trigger the animator has not
        // consumed yet, so it cannot fire after the push ends.
        if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && buttonPushed && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0)
        {
            buttonPushed = false;

            if (keyAnim != null)
            {
                if (keyAnim.gameObject.activeInHierarchy)
                {
                    keyAnim.ResetTrigger("Right");
                    keyAnim.ResetTrigger("Left");
                }
            }
        }

        // Vector3.MoveTowards never overshoots and lands exactly on the target, so the equality
        // test ends the step. For example, going from 0 to 0.65 at 2.75 units per second takes
        // about 15 frames at 60 fps.
        if (moving)
        {
            rayPoint.localPosition = Vector3.MoveTowards(rayPoint.localPosition, nextPos, moveSpeed * Time.deltaTime);
            if (rayPoint.localPosition == nextPos)
            {
                moving = false;
            }            
        }     
    }

    /// <summary>
    /// Resets both values together, which keeps the next step relative to the first slot, since
    /// Move adds 0.65 to nextPos rather than to rayPoint's position.
    /// </summary>
    void ResetRayPoint()
    {
        rayPoint.localPosition = new Vector3(0, 0, 0);
        nextPos = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Zoom state machine for the KeyRing object. Action at zoom 0 with no step under way starts
    /// state 1, where rayPoint travels to zoomedIn and the state becomes 2. Cancel at 2 starts
    /// state 3, where rayPoint travels back to the local origin and the state returns to 0 with
    /// moving cleared. Last, keyRingTitle is shown only while KeyRing is selected at zoom 0.
    /// </summary>
    void Zoom()
    {
        if(currentSelectedItem.name == "KeyRing" && Input.GetKeyDown(settings.keys["Action"]) && zoom == 0 && !moving)
        {
            zoom = 1; //if keyring
            moving = true;
            // The ring is squared up before zooming, since its spin stops here and it would
            // otherwise keep whatever angle it had reached.
            currentSelectedItem.transform.rotation = Quaternion.Euler(0, 0, 0);
            audioSource.PlayOneShot(keyRingZoomInSound, 1f);
        }
        if (currentSelectedItem.name == "KeyRing" && Input.GetKeyDown(settings.keys["Cancel"]) && zoom == 2)
        {
            zoom = 3;
            audioSource.PlayOneShot(keyRingZoomOutSound, 1f);
        }

        if (zoom == 1)
        {
            rayPoint.localPosition = Vector3.MoveTowards(rayPoint.localPosition, zoomedIn, moveSpeed * Time.deltaTime);
            if (rayPoint.localPosition == zoomedIn)
            {

                zoom = 2;
            }
        }
        if (zoom == 3)
        {
            // Returns to the origin, the first slot's position after RefreshItemList, rather than
            // to nextPos.
            rayPoint.localPosition = Vector3.MoveTowards(rayPoint.localPosition, new Vector3(0, 0, 0), moveSpeed * Time.deltaTime);
            if (rayPoint.localPosition == new Vector3(0, 0, 0))
            {
                zoom = 0;
                moving = false; //Move only if both are exited.
            }
        }


        if (currentSelectedItem.name == "KeyRing" && zoom == 0 && keyRingTitle.activeSelf == false)
        {
            keyRingTitle.SetActive(true);
        }
        else if (currentSelectedItem.name != "KeyRing" || zoom != 0)
        {
            if (keyRingTitle.activeSelf == true)
            {
                keyRingTitle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// First switches on each key whose progress condition holds, once, and writes that key's
    /// number to keyAmount. The checks run from key02 to key08, so several unlocks in one frame
    /// leave keyAmount at the highest. It then clears the titles when zoom or the idle state is
    /// left and copies keyAmount into KeyCount. At zoom 2 it shows the title of the key in the
    /// current idle state and uses that key on Action.
    /// </summary>
    void KeyRingUpdate()
    {
        if (ProgressManager.instance.data.puzzle01Done && key02.activeSelf == false)
        {           
            ProgressManager.instance.data.keyAmount = 2;
            key02.SetActive(true);
        }
        if (ProgressManager.instance.data.torsoPuzzleDone && key03.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 3;
            key03.SetActive(true);
        }
        if (ProgressManager.instance.data.clockPuzzleIsDone && key04.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 4;
            key04.SetActive(true);
        }
        if (ProgressManager.instance.data.pianoPuzzleDone && key05.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 5;
            key05.SetActive(true);
        }
        // key06 depends on an integer state equal to 2 rather than a boolean flag.
        if (ProgressManager.instance.data.libraryPuzzleState == 2 && key06.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 6;
            key06.SetActive(true);
        }
        if (ProgressManager.instance.data.gardenPuzzleDone && key07.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 7;
            key07.SetActive(true);
        }
        if (ProgressManager.instance.data.boss03Defeated && key08.activeSelf == false)
        {
            ProgressManager.instance.data.keyAmount = 8;
            key08.SetActive(true);
        }


        //This is to keep the hover name disabled when leaving the idle1 anim
        if (keyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") == false || zoom != 2)
        {
            if (currentKey != 0)
            {
                currentKey = 0;
                key01Title.SetActive(false);
                key02Title.SetActive(false);
                key03Title.SetActive(false);
                key04Title.SetActive(false);
                key05Title.SetActive(false);
                key06Title.SetActive(false);
                key07Title.SetActive(false);
                key08Title.SetActive(false);
            }
        }

        //Switch animation to match the number of keys obtained
        if (ProgressManager.instance.data.keyAmount == 1 && keyAnim.GetInteger("KeyCount") != 1)
        {
            keyAnim.SetInteger("KeyCount", 1);         
        }
        else if (ProgressManager.instance.data.keyAmount == 2 && keyAnim.GetInteger("KeyCount") != 2)
        {            
            keyAnim.SetInteger("KeyCount", 2);
        }
        else if (ProgressManager.instance.data.keyAmount == 3 && keyAnim.GetInteger("KeyCount") != 3)
        {
            keyAnim.SetInteger("KeyCount", 3);
        }
        else if (ProgressManager.instance.data.keyAmount == 4 && keyAnim.GetInteger("KeyCount") != 4)
        {
            keyAnim.SetInteger("KeyCount", 4);
        }
        else if (ProgressManager.instance.data.keyAmount == 5 && keyAnim.GetInteger("KeyCount") != 5)
        {
            keyAnim.SetInteger("KeyCount", 5);
        }
        else if (ProgressManager.instance.data.keyAmount == 6 && keyAnim.GetInteger("KeyCount") != 6)
        {
            keyAnim.SetInteger("KeyCount", 6);
        }
        else if (ProgressManager.instance.data.keyAmount == 7 && keyAnim.GetInteger("KeyCount") != 7)
        {
            keyAnim.SetInteger("KeyCount", 7);
        }
        else if (ProgressManager.instance.data.keyAmount == 8 && keyAnim.GetInteger("KeyCount") != 8)
        {
            keyAnim.SetInteger("KeyCount", 8);
        }

        // Animator state names do not follow key order after key 3. Idle1, Idle2 and Idle3 give
        // keys 1 to 3, then Idle8 is key 4, Idle7 key 5, Idle4 key 6, Idle5 key 7 and Idle6 key 8.
        // Each branch shows only its key's title and calls the matching UseKey method on Action.
        if (zoom == 2)
        {
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle1"))
            {
                if(currentKey != 1)
                {
                    key01Title.SetActive(true);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 1;
                }
                // One Action press cannot both start the zoom and use a key: Zoom, earlier in
                // Update, reacts to Action only at zoom 0, and this block runs only at zoom 2.
                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    UseKey01();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle2"))
            {
                if (currentKey != 2)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(true);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 2;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {                    
                    UseKey02();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle3"))
            {
                if (currentKey != 3)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(true);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 3;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {                    
                    UseKey03();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle8"))
            {
                if (currentKey != 4)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(true);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 4;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {

                    UseKey04();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle7"))
            {
                if (currentKey != 5)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(true);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 5;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    UseKey05();
                }
            }
			if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle4"))
            {
                if (currentKey != 6)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(true);
                    key07Title.SetActive(false);
                    key08Title.SetActive(false);
                    currentKey = 6;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    UseKey06();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle5"))
            {
                if (currentKey != 7)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(true);
                    key08Title.SetActive(false);
                    currentKey = 7;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    UseKey07();
                }
            }
            if (keyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle6"))
            {
                if (currentKey != 8)
                {
                    key01Title.SetActive(false);
                    key02Title.SetActive(false);
                    key03Title.SetActive(false);
                    key04Title.SetActive(false);
                    key05Title.SetActive(false);
                    key06Title.SetActive(false);
                    key07Title.SetActive(false);
                    key08Title.SetActive(true);
                    currentKey = 8;
                }

                if (Input.GetKeyDown(settings.keys["Action"]))
                {
                    UseKey08();
                }
            }
        }
    }

    /// <summary>
    /// Clears the EventSystem selection and unlocks Update. It does not rebuild the row;
    /// RefreshItemList is a separate public call.
    /// </summary>
    public void OpenedTheKeysMenu()
    {        
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        locked = false;
    }

    /// <summary>
    /// Cancel closes the menu only when no step or zoom is under way and the direction latch is
    /// released. A non-KeyRing selection has its selected flag lowered before control returns to
    /// the equipment screen, and locked then stops further input.
    /// </summary>
    void CloseKeysMenu()
    {
        if (!moving && zoom == 0 && !buttonPushed)
        {
            if (Input.GetKeyDown(settings.keys["Cancel"]) && !locked)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject

                if (currentSelectedItem != null && currentSelectedItem.name != "KeyRing")
                {
                    currentSelectedItem.GetComponent<KeyItemFunction>().selected = false;
                }
                equipmentScreen.SetActive(true);
                equipmentScreen.GetComponent<InventoryTabButtons>().CloseKeysMenu();
                locked = true;
            }
        }        
    }

    /// <summary>
    /// Runs the same closing steps as CloseKeysMenu without any input or state checks, so it closes
    /// even mid-step or while zoomed, and leaves zoom and moving as they are.
    /// </summary>
    public void CloseMenuFunction()
    {
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject

        if (currentSelectedItem != null && currentSelectedItem.name != "KeyRing")
        {
            currentSelectedItem.GetComponent<KeyItemFunction>().selected = false;
        }
        equipmentScreen.SetActive(true);
        equipmentScreen.GetComponent<InventoryTabButtons>().CloseKeysMenu();
        locked = true;
    }

    void ItemFunction()
    {
        if (currentSelectedItem.name != "KeyRing")
        {
            if (Input.GetKeyDown(settings.keys["Action"]) && !moving)
            {                
            }
        }
    }

    /// <summary>
    /// Locks first so Update ignores input during the coroutine's wait. It then clears moving and
    /// zoom and snaps rayPoint to the origin, so the state is back to browsing at zoom 0.
    /// </summary>
    void UseKey01()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey01());
    }

    /// <summary>
    /// UseKey02 to UseKey08 repeat the same sequence and differ only in the coroutine they start.
    /// </summary>
    void UseKey02()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey02());
    }

    void UseKey03()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey03());
    }
    void UseKey04()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey04());
    }
    void UseKey05()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey05());
    }

    void UseKey06()
	{
		locked = true;
		moving = false;
		zoom = 0;
		rayPoint.localPosition = new Vector3(0, 0, 0);
		StartCoroutine(UsingKey06());
	}
	void UseKey07()
	{
		locked = true;
		moving = false;
		zoom = 0;
		rayPoint.localPosition = new Vector3(0, 0, 0);
		StartCoroutine(UsingKey07());
	}

    void UseKey08()
    {
        locked = true;
        moving = false;
        zoom = 0;
        rayPoint.localPosition = new Vector3(0, 0, 0);
        StartCoroutine(UsingKey08());
    }

    /// <summary>
    /// Starts the fade and the jiggle sound, then waits 0.25 s of scaled time, so with
    /// Time.timeScale at 0 the rest never runs. It then clears the EventSystem selection, passes
    /// key 1 to Interaction and hides its title. locked stays true, so the menu needs
    /// OpenedTheKeysMenu before it accepts input again.
    /// </summary>
    IEnumerator UsingKey01()
    {        
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey01();        
        key01Title.SetActive(false);
        // Deactivating the GameObject stops Update and any coroutine still running on this
        // component, so it stays the final step.
        gameObject.SetActive(false);        
    }

    /// <summary>
    /// UsingKey02 to UsingKey08 follow the same steps, each calling its own Interaction method and
    /// hiding its own title.
    /// </summary>
    IEnumerator UsingKey02()
    {
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey02();        
        key02Title.SetActive(false);
        gameObject.SetActive(false);        
    }

    IEnumerator UsingKey03()
    {
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey03();        
        key03Title.SetActive(false);
        gameObject.SetActive(false);        
    }
    IEnumerator UsingKey04()
    {
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey04();        
        key04Title.SetActive(false);
        gameObject.SetActive(false);        
    }
    IEnumerator UsingKey05()
    {
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey05();        
        key05Title.SetActive(false);
        gameObject.SetActive(false);        
    }

    IEnumerator UsingKey06()
	{
		fadeControl.SetBool("Fade", true);
		audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
		yield return new WaitForSeconds(0.25f);
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
		interact.UseKey06();        
		key06Title.SetActive(false);
		gameObject.SetActive(false);        
	}
	IEnumerator UsingKey07()
	{
		fadeControl.SetBool("Fade", true);
		audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
		yield return new WaitForSeconds(0.25f);
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
		interact.UseKey07();        
		key07Title.SetActive(false);
		gameObject.SetActive(false);        
	}
    IEnumerator UsingKey08()
    {
        fadeControl.SetBool("Fade", true);
        audioSource.PlayOneShot(keyRingJiggleSound, 0.8f);
        yield return new WaitForSeconds(0.25f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null); //Deselects any available GameObject
        interact.UseKey08();        
        key08Title.SetActive(false);
        gameObject.SetActive(false);        
    }
}
