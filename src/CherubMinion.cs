/*
 * A summoned companion that follows the player, aims at nearby enemies it can see and fires arrows
 * at them, then shrinks away when its lifetime runs out. Awake registers the object in the static
 * myObject, keeps it across scene loads and caches the player's anchor points. Each Update eases
 * it toward a point on the player (ChasePos) and picks a target with LookForTarget or
 * LookForTargetSpecial, depending on the scene. It then turns toward a smoothed look point
 * (LookAtTarget) and, once grown in, runs Shooting and LifeTimer. The search writes targetLook and
 * target, and LookAtTarget, Shooting and the shoot point read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CherubMinion : MonoBehaviour
{
    //variables
    #region variables

    Transform posTarget;
    Transform lookTarget;
    Transform player;
    Transform lookRestPos;
    Vector3 target;
    /// <summary>
    /// 0 means no target, so the look point returns to rest; 1 means target holds an enemy centre
    /// to look and shoot at.
    /// </summary>
    int targetLook;
    /// <summary>
    /// Static handle on the registered companion; Awake sets it and WaitForGone clears it.
    /// </summary>
    static public GameObject myObject;
    SceneContent sceneContent;
    SpawnedEnemyList enemyList;
    int counter;
    public GameObject arrowDummy;
    public GameObject arrowPrefab;
    Animator anim;
    float shootTimer;
    bool canShoot;
    public Transform shootPoint;
    PauzeGame pauze;
    bool showArrow = true;
    /// <summary>
    /// Scale of the animated child: it rises from 0 to 1 while not awake and falls from 1 to 0 at
    /// end of life, at 1 per second.
    /// </summary>
    float resize;
    bool awake;

    ParticleSystem glitters;
    public float lifeTimer;
    bool endOfLife;
    float timer;
    WeaponControl weapon;
    LayerMask layerMask;

    AudioSource audioSource;
    public AudioClip appearSound, disappearSound, shootSound;

    #endregion

    //start Methods
    #region start Methods
    void Awake()
    {
        // The first instance registers itself and survives scene loads; if another object is
        // already registered, this one is destroyed.
        if (myObject == null)
        {
            DontDestroyOnLoad(gameObject);
            myObject = gameObject;
        }
        else if (myObject != this)
        {
            Destroy(gameObject);
        }

        player = GameObject.FindWithTag("Player").transform;
        posTarget = player.Find("CherubPosTarget").transform;
        anim = GetComponentInChildren<Animator>();
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();

        lookRestPos = player.Find("CherubRestPoint").transform;
        lookTarget = player.Find("CherubLookPoint").transform;

        glitters = GetComponentInChildren<ParticleSystem>();
        glitters.Play();

        weapon = player.GetComponent<WeaponControl>();
        // Layers left out of the line-of-sight raycasts; the searches pass the complement,
        // ~layerMask.
        layerMask = LayerMask.GetMask("Ignore Raycast", "Dialogue", "Block");
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(appearSound);
        ProgressManager.instance.data.usedCherub = true;
    }

    #endregion

    //update methods
    #region update methods

    // Update is called once per frame
    void Update()
    {
        // In these scenes the companion removes itself; the check comes before the pause test, so
        // it also happens while paused.
        if (SceneManager.GetActiveScene().name == "InfoSplashScreen" || SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "ForestDark")
            Destroy(gameObject);

        // While paused, the animation freezes and the rest of Update is skipped, so movement,
        // search and every timer stop advancing.
        if (pauze.pauzed || pauze.softPauzed)
        {
            anim.speed = 0;
            return;
        }
        else
            anim.speed = 1;

        // Grow-in: resize starts at 0 and rises by deltaTime, so full size comes after about one
        // second, which sets awake and stops the spawn glitter.
        if (!awake)
        {
            resize += 1 * Time.deltaTime;

            anim.transform.localScale = new Vector3(resize, resize, resize);
            if(resize >= 1)
            {
                resize = 1;
                anim.transform.localScale = new Vector3(1, 1, 1);
                awake = true;
                glitters.Stop();
            }
        }

        ChasePos();

        if (SceneManager.GetActiveScene().name != "EliseRoom" && SceneManager.GetActiveScene().name != "UpperHeaven")        
            LookForTarget();        
        else        
            LookForTargetSpecial();
        
        LookAtTarget();

        // Shooting and the lifetime count start only after the grow-in; once endOfLife is set,
        // firing stops but LifeTimer keeps driving the shrink.
        if (awake)
        {
            if(!endOfLife)
                Shooting();
            LifeTimer();
        }

        if (showArrow)
            arrowDummy.SetActive(true);
        else
            arrowDummy.SetActive(false);

        // Aims the arrow spawn point at the current target every frame, and Instantiate in
        // Shooting uses that rotation.
        shootPoint.LookAt(target);

        // On a death with no resurrection orb left, the object moves into the active scene so it
        // no longer outlives a scene load, and the shot state is reset.
        if (ProgressManager.instance.data.PlayerHealth <= 0 && ProgressManager.instance.data.resurectOrb == 0)
        {
            SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
            canShoot = false;
            shootTimer = 0;
        }

        if (weapon.weaponGone)
        {
            timer += Time.deltaTime;
            // After 1.2 s with the weapon gone it unholsters and restarts the timer for the next holster.
            if(timer > 1.2f)
            {
                timer = 0;
                weapon.WeaponUnholster();
                print("weapon unholster");
            }
        }

        // Shows the held arrow again once the Shoot animation is 90% through and not blending;
        // Shooting hid it when it fired.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot") && !anim.IsInTransition(0))
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && !showArrow)
            {
                showArrow = true;
            }
        }
    }

    void ChasePos()
    {
        // Lerp factor 3 * deltaTime: at 60 fps t is 0.05, so a 2 m gap closes by 0.1 m that frame,
        // which gives an ease-out follow.
        transform.position = Vector3.Lerp(transform.position, posTarget.position, 3 * Time.deltaTime);
    }

    void LookAtTarget()
    {
        transform.LookAt(lookTarget);

        // With no target the look point eases back to the rest point's local position at rate 2;
        // with one, it moves toward the target in world space at the faster rate 6.
        if (targetLook == 0)
        {
            lookTarget.localPosition = Vector3.Lerp(lookTarget.localPosition, lookRestPos.localPosition, 2 * Time.deltaTime);
        }
        else
        {
            lookTarget.position = Vector3.Lerp(lookTarget.position, target, 6 * Time.deltaTime);
        }
    }

    void LookForTarget()
    {
        float minDistance = 15f;
        counter = 0;

        // The first call only caches SceneContent, found by object name; scanning begins on the
        // next call.
        if (sceneContent == null)
        {
            sceneContent = GameObject.Find("SceneContent").GetComponent<SceneContent>();
        }
        else
        {
            if(sceneContent.enemies.Length > 0)
            {
                foreach (EnemyController enemy in sceneContent.enemies)
                {
                    // An enemy qualifies if it is alive, within 15 units of the cherub, and the
                    // first collider the ray hits outside the excluded layers is tagged Enemy, so
                    // hidden enemies are skipped.
                    if (!enemy.enemyIsDead && Vector3.Distance(transform.position, enemy.centerPoint) < 15)                    
                    {
                        Vector3 direction = (enemy.centerPoint - transform.position).normalized;
                        Debug.DrawRay(transform.position, direction, Color.green);
                        RaycastHit hit;
                        if (Vector3.Distance(transform.position, enemy.centerPoint) < minDistance)
                            if (Physics.Raycast(transform.position, direction, out hit, minDistance, ~layerMask))
                                if (hit.collider.tag == "Enemy")
                                {
                                    // minDistance narrows to this enemy's distance from posTarget,
                                    // so later enemies must be nearer and the ray gets shorter;
                                    // the last one to pass becomes the target.
                                    minDistance = Vector3.Distance(posTarget.position, enemy.centerPoint);
                                    target = enemy.centerPoint;
                                    targetLook = 1;
                                    counter++;
                                }
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
        }
        // When no enemy is accepted, targetLook drops to 0, but target keeps its last value.
        if (counter == 0)
            targetLook = 0;
    }


    /// <summary>
    /// The same search for EliseRoom and UpperHeaven, except that enemies come from the
    /// SpawnedEnemyList component on SceneContent; the first call only caches the components.
    /// </summary>
    void LookForTargetSpecial()
    {
        float minDistance = 15f;
        counter = 0;

        if (sceneContent == null)
            sceneContent = GameObject.Find("SceneContent").GetComponent<SceneContent>();

        if (enemyList == null)
        {
            enemyList = GameObject.Find("SceneContent").GetComponent<SpawnedEnemyList>();
        }
        else
        {
            if (enemyList.enemies.Count > 0)
            {
                foreach (EnemyController enemy in enemyList.enemies)
                {
                    if (!enemy.enemyIsDead && Vector3.Distance(transform.position, enemy.centerPoint) < 15)
                    {
                        Vector3 direction = (enemy.centerPoint - transform.position).normalized;
                        Debug.DrawRay(transform.position, direction, Color.green);
                        RaycastHit hit;
                        if (Vector3.Distance(transform.position, enemy.centerPoint) < minDistance)
                            if (Physics.Raycast(transform.position, direction, out hit, minDistance, ~layerMask))
                                if (hit.collider.tag == "Enemy")
                                {
                                    minDistance = Vector3.Distance(posTarget.position, enemy.centerPoint);
                                    target = enemy.centerPoint;
                                    targetLook = 1;
                                    counter++;
                                }
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
        }
        if (counter == 0)
            targetLook = 0;
    }

    /// <summary>
    /// Fires only while there is a target. When canShoot is set it triggers the animation, hides
    /// the held arrow, spawns an arrow at shootPoint and plays the sound. Otherwise shootTimer
    /// counts up and re-arms past 1.8 s, so shots come about 1.8 s apart. The timer holds while no
    /// target is set.
    /// </summary>
    void Shooting()
    {
        if(targetLook != 0)
        {
            if (canShoot)
            {
                anim.SetTrigger("Shoot");
                canShoot = false;
                showArrow = false;
                Instantiate(arrowPrefab, shootPoint.position, shootPoint.rotation);         
                audioSource.PlayOneShot(shootSound);
            }
            else
            {
                shootTimer += Time.deltaTime;
                if(shootTimer > 1.8f)
                {
                    shootTimer = 0;
                    canShoot = true;
                    showArrow = true;
                }
            }
        }
    }

    /// <summary>
    /// lifeTimer counts seconds; past 600 (ten minutes) the disappear sound plays once and
    /// endOfLife is set. The shrink then reverses the grow-in and takes about one second from full
    /// size.
    /// </summary>
    void LifeTimer()
    {
        lifeTimer += Time.deltaTime;
        if(lifeTimer > 600 && !endOfLife)
        {
            audioSource.PlayOneShot(disappearSound);
            endOfLife = true;
        }
        if(endOfLife)
        {
            if (!glitters.isPlaying)
                glitters.Play();
            resize -= 1 * Time.deltaTime;

            anim.transform.localScale = new Vector3(resize, resize, resize);
            if (resize <= 0)
            {
                resize = 0;
                anim.transform.localScale = new Vector3(0, 0, 0);
                glitters.Stop();
                // Moved back into the active scene so it no longer persists, then deactivated
                // after one second so the sound and particles can finish, freeing the single
                // instance for the next summon.
                SceneManager.MoveGameObjectToScene(gameObject, SceneManager.GetActiveScene());
                StartCoroutine("WaitForGone");
            }
        }
    }

    #endregion

    //Regular Methods
    #region regular methods

    IEnumerator WaitForGone()
    {
        // Runs one second after the shrink ends; the object is deactivated, not destroyed.
        yield return new WaitForSeconds(1);
        myObject = null;
        gameObject.SetActive(false);
    }

    #endregion
}
