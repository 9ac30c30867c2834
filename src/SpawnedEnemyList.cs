/*
 * Copies SceneContent's enemies into its own list at Start, so edits to this list leave
 * SceneContent untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnedEnemyList : MonoBehaviour
{
    SceneContent content;

    public List<EnemyController> enemies = new List<EnemyController>();
    void Start()
    {
        content = GetComponent<SceneContent>();
        foreach (EnemyController c in content.enemies)
        {
            enemies.Add(c);
        }
    }
}
