/*
 * Runs a timed ground-spike attack. On start it drops each spike point onto the surface below it.
 * While the game is unpaused, Update advances its own timer, spawns the spike prefab in four waves
 * of four points, then turns its own object off. After 1.2 seconds it also calls WeaponUnholster
 * whenever the player's weapon is gone. The array needs at least sixteen points, which are used in
 * order.
 */
using UnityEngine;
using UnityEngine.UI;

public class IronThornSpawner : MonoBehaviour {

    public Transform[] spikePoints;
    public GameObject spikePrefab;
    
    /// <summary>
    /// Index of the next wave to fire, from 0 to 3; 4 means all waves are out and the object is
    /// waiting to turn off.
    /// </summary>
    private int spawnState = 0;
    private float timer = 0.0f;
	private PauzeGame pauze;
	private WeaponControl weapon;
	private RaycastHit hit;
    /// <summary>
    /// Moves every threshold earlier: with -0.4 the waves fire at 1.1, 1.6, 2.1 and 2.6 seconds,
    /// and the spawner turns off at 3.1.
    /// </summary>
    private float adjustment = -0.4f;

	// Use this for initialization
	void Start () {
		pauze = ProgressManager.instance.GetComponent<PauzeGame> ();
		weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
		//fix the height of spikepoints
		foreach(Transform spot in spikePoints){
			// A point with no surface within 20 units below it keeps its placed position.
			if(Physics.Raycast(spot.position, Vector3.down, out hit, 20.0f)){
				spot.position = hit.point;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Returning before the timer advances means a pause freezes the whole sequence instead of
		// skipping waves.
		if (pauze.pauzed || pauze.softPauzed) {
			return;
		}

        // This is checked before this frame's time is added, and it repeats every frame while the
        // weapon stays gone.
        if (timer > 1.2f && weapon.weaponGone)
        {
            weapon.WeaponUnholster();
            print("weapon unholster");
        }

        timer += Time.deltaTime;

        // The else-if chain fires at most one wave per frame, and spawnState keeps each wave to a
        // single firing even though earlier thresholds stay exceeded.
        if (timer > 1.5f + adjustment && spawnState == 0)
        {
            Instantiate(spikePrefab, spikePoints[0].position, spikePoints[0].rotation);
            Instantiate(spikePrefab, spikePoints[1].position, spikePoints[1].rotation);
            Instantiate(spikePrefab, spikePoints[2].position, spikePoints[2].rotation);
            Instantiate(spikePrefab, spikePoints[3].position, spikePoints[3].rotation);
            spawnState = 1;
            ProgressManager.instance.data.usedThorns = true;

        }
        else if (timer > 2.0f + adjustment && spawnState == 1)
        {
            Instantiate(spikePrefab, spikePoints[4].position, spikePoints[4].rotation);
            Instantiate(spikePrefab, spikePoints[5].position, spikePoints[5].rotation);
            Instantiate(spikePrefab, spikePoints[6].position, spikePoints[6].rotation);
            Instantiate(spikePrefab, spikePoints[7].position, spikePoints[7].rotation);
            spawnState = 2;
        }
        else if (timer > 2.5f + adjustment && spawnState == 2)
        {
            Instantiate(spikePrefab, spikePoints[8].position, spikePoints[8].rotation);
            Instantiate(spikePrefab, spikePoints[9].position, spikePoints[9].rotation);
            Instantiate(spikePrefab, spikePoints[10].position, spikePoints[10].rotation);
            Instantiate(spikePrefab, spikePoints[11].position, spikePoints[11].rotation);
            spawnState = 3;
        }
        else if (timer > 3.0f + adjustment && spawnState == 3)
        {
            Instantiate(spikePrefab, spikePoints[12].position, spikePoints[12].rotation);
            Instantiate(spikePrefab, spikePoints[13].position, spikePoints[13].rotation);
            Instantiate(spikePrefab, spikePoints[14].position, spikePoints[14].rotation);
            Instantiate(spikePrefab, spikePoints[15].position, spikePoints[15].rotation);
            spawnState = 4;
        }
        else if (timer > 3.5f + adjustment && spawnState == 4)
        {
            gameObject.SetActive(false);
        }
    }
}
