/*
 * Once the clock puzzle is done, moves the first three Transforms in enemies to fixed positions
 * when the scene starts; any further entries, and all entries before the puzzle is done, keep
 * their placed positions.
 */
using UnityEngine;

public class RiflemanSpawn : MonoBehaviour
{
    public Transform[] enemies;

    int counter;

    // Start is called before the first frame update
    void Start()
    {
        if (ProgressManager.instance.data.clockPuzzleIsDone)
        {
            foreach (Transform enemy in enemies)
            {
                if (counter == 0)
                {
                    enemy.position = new Vector3(2.94f, -4.177f, -5.46f);
                }
                else if (counter == 1)
                {
                    enemy.position = new Vector3(8.375f, 0.03f, -3.054f);
                }
                else if (counter == 2)
                {
                    enemy.position = new Vector3(-4.026f, -4.177f, -10.782f);
                }

                counter++;
            }
        }
    }
}
