/*
 * Sends the player to another scene when they touch this trigger, but only while the player is in
 * a state where leaving is allowed. The state checks run on both enter and stay, so a player who
 * walks in mid-swap, mid-jump or mid-dodge is still sent through once that state ends. When they
 * pass, any ram attack is cancelled, the game is paused and `FadeToScene` runs. `FadeToScene`
 * fades the screen out, unloads the current scene's content, triggers the exclusive fade on the
 * interaction component and then loads `myScene`. The `activated` flag keeps all of this to a
 * single run for the object's lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GardenNonDoor : MonoBehaviour
{
    private Animator fadeControl;
    /// <summary>
    /// Set once the transition has started. It is never cleared, so a second fade or scene load
    /// cannot be queued.
    /// </summary>
    private bool activated;
    private PauzeGame pauze;

    /// <summary>
    /// Scene name passed to `LoadScene` and not checked here, so it must match a scene in the
    /// build.
    /// </summary>
    public string myScene;
    private Animator anim;
    private AlisaAttributes attributes;

    // Start is called before the first frame update
    void Start()
    {
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        // The Animator comes from a child of the player, while the attributes come from the player
        // object itself.
        anim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == ("Player") && !activated)
        {
            // Each nested check blocks the transition. A swap in either phase, a layer-0
            // transition in progress, any nonzero `jumpState` or either dodge state keeps the
            // player from leaving on this frame.
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") && !anim.IsInTransition(0) && attributes.jumpState == 0)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") && !anim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                    {
                        // A ram in progress gets `StopAttack`, so the attack does not carry on
                        // while the scene fades out.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
                        {
                            anim.SetTrigger("StopAttack");
                        }

                        // `activated` is set before the coroutine starts, which keeps the stay
                        // handler from starting another one on a later frame.
                        activated = true;
                        StartCoroutine(FadeToScene());
                        pauze.pauzeOn();
                    }
                }
            }
        }
    }

    private void OnTriggerStay(Collider collision)
    {
        // Same gate as `OnTriggerEnter`, checked on every frame the player stays inside. It picks
        // up a player who entered while still blocked.
        if (collision.gameObject.tag == ("Player") && !activated)
        {
            if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap"))
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") && !anim.IsInTransition(0) && attributes.jumpState == 0)
                {
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Dodging") && !anim.GetCurrentAnimatorStateInfo(0).IsName("DodgeLand"))
                    {
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack"))
                        {
                            anim.SetTrigger("StopAttack");
                        }

                        activated = true;
                        StartCoroutine(FadeToScene());
                        pauze.pauzeOn();
                    }
                }
            }
        }
    }

    IEnumerator FadeToScene()
    {
        // Each 0.5 s wait gives the fade animation time to play. Content is unloaded halfway
        // through, and the scene loads only after the full second.
        fadeControl.SetBool("Fade", true);
        yield return new WaitForSeconds(0.5f);

        GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

        yield return new WaitForSeconds(0.5f);
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().ExclusiveSceneFade();
        UnityEngine.SceneManagement.SceneManager.LoadScene(myScene);
    }
}
