/*
 * Restores and records which enemies and items in the current scene are still present. Awake fills
 * empty enemy and item arrays by tag and, if ProgressManager already holds an entry for the active
 * scene, activates or deactivates each object by index from the stored flags. OnSceneUnload builds
 * fresh flags and hands them to SaveScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneContent : MonoBehaviour
{
    public EnemyController[] enemies;
    public GameObject[] items;

    void Awake()
    {
        // Index i is what ties an object to its saved flag, so the arrays must list the objects in
        // the same order on every visit.
        if (enemies.Length == 0)
        {
            GameObject[] gameobjectsEnemy = GameObject.FindGameObjectsWithTag("Enemy");
            enemies = new EnemyController[gameobjectsEnemy.Length];

            for (int i = 0; i < gameobjectsEnemy.Length; i++)
            {
                enemies[i] = gameobjectsEnemy[i].GetComponent<EnemyController>();
            }
        }

        if (items.Length == 0)
        {
            items = GameObject.FindGameObjectsWithTag("Item");
        }

        if (ProgressManager.instance.data.sceneProgressDictionary.ContainsKey(SceneManager.GetActiveScene().name))
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                // Objects beyond the saved array's length, such as ones added after that save was
                // made, stay active.
                if (i >= ProgressManager.instance.data.sceneProgressDictionary[SceneManager.GetActiveScene().name].enemies.Length)
                {
                    enemies[i].gameObject.SetActive(true);
                }
                else
                {
                    if (ProgressManager.instance.data.sceneProgressDictionary[SceneManager.GetActiveScene().name].enemies[i] == false)
                    {
                        // Marking the enemy dead keeps its flag false on the next unload, because
                        // OnSceneUnload saves from enemyIsDead rather than from active state.
                        enemies[i].enemyIsDead = true;
                    }

                    enemies[i].gameObject.SetActive(ProgressManager.instance.data.sceneProgressDictionary[SceneManager.GetActiveScene().name].enemies[i]);
                }
            }
            for (int i = 0; i < items.Length; i++)
            {
                if (i >= ProgressManager.instance.data.sceneProgressDictionary[SceneManager.GetActiveScene().name].items.Length)
                {
                    items[i].gameObject.SetActive(true);
                }
                else
                {
                    items[i].gameObject.SetActive(ProgressManager.instance.data.sceneProgressDictionary[SceneManager.GetActiveScene().name].items[i]);
                }
            }
        }
    }

    public void OnSceneUnload()
    {
        bool[] enemyArray = new bool[enemies.Length];
        for (int i = 0; i < enemies.Length; i++)
        {
            enemyArray[i] = !enemies[i].enemyIsDead;
        }

        bool[] itemArray = new bool[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            itemArray[i] = items[i].gameObject.activeSelf;
        }

        ProgressManager.instance.SaveScene(enemyArray, itemArray);

        // Counts scene unloads for the dress currently worn; slot03Dress must index within the 13
        // entries of dressOfChoicey.
        ProgressManager.instance.data.dressOfChoicey[ProgressManager.instance.data.slot03Dress]++;
    }
}
