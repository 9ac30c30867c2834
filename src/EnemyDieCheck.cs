/*
 * Watches the EnemyController on the same object for death, counts the kill once, then after a
 * four-second wait sinks the body and destroys it below y = -20. Wave enemies add to
 * EnemyWavesGame's kill count, but a collector's kill is held back until 16 others are counted,
 * and its sink then triggers the leg item spawn. An end boss instead drops ammo and lowers
 * DollMaster's enemy count.
 */
using UnityEngine;

public class EnemyDieCheck : MonoBehaviour
{
    EnemyController controller;
    EnemyWavesGame manager;
    PauzeGame pauze;
    bool sinking; bool dead;
    public bool isCollector;
    float sinkWaitTimer;
    bool sinkWait;
    public bool endBoss;
    DollMaster dollmaster;
	
	void Start ()
    {
        controller = GetComponent<EnemyController>();
        if (!endBoss)
        {
            manager = GameObject.Find("/WavesGameStarter").GetComponent<EnemyWavesGame>();
        }
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        if (isCollector)
        {
            // Needs the manager found above, which is only looked up for non-boss enemies, so a
            // collector must not also be an end boss.
            manager.collector = transform;
        }
        if (endBoss)
        {
            dollmaster = GameObject.Find("DollMaster").GetComponent<DollMaster>();
        }
	}
	
	
	void Update ()
    {
        if (!endBoss)
        {
            if (controller.enemyIsDead && !dead)
            {
                // dead stays false while a collector waits, so this test repeats every frame. With
                // 15 kills it keeps waiting, and at 16 its own kill makes 17.
                if ((isCollector && manager.enemiesKilled == 16) || !isCollector)
                {
                    manager.enemiesKilled += 1;
                    dead = true;
                    sinkWait = true;
                }
            }
        }
        else if (endBoss)
        {
            if (controller.enemyIsDead && !dead)
            {
                dead = true;
                sinkWait = true;
                gameObject.GetComponent<AmmoDrop>().DropAmmo();
                dollmaster.enemyCount--;
            }
        }
        if (sinkWait)
        {
            sinkWaitTimer += 1 * Time.deltaTime;
            if (sinkWaitTimer > 4)
            {
                sinkWait = false;
                sinking = true;
                if (isCollector)
                {
                    manager.SpawnLegItem();
                }
            }
        }
	}

    void FixedUpdate()
    {
        if (sinking ==true && !pauze.pauzed)
        {
            transform.Translate((Vector3.down * 0.35f) * Time.deltaTime);
            transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            if(transform.position.y < -20f)
            {
                Destroy(gameObject);
            }
        }
    }
}
