/*
 * Enables exactly one of two BoxColliders at Start, based on saved slots. For kindOfItem 0, the
 * item collider is used when either weapon slot is 0. For kindOfItem 1, it is used only when both
 * weapon slots and slot03Dress are 0. Otherwise the dialogue collider is enabled, and any other
 * kind leaves both colliders as set in the scene.
 */
using UnityEngine;

public class SwapItemColliders : MonoBehaviour
{
	private BoxCollider itemCol;
	public BoxCollider dialogueCol;
	public int kindOfItem;
    // Start is called before the first frame update
    void Start()
    {
		itemCol = GetComponent<BoxCollider>();
        if(kindOfItem == 0)
        {
            if (ProgressManager.instance.data.slot01Weapon == 0 || ProgressManager.instance.data.slot02Weapon == 0)
            {
                itemCol.enabled = true;
                dialogueCol.enabled = false;
            }
            else
            {
                itemCol.enabled = false;
                dialogueCol.enabled = true;
            }
        }
        else if (kindOfItem == 1)
        {
            if (ProgressManager.instance.data.slot01Weapon == 0 && ProgressManager.instance.data.slot02Weapon == 0 && ProgressManager.instance.data.slot03Dress == 0)
            {
                itemCol.enabled = true;
                dialogueCol.enabled = false;
            }
            else
            {
                itemCol.enabled = false;
                dialogueCol.enabled = true;
            }
        }

    }
}
