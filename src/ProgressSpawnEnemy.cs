/*
 * At Start, once the boss chosen by afterBoss is beaten, and the shortcut too if afterShortcut is
 * set, moves each enemy to its matching enemyPos and can push oldEnemies away.
 */
using UnityEngine;

public class ProgressSpawnEnemy : MonoBehaviour
{
	public int afterBoss;
    public Transform[] enemies;
	public Vector3[] enemyPos;
	int count;

	public bool removeOldEnemies;
	public Transform[] oldEnemies;

	public bool afterShortcut;
    // Start is called before the first frame update
    void Start()
    {
		// && binds tighter than ||, so each afterBoss value pairs with its own flag; afterBoss 4
		// needs boss04Defeated equal to 3.
		if(afterBoss == 1 && ProgressManager.instance.data.boss01Defeated || afterBoss == 2 && ProgressManager.instance.data.boss02Defeated || afterBoss == 3 && ProgressManager.instance.data.boss03Defeated || afterBoss == 4 && ProgressManager.instance.data.boss04Defeated == 3)
        {
			if(afterShortcut && ProgressManager.instance.data.shortcutMade || !afterShortcut)
            {
				foreach (Transform enemy in enemies)
				{
					// enemyPos needs at least as many entries as enemies, matched by index.
					enemy.position = enemyPos[count];
					count++;
				}

				if (removeOldEnemies)
				{
					foreach (Transform enemy in oldEnemies)
					{
						// Keeps y, sets x to 500 and a random z from 0 to 500.
						enemy.position = new Vector3(500, enemy.position.y, Random.Range(0, 500));
					}
				}
			}
        }
		
    }
}
