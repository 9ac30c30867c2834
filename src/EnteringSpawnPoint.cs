using UnityEngine;

/// <summary>
/// Places the player at the nearest object tagged Respawn when the scene starts.
/// </summary>
public class EnteringSpawnPoint : MonoBehaviour {
    
    GameObject [] spawnPoints;

    Transform player;
    Transform nearestSpawnPoint;

    /// <summary>
    /// Lifts the player slightly above the point so the spawn does not start inside the floor.
    /// </summary>
    float offset = 0.0155f;
	// Use this for initialization
	void Start () {

        player = GameObject.FindWithTag("Player").transform;
        // note Mathf.Infinity is just a big number to start with so that 
        // the distance later will actually be less than (and so register).
        float shortestSq = float.PositiveInfinity;

        // With no Respawn points, nearestSpawnPoint stays null and the placement below throws.
        spawnPoints = GameObject.FindGameObjectsWithTag("Respawn");

        foreach (GameObject point in spawnPoints)
        {
            // a vector2/3 can be subtracted from a vector2/3 
            // to create another vector which represents how to get from one point to another
            // the characters position is being subtracted from the targets position.
            float sqDist = (point.transform.position - player.position).sqrMagnitude;

            if (sqDist < shortestSq)
            {
                shortestSq = sqDist;
                nearestSpawnPoint = point.transform;
            }
        }

        print("Nearest SpawnPoint is: " + nearestSpawnPoint);

        player.transform.position = new Vector3(nearestSpawnPoint.position.x, nearestSpawnPoint.position.y+offset, nearestSpawnPoint.position.z);
        player.transform.rotation = nearestSpawnPoint.rotation;
    }
}
