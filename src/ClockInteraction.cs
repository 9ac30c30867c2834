/*
 * Runs the clock puzzle. Start restores the clock's face from saved progress. Update switches
 * between the game camera and the close-up clock camera as the shared text box reaches certain
 * lines, and lets the player turn both clock hands once the pointers are connected. The fields
 * form a small state machine: active and finished gate steering, keyFell and keyGoesUp cover the
 * eye key's fall and rise after the solve, and pickingKey steps through two dialog stages before
 * the puzzle is saved as done. ConnectPulseMeter and ConnectPointers swap the clock face and save
 * progress, and the two Interact methods open the close-up view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClockInteraction : MonoBehaviour {
    // Diverse variabelen

    public Image backgroundImage;

    /// <summary>
    /// Dialog trigger on this object. Start, Cancel and the key sequence rewrite its startLine and
    /// endLine before calling ActivateText, so each call shows a single dialog line.
    /// </summary>
    ActivateTextAtLine activateText;
    PauzeGame pauze;
    /// <summary>
    /// Text box driven by activateText; Update both reads and writes its currentLine to move
    /// between camera views.
    /// </summary>
    TextBoxManager textBox;
    /// <summary>
    /// Holds the key bindings (the keys dictionary) and the alternative axis modes that
    /// MovePointers reads.
    /// </summary>
    Settings settings;

    // Camera en background stuff
    public GameObject gameCamera;
    /// <summary>
    /// Close-up camera. Every switch in this class turns one camera on and the other off, and the
    /// audio block at the end of Update keys off this one.
    /// </summary>
    public GameObject clockCamera;

    public Sprite clockBackground;
    public Sprite pulseMeterBackground;
    /// <summary>
    /// Visible only while the pulse meter is the clock face; ConnectPulseMeter also reaches the
    /// PulseMeterPointer script through it.
    /// </summary>
    public GameObject pulseMeterPointer;

    // Andere
    public bool pulseMeterConnected;
    public bool pointersConnected;
    /// <summary>
    /// True while the player is in the close-up view; gates both Cancel and pointer steering.
    /// </summary>
    public bool active;

    // Wijzers
    public GameObject pointersCollection;
    public Transform bigPointer;
    public Transform smallPointer;
    /// <summary>
    /// Set by every hand step and cleared only when all relevant axes read zero, so the solution is
    /// checked only after the player lets go.
    /// </summary>
    bool buttonPressed;
    /// <summary>
    /// Grows toward 1 while pointerLock is set; see the cooldown at the end of MovePointers.
    /// </summary>
    float pointerCoolDown;
    /// <summary>
    /// Blocks further hand steps until the cooldown runs out, which allows at most one step per
    /// frame.
    /// </summary>
    bool pointerLock;
    /// <summary>
    /// 1 normally, 4 while Sprint is held; scales every hand step.
    /// </summary>
    float multiplier = 1f;

    // Deur gerelateerde stuff
    public GameObject sheepDoors;
    /// <summary>
    /// Set once the hands reach the solution; stops steering and keeps the solve effects from
    /// running twice.
    /// </summary>
    public bool finished;

    // Eyekey
    public Animator eyeKeyAnim;
    Transform eyeKey;
    /// <summary>
    /// True from the first frame the key animator is in a Fall-tagged state until the player
    /// confirms after the key has risen.
    /// </summary>
    bool keyFell;
    bool keyGoesUp;
    /// <summary>
    /// 0 when idle, 1 while GettingKey01 waits, 2 while the pick-up dialog waits for confirmation.
    /// </summary>
    int pickingKey;

    // Audio
    AudioSource audioSource;
    public AudioClip movePointer;
    public AudioClip clockChime;
    public AudioClip keyFall;
    AudioSource clockAudio;

    void Start () {
        activateText = gameObject.GetComponent<ActivateTextAtLine>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        textBox = activateText.theTextBox;
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        eyeKey = eyeKeyAnim.gameObject.transform;
        clockAudio = GetComponent<AudioSource>();

        // Wat de achtergrond is
        if (ProgressManager.instance.data.pulseMeterUsed && !ProgressManager.instance.data.clockPointersUsed) {
            pulseMeterConnected = true;
            backgroundImage.sprite = pulseMeterBackground;
            pulseMeterPointer.SetActive(true);
            sheepDoors.SetActive(false);
        } else if (ProgressManager.instance.data.clockPointersUsed && !ProgressManager.instance.data.clockPuzzleIsDone) {
            pointersConnected = true;
            pointersCollection.SetActive(true);
            backgroundImage.sprite = clockBackground;
            sheepDoors.SetActive(true);
        } else if (ProgressManager.instance.data.clockPuzzleIsDone) {
            activateText.startLine = 238;
            activateText.endLine = 238;
        }       
    }

    void Update () {
        // Als de spelerwil interacten.
        if (textBox.currentLine == 258) {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"])) {
                gameCamera.SetActive(false);
                clockCamera.SetActive(true);
                textBox.currentLine = 235;
                active = true;
            }
        }
    
        // Als de "minipuzzel" gestart wordt. Gaat alles stoppen.
        if (active && !finished && !keyGoesUp && !keyFell) {
            if (!pauze.pauzed) {
                pauze.pauzeOn();
            }
            Cancel();
        }
        // Camera's aan en uitzetten.
        if (textBox.currentLine == 255 && clockCamera.activeSelf == false) {
            gameCamera.SetActive(false);
            clockCamera.SetActive(true);
        }

        if (textBox.currentLine == 256 && clockCamera.activeSelf == true) {
            gameCamera.SetActive(true);
            clockCamera.SetActive(false);
            textBox.currentLine = 235;
        }

        if (textBox.currentLine == 262 && clockCamera.activeSelf == false) {
            gameCamera.SetActive(false);
            clockCamera.SetActive(true);
            textBox.currentLine = 235;
            active = true;
        }

        // Als de speler naar links of rechts stuurt, draaien beide wijzers mee.
        if (pointersConnected && active && !finished && !keyGoesUp && !keyFell) {
            MovePointers();
        }
        // Oogsleutel valt omlaag.
        if (eyeKey.gameObject.activeInHierarchy) {
            if (eyeKeyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Fall") &&  !keyFell ) {
                keyFell = true;
                activateText.startLine = 265;
                activateText.endLine = 265;
                activateText.ActivateText();
                StartCoroutine(FallingKeySound());
            }
            if (keyFell) {
                if (eyeKeyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Fall") && !pauze.pauzed) {
                    pauze.pauzeOn();
                }
            }
            if (eyeKeyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f) {
                if (eyeKeyAnim.GetCurrentAnimatorStateInfo(0).IsTag("Fall")) {
                    eyeKey.localPosition = new Vector3(0f, -5.85f, 7.18f);
                    keyGoesUp = true;
                    eyeKeyAnim.SetTrigger("Idle");               
                }
            }
        }
        // Rises at 1.5 units per second. From y -5.85 to -2.68 is 3.17 units, about 2.1 seconds.
        // MoveTowards lands exactly on the target, so the equality check ends the rise.
        if (keyGoesUp) {
            eyeKey.localPosition = Vector3.MoveTowards(eyeKey.localPosition, new Vector3(0f, -2.68f, 7.18f), 1.5f * Time.deltaTime);
            if (eyeKey.localPosition == new Vector3(0f, -2.68f, 7.18f)) {
                keyGoesUp = false;
            }
        }
       
        // Once the key is back at its raised spot, Action or Cancel saves the puzzle as done,
        // returns to the game camera, sets the player's isInteracting pose and starts the two-step
        // pick-up dialog.
        if (keyFell && eyeKey.localPosition == new Vector3(0f, -2.68f, 7.18f)) {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"])) {
                keyFell = false;
                ProgressManager.instance.data.clockPuzzleIsDone = true;
                activateText.startLine = 267;
                activateText.endLine = 267;
                activateText.scrollingText = false;
                clockCamera.SetActive(false);
                gameCamera.SetActive(true);
                GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", true);
                pauze.pauzeOn();
                pickingKey = 1;
                StartCoroutine(GettingKey01());
            }
        }
        // Keeps the pause held for the whole pick-up sequence.
        if (pickingKey > 0 && !pauze.pauzed) {
            pauze.pauzeOn();
        }
        // GettingKey02 sets pickingKey to 0 before its first yield, so a key press starts it only
        // once.
        if (pickingKey == 2) {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"])) {
                StartCoroutine(GettingKey02());
            }
        }

        // Audio
        if (clockAudio.spatialBlend != 0f && clockCamera.activeSelf) {
            clockAudio.spatialBlend = 0f;
        } else if (clockAudio.spatialBlend != 0.9f && !clockCamera.activeSelf) {
            clockAudio.spatialBlend = 0.9f;
        }
    }

    /// <summary>
    /// Turns the face into the pulse meter and saves that the meter was used. The pointer is shown
    /// before SetTheCode, which rolls a fresh code, stores it in progress data and starts the
    /// pulsing loop.
    /// </summary>
    public void ConnectPulseMeter() {
        ProgressManager.instance.data.pulseMeterUsed = true;
        pulseMeterConnected = true;
        backgroundImage.sprite = pulseMeterBackground;
        pulseMeterPointer.SetActive(true);
        sheepDoors.SetActive(false);
        pulseMeterPointer.GetComponentInParent<PulseMeterPointer>().SetTheCode();
    }

    /// <summary>
    /// Reacts only to Cancel pressed this frame. Leaving resets both hands to zero, so steering
    /// progress is lost each time the player steps out. Which dialog line appears depends on which
    /// part is connected.
    /// </summary>
    void Cancel() {
        // Dit stopt met interacten met de puzzel.
        if (Input.GetKeyDown(settings.keys["Cancel"])) {
            active = false;
            gameCamera.SetActive(true);
            clockCamera.SetActive(false);
            if (pulseMeterConnected) {
                activateText.startLine = 259;
                activateText.endLine = 259;
                activateText.ActivateText();
            }
            if (pointersConnected) {
                activateText.startLine = 263;
                activateText.endLine = 263;
                activateText.ActivateText();
                bigPointer.localEulerAngles = new Vector3(0f, 0f, 0f);
                smallPointer.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Opens the close-up for the pulse meter face and sets the pause; the doors are kept hidden as
    /// in that face's setup.
    /// </summary>
    public void InteractionWithPulseMeterConnected() {
        gameCamera.SetActive(false);
        clockCamera.SetActive(true);
        sheepDoors.SetActive(false);
        active = true;
        pauze.pauzeOn();
    }

    /// <summary>
    /// Swaps the face from pulse meter to clock hands and saves the change. Clearing
    /// pulseMeterConnected makes Cancel show only the pointer line (263).
    /// </summary>
    public void ConnectPointers() {
        backgroundImage.sprite = clockBackground;
        sheepDoors.SetActive(true);
        pointersCollection.SetActive(true);
        pointersConnected = true;
        pulseMeterConnected = false;
        pulseMeterPointer.SetActive(false);
        ProgressManager.instance.data.clockPointersUsed = true;
        GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>().itemList[4].SetActive(false);
        print("Removed the clock pointers because I interacted with the clock?");
    }

    public void InteractWithPointersConnected() {
        gameCamera.SetActive(false);
        clockCamera.SetActive(true);
        pulseMeterPointer.SetActive(false);
        active = true;
        pauze.pauzeOn();
    }
    
    /// <summary>
    /// Each accepted step turns the big hand 6° and the small one 0.5°, both times multiplier,
    /// keeping a 12:1 ratio. Negative input adds to z and positive input subtracts. Every branch
    /// needs !pointerLock and then sets it, so at most one step is taken per frame, whatever inputs
    /// are held.
    /// </summary>
    public void MovePointers() {
        if (!finished) {
            if (Input.GetKey(settings.keys["Sprint"])) {
                multiplier = 4f;
            } else {
                multiplier = 1;
            }
            // Default axis, with a 0.1 dead zone.
            if (Input.GetAxis("Horizontal") < -0.1f && !pointerLock) {
                bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z + 6f * multiplier);
                smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z + 0.5f * multiplier);
                buttonPressed = true;
                pointerLock = true;
                audioSource.PlayOneShot(movePointer);
            }

            if (Input.GetAxis("Horizontal") > 0.1f && !pointerLock) {
                bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z - 6f * multiplier);
                smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z - 0.5f * multiplier);
                buttonPressed = true;
                pointerLock = true;
                audioSource.PlayOneShot(movePointer);
            }

            // Custom axis, read only when settings.horizontalAxis is non-zero. Both signs map it
            // the same way, with a 0.5 dead zone.
            if (settings.horizontalAxis > 0) {
                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z - 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z - 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }

                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z + 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z + 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }
            }

            if (settings.horizontalAxis < 0) {
                if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z + 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z + 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }

                if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z - 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z - 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }
            }

            // Alternative layouts: keyboardAlt > 0 reads the WASD axis and < 0 the ZQSD axis. Any
            // non-zero value counts as a step.
            if (settings.keyboardAlt > 0) {
                if (Input.GetAxis("Horizontal_WASD") < 0f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z + 6f* multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z + 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }

                if (Input.GetAxis("Horizontal_WASD") > 0f  && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z - 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z - 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }
            }

            if (settings.keyboardAlt < 0) {
                if (Input.GetAxis("Horizontal_ZQSD") < 0f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z + 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z + 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }

                if (Input.GetAxis("Horizontal_ZQSD") > 0f && !pointerLock) {
                    bigPointer.localEulerAngles = new Vector3(0f, 0f, bigPointer.localEulerAngles.z - 6f * multiplier);
                    smallPointer.localEulerAngles = new Vector3(0f, 0f, smallPointer.localEulerAngles.z - 0.5f * multiplier);
                    buttonPressed = true;
                    pointerLock = true;
                    audioSource.PlayOneShot(movePointer);
                }
            }   
        }
        // Cooldown om te zorgen dat de wijzers niet oneindig snel ronddraaien.
        if (Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && Input.GetAxis("Horizontal") ==  0 && Input.GetAxis("Vertical") ==  0 && settings.keyboardAlt == 0
            || Input.GetAxis("Horizontal") ==  0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && settings.keyboardAlt > 0
            || Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis(settings.customHorizontalAxis) == 0 && Input.GetAxis(settings.customVerticalAxis) == 0 && settings.keyboardAlt < 0
        ) {
            // Reached only when every axis belonging to the current keyboardAlt mode reads exactly
            // zero, meaning the player has let go.
            buttonPressed = false;
        }
        // Adds 13 × deltaTime per frame and unlocks once past 1. At 60 fps that is 13/60 ≈ 0.22
        // per frame, so the lock clears on the fifth frame and a held input steps about 12 times
        // per second.
        if (pointerLock) {
            pointerCoolDown += 13f * Time.deltaTime;
            if (pointerCoolDown > 1f) {
                pointerCoolDown = 0f;
                pointerLock = false;
            }
        }
        // Als je niet meer stuurt en de wijzers op de juiste tijd staan, is de puzzel opgelost.
        if (!buttonPressed) {
            if (smallPointer.localEulerAngles.z > 114f) {
                if (smallPointer.localEulerAngles.z < 116f) {
                    if (bigPointer.localEulerAngles.z > 299f) {
                        if (bigPointer.localEulerAngles.z < 301f && !finished) {
                            print("Finished puzzle");
                            sheepDoors.GetComponent<Animator>().SetTrigger("Open");
                            StartCoroutine(KeyFallDelay());
                            finished = true;
                            audioSource.PlayOneShot(clockChime);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.23 s after the doors start opening before giving the key animator its Fall trigger;
    /// Update then detects the Fall state.
    /// </summary>
    IEnumerator KeyFallDelay() {
        yield return new WaitForSeconds(0.23f);
        eyeKeyAnim.SetTrigger("Fall");
    }

    IEnumerator GettingKey01() {
        yield return new WaitForSeconds(0.1f);
        activateText.ActivateText();
        pickingKey = 2;
    }

    IEnumerator GettingKey02() {
        pickingKey = 0;
        pauze.pauzeOn();
        active = false;
        GameObject.FindWithTag("Player").GetComponentInChildren<Animator>().SetBool("isInteracting", false);
        ProgressManager.instance.data.clockPuzzleIsDone = true;
        yield return new WaitForSeconds(0.3f);
        pauze.pauzeOff();
        activateText.startLine = 238;
        activateText.endLine = 238;
        activateText.scrollingText = true;
    }

    /// <summary>
    /// Plays the fall sound 0.9 s after the Fall state is first seen.
    /// </summary>
    IEnumerator FallingKeySound() {
        yield return new WaitForSeconds(.9f);
        audioSource.PlayOneShot(keyFall);
    }
}
