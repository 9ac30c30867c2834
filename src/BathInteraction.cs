/*
 * Lets the player bathe. Activate starts the bath animation and hides the equipped weapon. After
 * that, Update reads the player's animator each frame and drives everything else from it. While
 * the current animator state is tagged Bath, health rises toward 100, an idle animation fires at
 * random intervals, and Cancel or Action leaves the bath. Progress points in the Bath Enter and
 * Bath Exit clips snap the pose, swap between cam01 and cam02, and finally restore the weapon and
 * unpause through EndWait. A splash effect follows a spine bone of the player model along x and z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BathInteraction : MonoBehaviour
{
    PauzeGame pauze;
    ActivateTextAtLine text;
    Settings settings;

    /// <summary>
    /// Mirrors whether the animator's current state carries the Bath tag; Update sets it from the
    /// animator every frame, so it is not a latch.
    /// </summary>
    bool bathing;
    float timer;
    Transform player;
    Animator anim;
    public Transform target;
    Transform alisaMesh;

    /// <summary>
    /// Seconds since the last idle animation; randomTimerEnd is the whole-second gap before the
    /// next one and is redrawn after each one.
    /// </summary>
    float randomTimer;
    float randomTimerEnd;

    public ParticleSystem splashes;
    public ParticleSystem circles;

    public bool splashFollow;

    public GameObject cam01;
    public GameObject cam02;

    /// <summary>
    /// Set once Bath Exit passes 90% so that only one EndWait runs; EndWait clears it when it
    /// finishes.
    /// </summary>
    bool ending;

    /// <summary>
    /// Seconds of bathing since the last exit by key; a value of 300 or more at exit unlocks the
    /// relaxing achievement.
    /// </summary>
    public float relaxTimer;

    /// <summary>
    /// Which slot WeaponHolster hid: 1, 2, or 0 for none; WeaponUnholster reads it to show the same
    /// object again.
    /// </summary>
    int weapon;
    GameObject weapon01;
    GameObject weapon02;
    WeaponControl weaponControl;

    private void Start()
    {
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        text = GetComponent<ActivateTextAtLine>();
        player = GameObject.FindWithTag("Player").transform;
        anim = player.GetComponentInChildren<Animator>();

        settings = ProgressManager.instance.GetComponent<Settings>();

        alisaMesh = GameObject.Find("AlisaController/Alisa/Armature/Spine02_Bone").transform;

        weaponControl = player.GetComponent<WeaponControl>();

        // This is the integer overload of Random.Range, so the result is a whole number from 15 to
        // 59 seconds, because the upper bound is exclusive.
        randomTimerEnd = Random.Range(15, 60);
    }

    private void Update()
    {
        if (bathing)
        {
            timer = timer + Time.deltaTime;
            relaxTimer = relaxTimer + Time.deltaTime;

            // Heals one point roughly every three seconds of bathing, so going from 70 health to
            // 100 takes about 90 seconds. The second check pulls back any value that is already
            // above 100.
            if (timer > 3)
            {
                if (ProgressManager.instance.data.PlayerHealth < 100) 
                {
                    ProgressManager.instance.data.PlayerHealth = ProgressManager.instance.data.PlayerHealth + 1;
                }
                if (ProgressManager.instance.data.PlayerHealth > 100)
                {
                    ProgressManager.instance.data.PlayerHealth = 100;
                }
                timer = 0;
            }

            randomTimer = randomTimer + Time.deltaTime;
            if(randomTimer > randomTimerEnd)
            {
                randomTimer = 0;
                randomTimerEnd = Random.Range(15, 60);
                // Plays a one-off idle animation during the bath, then draws a new gap so the
                // idles do not repeat on a fixed beat.
                anim.SetTrigger("MidCutsceneTrigger");
            }

            // The achievement check runs before relaxTimer is zeroed. The Skip trigger leads the
            // animator out of the bath, and the view returns to cam01.
            if(Input.GetKeyDown(settings.keys["Cancel"]) || Input.GetKeyDown(settings.keys["Action"]))
            {
                if (relaxTimer >= 300 && AchievementManager.instance != null)
                {
                    AchievementManager.instance.Relaxing();
                }
                relaxTimer = 0;
                anim.SetTrigger("Skip");
                player.eulerAngles = new Vector3(0, 90, 0);
                bathing = false;
                // Triggers the animator has not consumed would otherwise stay set and fire the
                // next time the bath is used.
                StartCoroutine(TriggerReset());
                circles.Stop();
                cam01.SetActive(true);
                cam02.SetActive(false);
            }
        }

        // Entering and leaving the bath are decided by the animator graph, not by Activate; this
        // keeps the flag equal to whether the current state has the Bath tag.
        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsTag("Bath") && !bathing)
        {
            bathing = true;
        }
        else if (!stateInfo.IsTag("Bath") && bathing)
        {
            bathing = false;
        }   

        // Near the end of the Bath Enter clip (past 70% and not mid-transition), the player is
        // snapped to the bath spot, ripples start and the view moves to cam02.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Bath Enter") && !anim.IsInTransition(0))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.7f)
            {
                if(player.eulerAngles.y != -90)
                {
                    SetCorrectRot();
                    circles.Play();
                    cam01.SetActive(false);
                    cam02.SetActive(true);
                }
            }
        }

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Bath Exit") && !anim.IsInTransition(0))
        {
            // At 90% of Bath Exit, the weapon comes back, and the game unpauses 0.75 seconds
            // later. The ending flag stops later frames above 90% from starting another coroutine.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && !ending) 
            {
                StartCoroutine(EndWait());
                ending = true;
            }
        }

        if (splashFollow)
        {
            // Only x and z follow the bone; the effect keeps its own height.
            splashes.transform.position = new Vector3(alisaMesh.position.x, splashes.transform.position.y, alisaMesh.position.z);

            if (!splashes.isPlaying)
            {
                splashes.Play();
            }
        }
        else
        {
            if (splashes.isPlaying)
            {
                splashes.Stop();
            }
        }

        // Applied on every frame, whether or not the splash follows, so the effect never sits at
        // an x greater than -19.2.
        if(splashes.transform.position.x > -19.2f)
        {
            splashes.transform.position = new Vector3(-19.2f, splashes.transform.position.y, splashes.transform.position.z);
        }
    }

    public void Activate()
    {
        // The bath starts only when slot03Dress is 0; any other value shows this object's text
        // instead.
        if(ProgressManager.instance.data.slot03Dress == 0) 
        {
            player.LookAt(target);
            // LookAt can tilt the player toward the target; zeroing x and z keeps only the turn
            // around the vertical axis.
            player.eulerAngles = new Vector3(0, player.eulerAngles.y, 0);
            anim.SetTrigger("Bath");
            WeaponHolster();
        }
        else
        {
            text.ActivateText();
        }
    }

    IEnumerator TriggerReset()
    {
        // Waits 0.6 seconds so the animator can act on Skip before all three triggers are cleared.
        yield return new WaitForSeconds(0.6f);

        anim.ResetTrigger("Skip");
        anim.ResetTrigger("MidCutsceneTrigger");
        anim.ResetTrigger("Bath");
    }

    void SetCorrectRot()
    {
        player.eulerAngles = new Vector3(0, -90, 0);
        player.position = new Vector3(-18.338f, player.position.y, -3.7f);
    }

    IEnumerator EndWait()
    {
        // The weapon reappears at once, but weapon control is re-enabled only after the
        // 0.75-second wait, together with the unpause.
        WeaponUnholster();
        yield return new WaitForSeconds(0.75f);
        pauze.pauzeOff();
        ending = false;
        weaponControl.disabled = false;
    }

    void WeaponHolster()
    {
        // Hides at most one weapon: slot 1 if one is tagged, otherwise slot 2, and stores the
        // choice in weapon for WeaponUnholster. Weapon control is disabled even when no weapon is
        // found.
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.disabled = true;

        if (weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
            }
            else
            {
                weapon = 0;
            }
        }
        else
        {
            weapon01.SetActive(false);
            weapon = 1;
        }
    }

    void WeaponUnholster()
    {
        // Shows the object WeaponHolster hid, then forgets it so that a second call does nothing.
        if (weapon == 1)
        {
            weapon01.SetActive(true);
        }

        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }

        weapon01 = null;
        weapon02 = null;
        weapon = 0;
    }
}
