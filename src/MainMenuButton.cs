/*
 * Gives each menu button a move sound and an optional selection marker. On selection it plays
 * moveSelected only if a navigation axis is held, so selection set from code without input stays
 * silent. The WASD or ZQSD axes also count, chosen by the sign of settings.keyboardAlt. Buttons
 * flagged isButtonSettingsThing show arrowsStuff only while they are the selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuButton : MonoBehaviour, ISelectHandler
{
    public AudioSource audioSource;
    public AudioClip moveSelected;
    Settings settings;
    public GameObject arrowsStuff;
    public bool isButtonSettingsThing;

    private void Awake()
    {
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
    }
    public void OnSelect(BaseEventData eventData)
    {
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis(settings.customHorizontalAxis) != 0 || Input.GetAxis(settings.customVerticalAxis) != 0)
        {
            audioSource.PlayOneShot(moveSelected, 1);
        }
        // keyboardAlt above 0 checks WASD, below 0 checks ZQSD, and 0 checks neither.
        if (settings.keyboardAlt > 0)
        {
            if (Input.GetAxis("Horizontal_WASD") != 0 || Input.GetAxis("Vertical_WASD") != 0)
            {
                audioSource.PlayOneShot(moveSelected, 1);
            }
        }
        else if ( settings.keyboardAlt < 0 )
        {
            if ( Input.GetAxis("Horizontal_ZQSD")   != 0 || Input.GetAxis("Vertical_ZQSD")   != 0 )
            {
                audioSource.PlayOneShot(moveSelected, 1);
            }
        }
    }

    private void Update()
    {
        if (isButtonSettingsThing&&arrowsStuff!=null)
        {
            if (EventSystem.current.currentSelectedGameObject == this.gameObject)
            {
                arrowsStuff.SetActive(true);
            }
            else
            {
                arrowsStuff.SetActive(false);
            }
        }
    }
}
