/*
 * Activate records the active object tagged MainCamera. Update then waits for dialogue line
 * lineCameraOn to apply one-shot effects: switch to specialCamera, play a sound, activate an
 * object, enable a collider, and set door lock flags in ProgressManager. At lineCameraOff it
 * restores the recorded camera and clears activated. done makes each half run once per activation
 * and only in that order.
 */
using UnityEngine;

public class GenericSpecialInteraction : MonoBehaviour
{
    ActivateTextAtLine activateText;

    public int lineCameraOn;
    public int lineCameraOff;

    public GameObject specialCamera;
    /// <summary>
    /// Set only in Activate. Update uses it whenever specialCamera is assigned, so Activate must be
    /// called before the dialogue reaches lineCameraOn.
    /// </summary>
    GameObject lastCamera;

    public bool activated;
    int stage;
    AudioSource audioSource;
    public AudioClip interactionSound;
    public bool setSomethingActive;
    public GameObject activateGameObject;
    public bool isDevilGate;

    public bool enableABoxCol;
    public BoxCollider boxCol;

    bool done;

    public bool altarRoomDoor;
    public bool candleRoomDoor;
    public bool archiveMidDoor;
    public bool churchGate;

    void Start()
    {
        activateText = GetComponent<ActivateTextAtLine>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (activated)
        {
            // done blocks this block from repeating while the line stays at lineCameraOn. It also
            // makes the restore block below wait until this block has run.
            if (activateText.theTextBox.currentLine == lineCameraOn && !done)
            {
                done = true;
                if (specialCamera != null)
                {
                    specialCamera.SetActive(true);
                    lastCamera.SetActive(false);
                }
                if (interactionSound != null)
                {
                    // The sound plays at volume 0.75 through the AudioSource on the PlayerUI
                    // object.
                    audioSource.PlayOneShot(interactionSound, 0.75f);
                }
                // The activeSelf and enabled checks mean an object or collider that is already on
                // is left untouched.
                if(setSomethingActive && activateGameObject != null && !activateGameObject.activeSelf)
                {
                    activateGameObject.SetActive(true);
                }
                if(enableABoxCol && boxCol != null && !boxCol.enabled)
                {
                    boxCol.enabled = true;
                }
                // The door flags form an else-if chain: only the first true flag, in the order
                // altar, candle, archive, church, is saved. isDevilGate is checked separately and
                // can be combined with any of them.
                if (altarRoomDoor)
                {
                    ProgressManager.instance.data.altarRoomDoorLocked = true;
                }
                else if (candleRoomDoor)
                {
                    ProgressManager.instance.data.candleRoomDoorLocked = true;
                }
                else if (archiveMidDoor)
                {
                    ProgressManager.instance.data.archiveMidDoorLocked = true;
                }
                else if(churchGate)
                {
                    ProgressManager.instance.data.churchGateLocked = true;
                }
                if(isDevilGate)
                {
                    ProgressManager.instance.data.devilDoorLocked = true;
                }
            }

            if (activateText.theTextBox.currentLine == lineCameraOff && done)
            {
                done = false;
                if (specialCamera != null)
                {
                    specialCamera.SetActive(false);
                    lastCamera.SetActive(true);

                }
                
                // Clearing activated stops all checks until Activate is called again.
                activated = false;
            }
        }
    }

    public void Activate()
    {
        lastCamera = GameObject.FindWithTag("MainCamera");
        activated = true;
    }
}
