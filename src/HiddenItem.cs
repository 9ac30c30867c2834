/*
 * Makes an item pickable once the dialogue reaches the ActivateTextAtLine endLine, by enabling the
 * item's BoxCollider. After the item has been deactivated, it redirects this object's dialogue
 * range to startLineEnd and endLineEnd.
 */
using UnityEngine;

public class HiddenItem : MonoBehaviour
{
    TextBoxManager textBox;
    ActivateTextAtLine text;

    public bool activated;

    public GameObject myItem;

    public int startLineEnd;
    public int endLineEnd;

    void Start()
    {
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        text = gameObject.GetComponent<ActivateTextAtLine>();
    }

    // Update is called once per frame
    void Update()
    {
        if (textBox.currentLine == text.endLine)
        {
            // activated makes the collider enabling happen once, and only while the item is still
            // active.
            if (myItem.activeSelf == true && activated == false)
            {
                myItem.GetComponent<BoxCollider>().enabled = true;
                activated = true;
            }
        }

        if (!myItem.activeSelf)
        {
            if (startLineEnd == 0)
            {
                text.startLine = 97;
            }
            else
            {
                text.startLine = startLineEnd;
            }

            if (endLineEnd == 0)
            {
                text.endLine = 97;
            }
            else
            {
                text.endLine = endLineEnd;
            }
        }
    }
}
