using UnityEngine;

/// <summary>
/// Plays a jammed-door sound once each time the text box reaches line 431.
/// </summary>
public class GateToWaterBoss : MonoBehaviour
{
    public AudioClip doorJammedSound;
    private AudioSource audioSource;
    private ActivateTextAtLine text;
    private bool interacting;

    void Start()
    {
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        text = GetComponent<ActivateTextAtLine>();

        // Until boss02 is defeated the object is renamed to DialogueCollider, so code that finds
        // it by that name treats it as a dialogue source.
        if (!ProgressManager.instance.data.boss02Defeated)
        {
            gameObject.name = "DialogueCollider";
        }
    }

    void Update()
    {
        // interacting keeps the sound from replaying every frame while line 431 is shown; it
        // clears once the line changes, so a later visit plays it again.
        if (!interacting && text.theTextBox.currentLine == 431)
        {
            audioSource.PlayOneShot(doorJammedSound, 1f);
            interacting = true;
        }

        if (interacting && text.theTextBox.currentLine != 431)
        {
            interacting = false;
        }
    }
}
