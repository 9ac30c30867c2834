/*
 * Plays a scripted sneak cutscene once and moves ProgressManager's sneakPlayState from 0 to 1.
 * StartCutscene starts the Cutscene coroutine, which only sets flags and toggles objects on a
 * timer; FixedUpdate reads playerWalk, spidermanRuns, spidermanTurns and gunnerMovement to move
 * the player, spiderman and gunnerMonster until each reaches a fixed coordinate or angle. While
 * skippable is true, pressing Select stops the coroutine and runs Skip, which jumps to the same
 * end state. Both paths finish by waking the gunners at their start positions and spawning five
 * toothWheel copies. GunShot and TracerEnd draw each shot's tracer line toward successive
 * tracerPoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SneakPlay : MonoBehaviour {
    public bool activated;

    private PauzeGame pauze;
    private Settings settings;

    public GameObject triggerCol01;
    public GameObject triggerCol02;

    public Gunner[] gunners;

    private Animator playerAnim;
    public Canvas cutsceneCanvas;
    public Animator blackBars;

    public GameObject camera01;
    public GameObject camera02;
    public GameObject camera03;

    private Transform player;
    /// <summary>
    /// Player walk phase: 1 walks local forward until z &lt; -9.83; 2 walks local left until x &gt;
    /// 6.1; 0 is idle. FixedUpdate or Skip set it back to 0.
    /// </summary>
    private int playerWalk;
    private Rigidbody playerRB;
    
    private int weapon;
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;

    public Transform spiderman;
    private bool spidermanRuns;
    private bool spidermanTurns;
    private Animator spidermanAnim;
    public Transform shotSource;
    public Transform shotEnd;
    private LineRenderer tracerLine;
    /// <summary>
    /// TracerCalculation overwrites entries 0 and 1 every frame, so the array needs at least two
    /// entries.
    /// </summary>
    public Vector3[] shots;
    /// <summary>
    /// Index of the next tracerPoints entry. TracerEnd increments it 0.1 s after each shot and
    /// nothing here resets it, so tracerPoints needs one entry per shot fired.
    /// </summary>
    private int shotCount;
    public Vector3[] tracerPoints;
    private ParticleSystem impactParticles;

    public Transform gunnerMonster;
    private Animator gunnerAnim;
    public Transform neckBone;
    public Transform aimTarget;
    /// <summary>
    /// Gunner phase: 1 turns it at 120°/s until yaw passes 89.5; 2 slides it along +x at 1 unit/s
    /// until the cutscene sets 0.
    /// </summary>
    private int gunnerMovement;

    private ActivateTextAtLine activateText;

    public ParticleSystem spidermanParticles;


    /// <summary>
    /// True from 0.1 s into Cutscene until 11.1 s; cleared again when Skip starts.
    /// </summary>
    private bool skippable;

    private Animator fadeControl;
    public GameObject toothWheel;

    public AudioSource gunnerAudio;
    public AudioClip shootSound;

    void Awake() {
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
        pauze = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<PauzeGame>();
        settings = GameObject.FindGameObjectWithTag("PersistenceManager").GetComponent<Settings>();
        weaponControl = player.GetComponent<WeaponControl>();
        playerRB = player.GetComponent<Rigidbody>();
        spidermanAnim = spiderman.GetComponent<Animator>();
        tracerLine = shotSource.GetComponent<LineRenderer>();
        activateText = GetComponent<ActivateTextAtLine>();
        gunnerAnim = gunnerMonster.GetComponent<Animator>();
        impactParticles = shotEnd.GetComponentInChildren<ParticleSystem>();
        fadeControl = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();

        // The two trigger colliders stay active only when the saved state is exactly 1.
        if (ProgressManager.instance.data.sneakPlayState != 1) {
            triggerCol01.SetActive(false);
            triggerCol02.SetActive(false);
        }
	}
	
	void Update () {
		if (activated) {
            // Reassigned every frame so the canvas follows whichever camera is currently tagged
            // main as the cutscene switches cameras.
            cutsceneCanvas.worldCamera = Camera.main;
        }

        // Runs even while the tracer is disabled, so the line's endpoints already match shotSource
        // and shotEnd when GunShot enables it.
        TracerCalculation();

        // skippable is cleared before Skip starts, so a second Select press cannot start it again.
        if (skippable && Input.GetKeyDown(settings.keys["Select"])) {
            StopAllCoroutines();
            skippable = false;
            StartCoroutine(Skip());
        }

        if (ProgressManager.instance.data.sneakPlayState == 1) {
            playerAnim.SetFloat("Sneak", 1);
        }   
    }


    void LateUpdate() {
        // Done in LateUpdate so LookAt overrides the neck pose the animator applied this frame.
        if (gunnerMonster.gameObject.activeSelf)
            neckBone.LookAt(aimTarget);
    }


    void FixedUpdate () {
		if (playerWalk == 1) {
			// Moves 0.9 units/s in the player's local forward direction; velocity is zeroed each
			// step so the Rigidbody adds no drift of its own.
			player.Translate(Vector3.forward * 0.9f * Time.deltaTime);
			playerRB.velocity = Vector3.zero;

			if (player.position.z < -9.83f) {
				playerWalk = 0;
                playerAnim.SetTrigger("CutsceneNext");
            }
		}

		if (playerWalk == 2) {
			player.Translate(Vector3.left * 0.55f * Time.deltaTime);
			playerRB.velocity = Vector3.zero;

			if (player.position.x > 6.1f)
				playerWalk = 0;
		}

		if (spidermanRuns) {
			// Slides spiderman along world -x at 2.3 units/s; below x 5.43 it stops and the turn
			// phase begins.
			spiderman.position = new Vector3(spiderman.position.x - 2.3f * Time.deltaTime, spiderman.position.y, spiderman.position.z);

			if (spiderman.position.x < 5.43f) {
				spidermanRuns = false;
				spidermanTurns = true;
			}

		}

		if (spidermanTurns) {
			// Adds 200° of yaw per second; once the reported yaw exceeds 355 the turn ends, the
			// animator advances and the panic sound plays.
			spiderman.eulerAngles = new Vector3(0, spiderman.eulerAngles.y + (200f * Time.deltaTime), 0);

			if (spiderman.eulerAngles.y > 355f) {
				spidermanTurns = false;
				spidermanAnim.SetTrigger("Next");
                spiderman.GetComponent<SpidermanAnimEvents>().PanicSound();
            }
		}

        if (gunnerMovement == 1) {
            gunnerMonster.eulerAngles = new Vector3(0, gunnerMonster.eulerAngles.y + (120f * Time.deltaTime), 0);

            if (gunnerMonster.eulerAngles.y > 89.5f)
                gunnerMovement = 2;
        }
        else if (gunnerMovement == 2) {
            gunnerMonster.position = new Vector3(gunnerMonster.position.x + 1f * Time.deltaTime, gunnerMonster.position.y, gunnerMonster.position.z);
        }
    }

    public void Activate() {
        activated = true;
        // Gunners are reset and woken only once the cutscene is complete; the Sneak float is set
        // in either case.
        if (ProgressManager.instance.data.sneakPlayState == 1) {
            foreach (Gunner g in gunners) {
                g.awake = true;
                g.gameObject.transform.position = g.myStartPos;
            }
        }

        playerAnim.SetFloat("Sneak", 1);
    }

    public void StartCutscene() {   
		// Only state 0 starts the cutscene, so it plays once per saved progress.
		if (ProgressManager.instance.data.sneakPlayState == 0) {
			player.GetComponent<CapsuleCollider>().enabled = false;
			pauze.pauzeOn();
			StartCoroutine(Cutscene());
		}
	}

	/// <summary>
	/// Timeline: setup at 0 s, walking at 0.1 s, gunner appears at 2.9 s, second walk at 3.0 s,
	/// camera02 at 5.7 s, state 1 at 11.1 s, bars and weapon restored at 11.4 s, gunner hidden and
	/// text at 11.5 s, gunners woken at 11.6 s, toothWheels from 13.1 s to 13.6 s.
	/// </summary>
	IEnumerator Cutscene() {
		spiderman.gameObject.SetActive(true);
        WeaponHolster();
		// Disables the current main camera before camera01 is enabled, so that the cutscene camera
		// is used.
		Camera.main.gameObject.SetActive(false);
        player.position = new Vector3(5.42f, player.position.y, -8.36f);
        player.eulerAngles = new Vector3(0, 180, 0);
        playerAnim.SetTrigger("SneakCutscene");
        camera01.SetActive(true);
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.1f);

        playerWalk = 1;
		spidermanRuns = true;
        skippable = true;

        yield return new WaitForSeconds(2.8f);

        spidermanAnim.SetTrigger("Next");
        gunnerMonster.gameObject.SetActive(true);
        gunnerAnim.SetBool("Moving", true);
        playerAnim.SetTrigger("CutsceneNext");

        yield return new WaitForSeconds(0.1f);

        playerWalk = 2;

        yield return new WaitForSeconds(2.7f);

        camera01.SetActive(false);
        playerAnim.SetTrigger("CutsceneNext");
        player.position = new Vector3(5.876f, player.position.y, -11.34f);
        player.eulerAngles = new Vector3(0, -90, 0);
        gunnerMovement = 1;
        camera02.SetActive(true);

        yield return new WaitForSeconds(5.4f);

        camera02.SetActive(false);
        player.position = new Vector3(5.45f, player.position.y, -11.38f);
        player.eulerAngles = new Vector3(0, 180, 0);
        playerAnim.SetTrigger("CutsceneNext");
        camera03.SetActive(true);
        playerAnim.SetFloat("Sneak", 1);
        // Progress is saved here, and skippable is cleared in the same step, so Skip can no longer
        // cut the rest of the sequence short.
        ProgressManager.instance.data.sneakPlayState = 1;
        skippable = false;

        yield return new WaitForSeconds(0.3f);

        blackBars.SetBool("Fade", false);
        player.GetComponent<CapsuleCollider>().enabled = true;
        WeaponUnholster();

        yield return new WaitForSeconds(0.1f);

        gunnerMonster.gameObject.SetActive(false);
        gunnerMovement = 0;
        activateText.ActivateText();

        yield return new WaitForSeconds(0.1f);

        foreach (Gunner g in gunners) {
            g.awake = true;
            g.gameObject.transform.position = g.myStartPos;
        }

        yield return new WaitForSeconds(1.5f);

        // Spawns at spiderman's current position using this object's rotation; repeated five times
        // at 0.125 s intervals.
        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);
    }

    void WeaponHolster() {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;
        // Unlike the holster in the mirror interaction, this also disables WeaponControl until
        // WeaponUnholster runs.
        weaponControl.enabled = false;

        if (weapon01 == null) {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null) {
                weapon02.SetActive(false);
                weapon = 2;
            } else {
                weapon = 0;
            }
        }
        else {
            weapon01.SetActive(false);
            weapon = 1;
        }
    }

    void WeaponUnholster() {
        if (weapon == 1)
            weapon01.SetActive(true);
        if (weapon == 2)
            weapon02.SetActive(true);

        weapon01 = null;
        weapon02 = null;
        weapon = 0;

        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    public void GunShot() {
        // Requires shotCount < tracerPoints.Length. Random.Range with ints excludes the max, so 2
        // to 4 impact particles are emitted per shot.
        shotEnd.position = tracerPoints[shotCount];
        tracerLine.enabled = true;
        impactParticles.Emit(UnityEngine.Random.Range(2, 5));

        // Only the first seven shots (shotCount 0 to 6) emit 3 to 6 particles on spiderman.
        if (shotCount < 7) {
            spidermanParticles.Emit(UnityEngine.Random.Range(3, 7));
        }

        // Each shot starts its own TracerEnd, so two shots within 0.1 s each advance shotCount by
        // one.
        StartCoroutine(TracerEnd());
        gunnerAudio.PlayOneShot(shootSound);
    }

    void TracerCalculation() {
        shots[0] = shotSource.position;
        shots[1] = shotEnd.position;
        tracerLine.SetPositions(shots);
    }

    IEnumerator TracerEnd() {
        yield return new WaitForSeconds(0.1f);

        tracerLine.enabled = false;
        shotCount += 1;
    }

    /// <summary>
    /// Timeline: fade out at 0 s, spiderman posed and movement stopped at 0.4 s, state 1 and gunner
    /// hidden at 0.5 s, camera03 at 0.8 s, fade in and gunners woken at 0.9 s, text at 1.2 s,
    /// toothWheels from 2.7 s to 3.2 s.
    /// </summary>
    IEnumerator Skip() {
        playerWalk = 0;
        fadeControl.SetBool("Fade", true);

        yield return new WaitForSeconds(0.4f);

        blackBars.SetBool("Fade", false);

        spiderman.position = new Vector3(4.922f, 4.207f, -12.95f);
        spiderman.eulerAngles = new Vector3(0, 355, 0);

        playerAnim.SetTrigger("Skip");
        spidermanAnim.SetTrigger("Skip");
        playerWalk = 0;
        spidermanRuns = false;
        spidermanTurns = false;
        spiderman.GetComponent<SpidermanAnimEvents>().SlideOff();

        yield return new WaitForSeconds(0.1f);

        ProgressManager.instance.data.sneakPlayState = 1;

        // Turns off whichever camera is main at that moment, so camera03 is the one left showing.
        Camera.main.gameObject.SetActive(false);

        player.position = new Vector3(5.45f, player.position.y, -11.38f);
        player.eulerAngles = new Vector3(0, 180, 0);

        gunnerMonster.gameObject.SetActive(false);
        gunnerMovement = 0;

        yield return new WaitForSeconds(0.3f);

        camera03.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        fadeControl.SetBool("Fade", false);
        WeaponUnholster();
        // Clears the Skip trigger in case the animator has not consumed it, so it cannot fire
        // later.
        playerAnim.ResetTrigger("Skip");

        foreach (Gunner g in gunners) {
            g.awake = true;
            g.gameObject.transform.position = g.myStartPos;
        }

        yield return new WaitForSeconds(0.3f);

        activateText.ActivateText();
        playerAnim.SetFloat("Sneak", 1);
        player.GetComponent<CapsuleCollider>().enabled = true;

        yield return new WaitForSeconds(1.5f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);

        yield return new WaitForSeconds(0.125f);

        Instantiate(toothWheel, spiderman.position, this.transform.rotation);
    }
}
