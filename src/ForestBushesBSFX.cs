/*
 * Plays rustling bush clips near the player at random 5 to 14 second intervals, never the same
 * clip twice in a row, and holds the timer while the game is paused or soft-paused.
 */
using UnityEngine;

public class ForestBushesBSFX : MonoBehaviour {

	Transform player;
	AudioSource audioSource;


	public AudioClip bushes01;
	public AudioClip bushes02;
	public AudioClip bushes03;
	public AudioClip bushes04;

	public bool stop;

	float timer;
	float timerEnd;
	int whatSound;
	int previousSound;

	 PauzeGame pauze;

	// Use this for initialization
	void Start () {

		player = GameObject.FindWithTag ("Player").transform;

		audioSource = GetComponent<AudioSource> ();
		timerEnd = Random.Range (5, 15);
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame>();

	}
	
	// Update is called once per frame
	void Update () {
		if (!stop) {
			timer = timer + 1f * Time.deltaTime;


			if (timer > timerEnd) {
				// Integer Random.Range offsets x and z by 1 to 4 units, always positive.
				transform.position = new Vector3 (player.position.x + Random.Range (1, 5), player.position.y, player.position.z + Random.Range (1, 5));



				previousSound = whatSound;
				// whatSound starts at 0, so the first clip is never bushes01.
				while (previousSound == whatSound) {
					whatSound = Random.Range (0, 4);
				}

				if (whatSound == 0) {
					audioSource.PlayOneShot (bushes01);
				}
				if (whatSound == 1) {
					audioSource.PlayOneShot (bushes02);
				}
				if (whatSound == 2) {
					audioSource.PlayOneShot (bushes03);
				}
				if (whatSound == 3) {
					audioSource.PlayOneShot (bushes04);
				}
				timer = 0;
				timerEnd = Random.Range (5, 15);

			}
		}
		// Checked after the timer block, so a pause stops sounds from the next frame on.
		if (pauze.pauzed || pauze.softPauzed) {
			stop = true;
		} else
			stop = false;
	}
		

}
