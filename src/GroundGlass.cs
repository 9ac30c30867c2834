/*
 * Lays a glass shard flat with a random spin, then deactivates it after 40 to 49 seconds, or as
 * soon as no ground lies within 0.9 units below.
 */
using UnityEngine;

public class GroundGlass : MonoBehaviour
{
    private float timer;
    private float endTimer;

    RaycastHit rayHit;

    void Start()
    {
        transform.eulerAngles = new Vector3(90, Random.Range(0, 360), 0);
        endTimer = Random.Range(40, 50);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > endTimer) gameObject.SetActive(false);

        if (Physics.Raycast(transform.position, Vector3.down, out rayHit, 0.9f))
        {
        }
        else gameObject.SetActive(false);
    }
}
