/*
 * Depending on progress and the active scene, swaps an interaction collider for a pickable item
 * and points the texts at new lines. Later, it brings the collider back once the item is gone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HiddenChemicalItem : MonoBehaviour
{
    public BoxCollider item;
    public GameObject interactionCol01;
    private ActivateTextAtLine interactionText;
    public bool extra;
    public ActivateTextAtLine interactionText02;
    // Start is called before the first frame update
    void Start()
    {
        interactionText = interactionCol01.GetComponent<ActivateTextAtLine>();

        // `&&` binds tighter than `||`, so the condition reads as (boss 3 defeated in AltarRoom)
        // or (`boss04Defeated` equal to 3 in OperationRoom).
        if (ProgressManager.instance.data.boss03Defeated && SceneManager.GetActiveScene().name == "AltarRoom" || ProgressManager.instance.data.boss04Defeated == 3 && SceneManager.GetActiveScene().name == "OperationRoom")
        {
            interactionCol01.SetActive(false);
            item.enabled = true;
            // These line numbers take effect when the collider comes back in `Update`.
            interactionText.startLine = 623;
            interactionText.endLine = 623;

            if (extra)
            {
                interactionText02.startLine = 627;
                interactionText02.endLine = 627;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!item.gameObject.activeSelf && !interactionCol01.activeSelf)
        {
            interactionCol01.SetActive(true);
        }
    }
}
