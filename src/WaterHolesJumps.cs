/*
 * Makes three GlassHag monsters jump out of the water once, when the player enters this trigger
 * after waterHolesSwitchOn is set. Entering sets waterCreaturesActive and starts a timer that
 * Update advances only while the game is not paused. At 0.2 s, 0.8 s and 1.6 s it moves monsters
 * one to three to fixed positions, makes their colliders triggers, calls JumpOutOfTheWater, sets
 * cantHit and plays the matching splash sound. If waterCreaturesActive is already true at Start,
 * the monsters are placed in other fixed poses directly.
 */
using UnityEngine;

public class WaterHolesJumps : MonoBehaviour {
    private PauzeGame pauze;
    public Transform monster01;
    public Transform monster02;
    public Transform monster03;

    /// <summary>
    /// Positions the monsters are moved to when the timed jump fires.
    /// </summary>
    private Vector3 monPos01 = new Vector3(-17.843f, -11.185f, -9.016f);
    private Vector3 monPos02 = new Vector3(-17.537f, -11.185f, -12.687f);
    private Vector3 monPos03 = new Vector3(-17.609f, -11.185f, -16.196f);

    private float timer;
    private bool timerActive;

    /// <summary>
    /// Needs three entries, used in monster order (index 0 for monster01).
    /// </summary>
    public AudioSource[] splashSound;

    // Use this for initialization
    void Start () {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        // The flag persists in saved progress, so on later loads the monsters are placed directly
        // with no jump or sound.
        if (ProgressManager.instance.data.waterCreaturesActive == true) {
            monster01.position = new Vector3(-16, -11.185f, -10.178f);
            monster02.position = new Vector3(-19.58f, -11.185f, -12.13f);
            monster03.position = new Vector3(-19.072f, -11.185f, -14.652f);

            monster01.eulerAngles = new Vector3(0, -185.201f, 0);
            monster02.eulerAngles = new Vector3(0, -204.898f, 0);
            monster03.eulerAngles = new Vector3(0, -158.712f, 0);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (timerActive == true && pauze.pauzed == false) {
            // Time only accumulates while the game is not paused, so pausing delays the jumps.
            timer += 1 * Time.deltaTime;

            if (timer > 0.2f) {
                // Exact float comparison: a monster whose y is not exactly -1000 is skipped and
                // makes no splash.
                if (monster01.position.y == -1000) {
                    monster01.GetComponent<CapsuleCollider>().isTrigger = true;
                    monster01.GetComponent<GlassHag>().JumpOutOfTheWater();
                    monster01.position = monPos01;
                    monster01.eulerAngles = new Vector3(0, -237.75f, 0);
                    monster01.GetComponent<GlassHag>().cantHit = true;

                    splashSound[0].Play();
                }
            }

            // The thresholds accumulate, so past 1.6 s all three blocks are checked each frame;
            // the position checks stop a monster from jumping twice once it has moved.
            if (timer > 0.8f) {
                if (monster02.position.y == -1000) {
                    monster02.GetComponent<CapsuleCollider>().isTrigger = true;
                    monster02.GetComponent<GlassHag>().JumpOutOfTheWater();
                    monster02.position = monPos02;
                    monster02.eulerAngles = new Vector3(0, -74.689f, 0);
                    monster02.GetComponent<GlassHag>().cantHit = true;

                    splashSound[1].Play();
                }
            }

            if (timer > 1.6f) {
                if (monster03.position.y == -1000) {
                    monster03.GetComponent<CapsuleCollider>().isTrigger = true;
                    monster03.GetComponent<GlassHag>().JumpOutOfTheWater();
                    monster03.position = monPos03;
                    monster03.eulerAngles = new Vector3(0, -43.453f, 0);
                    monster03.GetComponent<GlassHag>().cantHit = true;

                    splashSound[2].Play();

                    // The timer stops only here, after monster03's jump.
                    timerActive = false;
                }
            }
        }
	}

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {

            // The flag is set at once, so entering the trigger again cannot restart the timer.
            if (ProgressManager.instance.data.waterHolesSwitchOn == true && ProgressManager.instance.data.waterCreaturesActive == false) {
                ProgressManager.instance.data.waterCreaturesActive = true;

                timerActive = true;
            }
        }
    }
}
