/*
 * Sends the player to the "Forest" scene when they stand against this collider in a settled state.
 * The exit starts only if the animator's base layer is not in a "Swap" or "SwapHold" tagged state,
 * is not in a transition, and jumpState is 0. The activated flag makes the exit fire only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitToForest : MonoBehaviour {

    private Animator fadeControl;
    private bool activated;
    private PauzeGame pauze;
    private Animator anim;
    private AlisaAttributes attributes;
	// Use this for initialization
	void Start () {
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
	}

    /// <summary>
    /// Uses OnCollisionStay rather than Enter, so a player who touches the exit mid-swap or
    /// mid-jump still leaves once they settle while in contact.
    /// </summary>
    void OnCollisionStay (Collision collision)
    {
        if(collision.gameObject.tag == "Player" && activated == false)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") && !anim.IsInTransition(0) && attributes.jumpState == 0)
                {
                    activated = true;
                    StartCoroutine(GoToForest());
                    pauze.SoftPauzeOn();
                }
            }
        }
    }

    /// <summary>
    /// Fades out for 1 s, calls ExclusiveSceneFade on the Interaction component of the object
    /// tagged "RayCastPoint", and then loads the scene.
    /// </summary>
    private IEnumerator GoToForest()
    {
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(1f);
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().ExclusiveSceneFade();
        SceneManager.LoadScene("Forest");
    }
}
