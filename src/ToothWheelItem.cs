/*
 * A tooth wheel rolls forward from where it spawns, slows in steps through speedState, is pulled
 * toward the player when close, and is collected on contact. Awake picks a random heading unless
 * straight is set. Animation events call PopOut and Weakning, FixedUpdate moves the wheel, and
 * Update spins its graphics and halts it at obstacles. Collecting it adds one to the saved tooth
 * wheel count and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class ToothWheelItem : MonoBehaviour
{
    public Transform graphics;
    float direction;
    public RaycastHit hit;
    public GameObject center;
    AlisaAttributes attributes;
    ToothwheelsQuickUI quickUI;
    AudioSource audioSource;
    public AudioClip popOut;
    public AudioClip hitGround01;
    public AudioClip hitGround02;
    public AudioClip take;
    Transform player;
    public bool straight;
    float extraSpeed;
    public int speedState = 3;
    public bool inWater;
    float magnitizeMod;
    PauzeGame pauze;

    void Awake()
    {
        // Random-heading wheels move at base speed, while straight ones keep their facing and move
        // seven times faster.
        if (!straight)
        {
            direction = Random.Range(0, 360);
            extraSpeed = 1;
            transform.localRotation = Quaternion.Euler(0 , direction, 0);
        }
        else
        {
            direction = 0;
            extraSpeed = 7;
        }
        attributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();
        quickUI = GameObject.FindWithTag("PlayerUI").GetComponentInChildren<ToothwheelsQuickUI>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        player = GameObject.FindWithTag("Player").transform;
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
    }

    void Start()
    {
        if(inWater)
        {
            StartCoroutine(InWaterWeakening());
            GetComponent<Animator>().speed = 0;
        }
    }

    void FixedUpdate()
    {
        // In states 3, 2 and 1 the wheel moves 1.5, 0.7 and 0.3 units per second times extraSpeed;
        // in state 0 it stands still.
        if (speedState == 3)
        {
            transform.Translate((Vector3.forward * 1.5f * extraSpeed) * Time.deltaTime);
        }
        if (speedState == 2)
        {
            transform.Translate((Vector3.forward * 0.7f * extraSpeed) * Time.deltaTime);
        }
        if (speedState == 1)
        {
            transform.Translate((Vector3.forward * 0.3f * extraSpeed) * Time.deltaTime);
        }
        if (speedState == 0)
        {
            transform.Translate((Vector3.forward * 0f));
        }

        // Within 1 unit of the player, or 4 when auto aim is on, the wheel is pulled in at 5 units
        // per second on top of its own motion.
        if (Vector3.Distance(player.transform.position, transform.position) < 1f + magnitizeMod)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position, 5 * Time.deltaTime);
        }

        if (ProgressManager.instance.data.autoAim > 0 && magnitizeMod != 3)
        {
            magnitizeMod = 3;
        }
        else if(ProgressManager.instance.data.autoAim == 0 && magnitizeMod != 0)
        {
            magnitizeMod = 0;
        }
    }

    void Update()
    {
        graphics.Rotate(0, 90 * Time.deltaTime, 0);

        // Non-straight wheels stop when a 0.15-unit ray from center hits anything except another
        // wheel or an enemy.
        if (Physics.Raycast(center.transform.position, transform.forward, out hit, 0.15f) && !straight)
        {
            if (hit.collider != null && hit.collider.tag != "ToothWheel" && hit.collider.tag != "Enemy")
            {
                speedState = 0;
            }
        }
    }

    // Method for the animations to call
    public void PopOut()
    {
        audioSource.PlayOneShot(popOut, 1);
    }

    /// <summary>
    /// The checks run from low state to high so each call lowers speed by exactly one step: from 2
    /// it becomes 1, and the later test for 3 no longer matches.
    /// </summary>
    public void Weakning()
    {
        if (speedState == 1)
        {
            speedState = 0;
            audioSource.PlayOneShot(hitGround02, 1);
        }
        if (speedState == 2)
        {
            speedState = 1;
            audioSource.PlayOneShot(hitGround01, 1);
        }
        if (speedState == 3)
        {
            speedState = 2;
            audioSource.PlayOneShot(hitGround01, 1);
        }
    }

    //Collect in World
    void OnTriggerEnter(Collider col)
    {
        
        if(col.gameObject.tag == "Player")
        {
            audioSource.PlayOneShot(take, 1);
            // The overlay flash is skipped while paused or soft-paused, but the wheel is still
            // counted and removed.
            if(!pauze.pauzed && !pauze.softPauzed)
            {
                quickUI.FlashOverlay();
            }
            ProgressManager.instance.data.currentToothWheels += 1;
            if(AchievementManager.instance != null)
            {
                AchievementManager.instance.TheGreed();
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With the animator frozen for wheels in water, this steps speedState from 3 down to 0 over
    /// 0.6 seconds.
    /// </summary>
    IEnumerator InWaterWeakening()
    {
        speedState = 3;
        yield return new WaitForSeconds(0.3f);
        speedState = 2;
        yield return new WaitForSeconds(0.2f);
        speedState = 1;
        yield return new WaitForSeconds(0.1f);
        speedState = 0;
    }
}
