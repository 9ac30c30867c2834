/*
 * When heavenSwitch02On is already set at scene start, fires the animator's "Skip" trigger and
 * deactivates dialogueCollider.
 */
using UnityEngine;

public class ArchiveMidDoor : MonoBehaviour {

    public GameObject dialogueCollider;
    private Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        if(ProgressManager.instance.data.heavenSwitch02On == true)
        {
            anim.SetTrigger("Skip");
            dialogueCollider.SetActive(false);
        }
	}
	

}
