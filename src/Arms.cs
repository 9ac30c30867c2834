/*
 * An enemy that hides until the player stands in its trigger, then rises with a random idle pose
 * and, after a random 0.2 to 0.8 second delay, fires its Grab animation trigger. The public Grab
 * pins the player to it and sets Holding, after which Update drains health and counts key presses
 * until GetLose releases the player through the BreakingLose coroutine. A hit while exposed sends
 * it back into hiding, and once awake it re-emerges after 10 seconds hidden. The hiding flag also
 * sets its tag and collider height, and bossFinished makes it retreat for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arms : EnemyController 
{
    public bool hiding = true;
    int idlePose = 0;

    float retreatTimer = 0;

    float grabTimer = 0;
    float grabTimerMax = 0;
    bool tryGrab;

    Animator playerAnim;
    bool Holding = false;
    float holdPainTimer;
    float loseTapper;

    public bool bossRoom;
    public Transform platform;

    public bool bossFinished = false;

    public AudioClip comeSound;
    public AudioClip retreatSound;

    

	void Start () 
    {
        Init();
        playerAnim = player.GetComponentInChildren<Animator>();
	}
	
	void Update () 
    {
        if (hiding == true && awake == true && bossFinished == false)
        {
            // Accumulates only while hidden and is zeroed on each re-emergence, so every stretch
            // in hiding lasts just over 10 seconds.
            retreatTimer += 1 * Time.deltaTime;

            if (retreatTimer > 10f)
            {
                retreatTimer = 0f;
                hiding = false;
                PoseRandomizer();
            }
        }

        if (pauzed == false)
        {
            MeleeHitTimer();
        }

        if (Holding == true)
        {
            if (audioSource.isPlaying == false)
            {
                audioSource.Play();
            }

            // Drains 2 health every 0.7 seconds, about 2.9 per second, while the player is held;
            // reaching 0 releases the player through GetLose.
            holdPainTimer += 1 * Time.deltaTime;
            if (holdPainTimer > 0.7f)
            {
                holdPainTimer = 0f;
                ProgressManager.instance.data.PlayerHealth -= 2f;
                if (ProgressManager.instance.data.PlayerHealth <= 0f)
                {
                    GetLose ();
                }
            }
            if (Input.anyKeyDown)
            {
                // Each key press adds 1 plus the saved quickLose bonus; with a bonus of 0 the 31st
                // press passes 30 and breaks the hold, and a larger bonus needs fewer presses.
                loseTapper += 1f + ProgressManager.instance.data.quickLose;
                if (loseTapper > 30f)
                {
                    loseTapper = 0f;
                    GetLose ();
                }
            }
        }

        // Tag and collider are written only when they disagree with hiding, so this runs once per
        // change; hiding drops the collider centre from 0.18 to -0.86 on y.
        if (hiding == true && tag != "Untagged")
        {
			tag = "Untagged";
            GetComponent<BoxCollider>().center = new Vector3(0, -0.86f, 0.37f);
        }
        else if (hiding == false && tag != "Enemy")
        {
			tag = "Enemy";
            GetComponent<BoxCollider>().center = new Vector3(0, 0.18f, 0.37f);
        }

        if (tryGrab == true)
        {
            // grabTimerMax was drawn when tryGrab was set, so the Grab trigger fires 0.2 to 0.8
            // seconds after the player is seen in range.
            grabTimer += 1 * Time.deltaTime;
            if (grabTimer > grabTimerMax)
            {
                grabTimer = 0f;
                anim.SetTrigger("Grab");
                tryGrab = false;
            }
        }

        if (bossFinished == true && awake == true)
        {
            // Clearing awake makes this block run once and also stops the re-emerge timer, which
            // needs awake.
            awake = false;
            EndBossRetreat();
        }
	}

    void PoseRandomizer ()
    {
        // Integer Random.Range excludes the upper bound, so idlePose is 0, 1 or 2 and exactly one
        // idle trigger fires.
        idlePose = Random.Range(0, 3);
        if (idlePose == 0)
        {
            anim.SetTrigger("Idle01");
        }
        if (idlePose == 1)
        {
            anim.SetTrigger("Idle02");
        }
        if (idlePose == 2)
        {
            anim.SetTrigger("Idle03");
        }
        audioSource.PlayOneShot(comeSound);
    }

    public override void GotHit ()
    {
        mainWeapon.SetActive(false);
        if (hiding == false)
        {
            Retreat();
        }
    }

    public override void GotMeleeHit ()
    {
        mainWeapon.SetActive(false);
        if (hiding == false)
        {
            Retreat();
        }
    }

    void Retreat ()
    {
        hiding = true;
        anim.SetTrigger("Retreat");
        audioSource.PlayOneShot(retreatSound);
    }

    void EndBossRetreat ()
    {
        hiding = true;
        anim.SetTrigger("Retreat");
    }

    void OnTriggerStay (Collider other)
    {
        if (other.tag == "Player"&& bossFinished == false)
        {
            if (awake == false)
            {
                PoseRandomizer();
                awake = true;
                hiding = false;
            }
            // A grab is queued only from a settled Idle state with none pending, and never while
            // the player's animator is in a Slide state.
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && anim.IsInTransition(0) == false && tryGrab == false)
            {
                if (playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") == false)
                {
                    tryGrab = true;
                    grabTimerMax = Random.Range(0.2f, 0.8f);
                    
                }
            }
        }
    }

	public void WeaponOn()
	{
		mainWeapon.SetActive (true);
	}

	public void WeaponOff()
	{
		mainWeapon.SetActive (false);
	}

    public void Grab ()
    {
        // The capsule stays disabled for the hold; BreakingLose re-enables it only if health is
        // left.
        player.GetComponent<CapsuleCollider>().enabled = false;
        anim.SetBool("Hold",true);
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().Grabbed01();
        playerAnim.SetInteger("Grabbed", 1);
        Holding = true;
        player.eulerAngles = transform.eulerAngles;
        // Parenting and then setting localPosition places the player at local z 0.28 at its
        // current local height, turned the same way; outside the boss room it is unparented
        // straight after, so it keeps that spot without following.
        player.SetParent(transform);
        player.localPosition = new Vector3(0, player.localPosition.y, 0.28f);
        if (bossRoom == false)
        {
            player.SetParent(null);
        }
        DontDestroyOnLoad(GameObject.FindWithTag("Player"));
    }
	
    public void GetLose ()
    {
        playerAnim.SetInteger("Grabbed", 0);
        anim.SetBool("Hold", false);
        Holding = false;
        StartCoroutine (BreakingLose ());
        audioSource.Stop();
    }

    IEnumerator BreakingLose ()
    {
        // After 0.3 seconds the player is handed to the platform in the boss room, and hiding
        // restarts the re-emerge cycle.
        yield return new WaitForSeconds (0.3f);
        if (bossRoom == true)
        {
            player.SetParent(platform);
        }
        if (ProgressManager.instance.data.PlayerHealth > 0f)
        {
            player.GetComponent<CapsuleCollider>().enabled = true;
        }
        GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().BreakLose();
        hiding = true;
    }
}
