/*
 * Walks a figure along navPoints by stepping forward each physics step and turning toward the
 * current point, moving on to the next once within 1.5 units; special picks where it stops.
 * Footsteps loop once a random delay ends, and GrabSound plays the manager's grab clip on a child
 * audio source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectorEndingCutscene : MonoBehaviour
{
    /// <summary>
    /// Read from index 1; special 0 reads indices 1 to 3, special 1 reads 1 to 4.
    /// </summary>
    public Transform[] navPoints;
    public bool wait;
    public int pathNumber = 1;
    public int special = 0;
    CapsuleCollider capcol;
    public int state;
    Rigidbody rb;
    public DollMasterCutscenes cutsceneManager;
    AudioSource source;
    public AudioClip walkSound;
    bool footstepOn;
    public bool justWalk;

    float turnSpeed = 1.5f;
    float walkSpeed = 2.0f;

    AudioSource source2;

    void Start()
    {
        capcol = GetComponent<CapsuleCollider>();
        pathNumber = 1;
        rb = GetComponent<Rigidbody> ();
        source = GetComponent<AudioSource>();
        StartCoroutine(StartFootstep());
        source2 = GetComponentInChildren<AudioSource>();
    }

    void FixedUpdate()
    {
            if (!wait)
            {
                transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
                Vector3 move = navPoints[pathNumber].position - transform.position;
                move.y = 0;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(move), turnSpeed * Time.deltaTime);

                if (Vector3.Distance(transform.position, navPoints[pathNumber].position) < 1.5f)
                {
                    pathNumber++;
                    // With special 1, reaching point 2 raises the turn speed to 2.2 and reaching
                    // point 3 turns off the capsule collider; with special 0 the walk stops once
                    // point 3 is reached.
                    if (pathNumber == 3 && special == 1 && capcol.enabled)
                    {
                    capcol.enabled = false;
                }
                    else if (pathNumber == 2 && special == 1 && turnSpeed != 11 / 5f)
                    {
                    turnSpeed = 11 / 5f;
                }
                if (pathNumber == 4 && special == 0)
                {
                        wait = true;
                    }

                }

                if (special == 1)
                {
                    // Beyond z = -10.45 it pitches down at 200 degrees per second: x goes from 0,
                    // wraps to about 356, and stops at 326.2 or below, about 34 degrees in roughly
                    // 0.17 seconds, with y and z set to 0.
                    if (transform.position.z > -209f/20f)
                    {
                        if (transform.eulerAngles.x > 326.2f || transform.eulerAngles.x == 0)
                        {
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x - 200 * Time.deltaTime, 0, 0);
                        if(cutsceneManager.cutsceneVersion == 0)
                            walkSpeed = 23 / 10f;
                        else
							walkSpeed = 3f;
                    }
                    }
                    if (pathNumber == 5)
                    {
                        wait = true;
                    }
                }
            }

            if (justWalk)
            {
                transform.Translate(Vector3.forward * Time.deltaTime);
            }
        
        rb.velocity = Vector3.zero;
        FootStep();
    }
    public void FootStep() 
    {
        if (footstepOn && !source.isPlaying)
        {
            source.PlayOneShot(walkSound);
        }
    }

    IEnumerator StartFootstep () 
    {
        // A random 0 to 1.8 second delay keeps walkers started together out of step.
        yield return new WaitForSeconds(Random.Range(0, (9f/5f)));
        footstepOn = true;
    }

    public void GrabSound ()
    {
        source2.PlayOneShot(cutsceneManager.collectorGrabSound, 1.8f);
    }
}
