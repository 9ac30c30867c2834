/*
 * Runs a three-wave enemy fight that starts when the player enters this trigger. A wave banner
 * fades in and out, and each completed fade-out advances waveNumber. WaveManager spawns enemies at
 * random spawners up to running totals of 7, 14 and 17, reads kills reported into enemiesKilled,
 * and after waves 1 and 2 waits eight seconds before showing the next banner. Meanwhile SpawnAmmo
 * drops ammunition for the equipped weapons, and SpawnLegItem, called when the collector sinks,
 * advances the quest and speeds up the last drops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyWavesGame : MonoBehaviour 
{
    PauzeGame pauze;
    /// <summary>
    /// Set once the player has entered the trigger; it gates ammo drops and blocks a second start.
    /// </summary>
    bool started;
    public Image waveImage;
    public Sprite wave2; public Sprite wave3;
    /// <summary>
    /// True while the banner should fade in or hold; WaitText clears it after the hold, which
    /// starts the fade-out.
    /// </summary>
    public bool fadeInText;
    float alphaFade;
    public int waveNumber;
    public float timeToSpawn;
    public bool canSpawn;
    /// <summary>
    /// These are running totals across all waves, not per wave, so the wave thresholds below are 7,
    /// 14 and 17; enemiesKilled is raised by EnemyDieCheck.
    /// </summary>
    public int spawnedEnemies;
    public int enemiesKilled;
    public Transform[] enemySpawners;
    public GameObject[] enemyPrefab;
    public GameObject ladder;
    public Canvas theCanvas;
    public Camera theCamera;
    public float nextWaveCountDown;
    public bool waitForNextWave;
    /// <summary>
    /// Latch that keeps the end-of-wave check from firing again in the same wave; it is set when a
    /// wave's kill total is reached and cleared by the next spawn.
    /// </summary>
    public bool fixer;
    EquipmentMenu menu;
    EquipmentMenuButtons weaponsMenu;
    WeaponControl weaponControl;
    public GameObject textCanvas;
    public Transform itemDropper;
    float dropTimer;
    public GameObject[] ammo;
    /// <summary>
    /// Count of drops this script has created; Update calls SpawnAmmo only while it is below 2.
    /// </summary>
    public int ammoOnGround;
    public GameObject dollLegItem;
    public Transform collector;
    public ActivateTextAtLine questText;
    bool stopSpawn;
    MusicPlayer musicPlayer;
    SpawnedEnemyList enemyList;
    GameObject tempEnemy;
    public float waveSpeed = 6;
    float dropTimerMax = 7f;
	
	void Start () 
    {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
        weaponsMenu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
        weaponControl = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        enemyList = GameObject.Find("SceneContent").GetComponent<SpawnedEnemyList>();
        // Quest states 2 and 5 turn the wave game off for this scene load.
        if (ProgressManager.instance.data.eliseQuestCurrent == 2 || ProgressManager.instance.data.eliseQuestCurrent == 5)
        {
            gameObject.SetActive(false);
        }
	}
	
	
	void Update () 
    {
        // Hides the text canvas while the pause menu is open and shows it again afterwards,
        // toggling only when the state differs.
        if (menu.pauseMenuIsActive && textCanvas.activeSelf)
        {
            textCanvas.SetActive(false);
        }
        else if (!menu.pauseMenuIsActive && !textCanvas.activeSelf)
        {
            textCanvas.SetActive(true);
        }

        if (!pauze.pauzed && ammoOnGround < 2 && started && !stopSpawn)
        {
            SpawnAmmo();
        }

        if (fadeInText == true && !pauze.pauzed)
        {
            // Fading in at 0.65 alpha per second takes about 1.5 seconds to pass 0.95.
            if (alphaFade < 1)
            {
                alphaFade += 0.65f * Time.deltaTime;
            }
            // Snapping to exactly 1 makes this branch true only once per fade, so WaitText starts
            // a single time; a frame that overshoots, say 0.9 + 0.13 = 1.03, is also pulled back
            // to 1.
            if (alphaFade > 0.95f && alphaFade != 1)
            {
                alphaFade = 1;
                StartCoroutine(WaitText());
            }
        }
        else if (fadeInText == false && !pauze.pauzed)
        {
            if (alphaFade > 0)
            {
                alphaFade -= 0.75f * Time.deltaTime;
            }
            // The same snap on the way down means reaching 0 raises waveNumber exactly once; the
            // alphaFade != 0 test keeps the idle start, where alpha is already 0, from counting as
            // a finished fade.
            if (alphaFade < 0.05f && alphaFade != 0)
            {
                alphaFade = 0;
                waveNumber += 1;
                if (!musicPlayer.audioSource.isPlaying)
                {
                    musicPlayer.PlayEliseGameMusic();
                }
            }
        }
        waveImage.color = new Color(1, 1, 1, alphaFade);

        WaveManager();
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && !started)
        {
            theCanvas.worldCamera = theCamera;
            GetComponent<BoxCollider>().enabled = false;
            Activate();
            started = true;
            //Fade in text for wave 1
            ladder.name = "DialogueCollider";
        }
    }

    void Activate()
    {
        fadeInText = true;
    }

    IEnumerator WaitText()
    {
        print("Coroutine Started");
        yield return new WaitForSeconds(1.5f);
        fadeInText = false;    
    }

    void WaveManager()
    {
        // Re-arms spawning at the start of each wave, keyed to the running total the previous wave
        // ended on.
        if(waveNumber == 1 && !canSpawn && spawnedEnemies == 0)
        {
            canSpawn = true;
        }
        else if(waveNumber == 2 && !canSpawn && spawnedEnemies == 7)
        {
            canSpawn = true;
        }
        else if(waveNumber == 3 && !canSpawn && spawnedEnemies == 14)
        {
            canSpawn = true;
        }

        if(canSpawn && !pauze.pauzed)
        {
            if (waveNumber == 1 && spawnedEnemies < 7)
            {
                // The spawn timer only advances while fewer than 4 spawned enemies are still
                // alive; with 4 alive it pauses rather than resetting.
                if (spawnedEnemies - enemiesKilled < 4)
                {
                    timeToSpawn += 1 * Time.deltaTime;
                }
                // waveSpeed is the wave 1 interval; waves 2 and 3 use a fixed 5 seconds.
                if (timeToSpawn > waveSpeed)
                {
                    timeToSpawn = 0;
                    spawnedEnemies += 1;
                    // Integer Random.Range excludes the upper bound, so this picks spawner 0 to 3,
                    // and the array needs at least four entries.
                    int spawnChoice = Random.Range(0, 4);
                    tempEnemy = Instantiate(enemyPrefab[0], enemySpawners[spawnChoice].position, enemySpawners[spawnChoice].rotation);
                    enemyList.enemies.Add(tempEnemy.GetComponent<EnemyController>());
                    print("Enemy Spawned");
                    if (fixer)
                    {
                        fixer = false;
                    }
                    tempEnemy = null;
                }
                if (spawnedEnemies == 7)
                {
                    canSpawn = false;
                }
            }
            if (waveNumber == 2 && spawnedEnemies < 14)
            {
                if (spawnedEnemies - enemiesKilled < 3)
                {
                    timeToSpawn += 1 * Time.deltaTime;
                }
                if (timeToSpawn > 5)
                {
                    timeToSpawn = 0;
                    spawnedEnemies += 1;
                    int spawnChoice = Random.Range(0,4);
                    // The count is raised before this test, so wave 2 sees values 8 to 14; the
                    // 10th and 14th enemies use prefab 0 and the others prefab 1.
                    if (spawnedEnemies == 7 || spawnedEnemies == 10 || spawnedEnemies == 14)
                    {
                        tempEnemy = Instantiate(enemyPrefab[0], enemySpawners[spawnChoice].position, enemySpawners[spawnChoice].rotation);
                    }
                    else
                    {
                        tempEnemy = Instantiate(enemyPrefab[1], enemySpawners[spawnChoice].position, enemySpawners[spawnChoice].rotation);
                    }
                    enemyList.enemies.Add(tempEnemy.GetComponent<EnemyController>());
                    print("Enemy Spawned");
                    if (fixer)
                    {
                        fixer = false;
                    }
                    tempEnemy = null;
                }
                if (spawnedEnemies == 14)
                {
                    canSpawn = false;
                }
            }
            if (waveNumber == 3 && spawnedEnemies < 17)
            {
                if (spawnedEnemies - enemiesKilled < 4)
                {
                    timeToSpawn += 1 * Time.deltaTime;
                }
                if (timeToSpawn > 5)
                {
                    timeToSpawn = 0;
                    spawnedEnemies += 1;
                    int spawnChoice = Random.Range(0,4);
                    // Wave 3 spawns enemies 15 to 17, and only the 17th uses prefab 2.
                    if (spawnedEnemies == 17)
                    {
                        tempEnemy = Instantiate(enemyPrefab[2], enemySpawners[spawnChoice].position, enemySpawners[spawnChoice].rotation);
                    }
                    else
                    {
                        tempEnemy = Instantiate(enemyPrefab[0], enemySpawners[spawnChoice].position, enemySpawners[spawnChoice].rotation);
                    }
                    enemyList.enemies.Add(tempEnemy.GetComponent<EnemyController>());
                    print("Enemy Spawned");
                    if (fixer)
                    {
                        fixer = false;
                    }
                    tempEnemy = null;
                }
                if (spawnedEnemies == 17)
                {
                    canSpawn = false;
                }
            }
        }

        // A wave ends when the running kill count reaches its spawn total; waitForNextWave starts
        // the countdown, and fixer keeps this from firing again before the next spawn.
        if (waveNumber == 1 && enemiesKilled == 7 && !waitForNextWave && !fixer)
        {
            waitForNextWave = true;
            fixer = true;
            waveSpeed = 7.5f;
        }
        else if (waveNumber == 2 && enemiesKilled == 14 && !waitForNextWave && !fixer)
        {
            waitForNextWave = true;
            fixer = true;
            waveSpeed = 6.2f;
        }

        else if (waveNumber == 3 && enemiesKilled == 17 && !waitForNextWave && !fixer)
        {
            // After wave 3 only the latch is set, and no countdown follows because the countdown
            // skips wave 3.
            fixer = true;
        }

        if (waitForNextWave && !pauze.pauzed && waveNumber != 3)
        {
            nextWaveCountDown += 1 * Time.deltaTime;
            // After eight unpaused seconds the next banner sprite is chosen and faded in, and the
            // fade-out that follows advances waveNumber.
            if (nextWaveCountDown > 8)
            {
                waitForNextWave = false;
                nextWaveCountDown = 0;
                if (waveNumber == 1)
                {
                    waveImage.sprite = wave2;
                }
                else if (waveNumber == 2)
                {
                    waveImage.sprite = wave3;
                }
                fadeInText = true;
            }
        }
    }

    /// <summary>
    /// Checks the two weapon slots in a fixed order and drops ammo for the first weapon whose
    /// stored total is under its cap, one drop every dropTimerMax seconds, with one dropTimer
    /// shared across branches. With weapon 2 in slot one and weapon 7 in slot two, Luis ammo drops
    /// until luisBullets_Total reaches 15, and only then Sigward bolts.
    /// </summary>
    void SpawnAmmo()
    {
        if (((ProgressManager.instance.data.slot01Weapon == 1
               || ProgressManager.instance.data.slot02Weapon == 1)
               || (ProgressManager.instance.data.slot01Weapon == 10
               || ProgressManager.instance.data.slot02Weapon == 10))  //Elite martin shot
               && ProgressManager.instance.data.martinShots_Total < 9)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                // Moves the dropper to a random point with x in 0.18 to 5.53 and z in 36.6 to
                // 41.85, keeps its height, then spawns there.
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[0], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }
        else if (((ProgressManager.instance.data.slot01Weapon == 2
           || ProgressManager.instance.data.slot02Weapon == 2)
           || (ProgressManager.instance.data.slot01Weapon == 11
           || ProgressManager.instance.data.slot02Weapon == 11))//Elite Luis Bullet
           && ProgressManager.instance.data.luisBullets_Total < 15)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[1], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }

        else if ((ProgressManager.instance.data.slot01Weapon == 4
           || ProgressManager.instance.data.slot02Weapon == 4) //Bob Shells
           && ProgressManager.instance.data.bobShells_Total < 3)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[2], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }

        else if ((ProgressManager.instance.data.slot01Weapon == 6
           || ProgressManager.instance.data.slot02Weapon == 6) //Bob Shells
           && ProgressManager.instance.data.bobShells_Total < 3)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[2], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }

        else if (((ProgressManager.instance.data.slot01Weapon == 5
           || ProgressManager.instance.data.slot02Weapon == 5)
           || (ProgressManager.instance.data.slot01Weapon == 8
           || ProgressManager.instance.data.slot02Weapon == 8)) //Hanz Bullets
           && ProgressManager.instance.data.hanzRounds_Total < 2)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[3], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }

        else if ((ProgressManager.instance.data.slot01Weapon == 7
                 || ProgressManager.instance.data.slot02Weapon == 7) //Sigward Bolts
                 && ProgressManager.instance.data.sigwardBolts_Total < 3)
        {
            dropTimer += 1 * Time.deltaTime;
            if (dropTimer > dropTimerMax)
            {
                dropTimer = 0;
                itemDropper.position = new Vector3(Random.Range(0.18f, 5.53f), itemDropper.position.y, Random.Range(36.6f, 41.85f));
                Instantiate(ammo[4], itemDropper.position, itemDropper.rotation);

                ammoOnGround++;
            }
        }

        // In quest state 2, set by SpawnLegItem, drops stop for good in the call that brings the
        // count to 2, since Update only calls this method below 2.
        if(ProgressManager.instance.data.eliseQuestCurrent == 2 && !stopSpawn && ammoOnGround == 2)
        {
            stopSpawn = true;
        }
    }

    /// <summary>
    /// Called by the collector's EnemyDieCheck after its sink wait. It spawns the leg item at the
    /// collector, sets the quest state to 2, restores the ladder's name, points the quest text at a
    /// single line and fades out the music. The 0.2-second interval then fills the ground quickly
    /// up to two drops.
    /// </summary>
    public void SpawnLegItem()
    {
        Instantiate(dollLegItem, collector.position, collector.rotation);
        ProgressManager.instance.data.eliseQuestCurrent = 2;
        ladder.name = "Ladder";
        questText.startLine = 194;
        questText.endLine = 194;
        dropTimerMax = 0.2f;
        musicPlayer.FadeOutMusic();
    }
}
