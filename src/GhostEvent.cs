/*
 * Plays a one-time ghost walk. When the player enters the trigger, the ghost is shown and moves
 * forward at 0.85 units per second for 6 s. It is then hidden, ghostEventDone is saved and this
 * object disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhostEvent : MonoBehaviour
{
    public GameObject ghost;
    bool walking;
    void Start()
    {
        if(ProgressManager.instance.data.ghostEventDone)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (walking && ghost.activeSelf)
        {
            ghost.transform.Translate(Vector3.forward * 0.85f * Time.deltaTime);
        }
    }

    void OnTriggerEnter(Collider player)
    {
        // walking blocks a second start while the timer runs.
        if (player.tag == "Player" && !ProgressManager.instance.data.ghostEventDone && !walking)
        {
            ghost.SetActive(true);
            StartCoroutine(Timer());
            walking = true;
        }
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(6);
        walking = false;
        ghost.SetActive(false);
        ProgressManager.instance.data.ghostEventDone = true;
        gameObject.SetActive(false);
    }
}
