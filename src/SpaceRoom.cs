using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceRoom : MonoBehaviour {
	private TextBoxManager textBox;
	public GameObject spaceScene;
	public GameObject roomScene;
	public GameObject camera01;
	public GameObject camera04;
	public Animator fade01;
	public Animator fade02;
	private ActivateTextAtLine activateText;
    private PauzeGame pauze;

    private new CapsuleCollider collider;

	private int state;

    private MusicPlayer musicPlayer;
    private AudioSource audioSource;
    public AudioClip lightOnSound;

    void Awake () {
        activateText = gameObject.GetComponent<ActivateTextAtLine>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        collider = GameObject.FindWithTag("Player").GetComponent<CapsuleCollider>();
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        audioSource = GetComponent<AudioSource>();

        fade01.SetBool("Fade", false);

		if (ProgressManager.instance.data.spaceRoomStage == 0) {
			pauze.pauzeOn();
            StartCoroutine(FirstEncounter());
            // Set after the coroutine starts; the stage 2 check below does not match, so one Awake
            // never runs both blocks.
            ProgressManager.instance.data.spaceRoomStage = 1;
		}

		if (ProgressManager.instance.data.spaceRoomStage == 2) {
			spaceScene.SetActive(false);
			roomScene.SetActive(true);
			// Deactivating this object stops its Update, so the line-watching steps never run on
			// later visits.
			gameObject.SetActive(false);
		}
    }

	void Update () {
		if (textBox.currentLine == 15 && state == 0) {
			state = 1;
			StartCoroutine(FadeToNextScene());
            musicPlayer.QuickFadeOutMusic();
        }

        if (state == 1 || state == 2) {
            // In phases 1 and 2 the game is paused again every frame if anything unpauses it.
            if (!pauze.pauzed)
                pauze.pauzeOn();
        }

        if (state == 2 && textBox.currentLine == 279) {
            state = 3;
            SwitchCam();
        }
    }

    void SwitchCam () {
        camera04.SetActive(false);
        camera01.SetActive(true);
        // Restores the player collider that FadeToNextScene disabled before the scene swap.
        collider.enabled = true;
    }

	IEnumerator FadeToNextScene() {
		activateText.startLine = 278;
		activateText.endLine = 279;
		ProgressManager.instance.data.spaceRoomStage = 2;

		// Timeline: fade out at 0.75 s, scenes swapped at 2.55 s, player moved and lights on at
		// 3.05 s, text and phase 2 at 4.55 s.
		yield return new WaitForSeconds(0.75f);

		fade01.SetBool("Fade", true);
		collider.enabled = false;

		yield return new WaitForSeconds(1.8f);

		spaceScene.SetActive(false);
		roomScene.SetActive(true);
		camera04.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		// Keeps the player's current height and places them at x 44, z -36.2 in the room scene.
		GameObject.FindWithTag("Player").transform.position = new Vector3(44f, collider.gameObject.transform.position.y,  -36.2f);

		fade02.SetBool("Fade", false);
        audioSource.PlayOneShot(lightOnSound);

        yield return new WaitForSeconds(1.5f);

		activateText.ActivateText();
		state = 2;
	}

	IEnumerator FirstEncounter() {
        yield return new WaitForSeconds(1f);

        activateText.ActivateText();
        pauze.pauzeOn();
	}
}
