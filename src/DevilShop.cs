/*
 * Runs a roulette shop. Opening fades the screen, hides the player at a fixed position, swaps
 * cameras and keeps the game paused while the menu is active. Paying 50 tooth wheels plays a
 * thank-you and the puppet's "Spin" animation. Partway through that animation, Update moves the
 * cursor across the item slots, slowing in timed steps until it lands on an unsold slot. The
 * puppet's "GetPresent" animation then hands over that item, which is stored in ProgressManager
 * data and drawn as sold every frame. Once all five items are sold, the shop closes itself after
 * the item text ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class DevilShop : MonoBehaviour {

	/// <summary>
	/// Movement per frame at 60 fps. Spinning scales it by 60 * deltaTime, and it is reset to 18
	/// when a spin ends.
	/// </summary>
	float speed = 18f;
	float wheelRot = 30f;

	PauzeGame pauze;
	Settings settings;
	Animator fadeEffect;
	Transform player;
	WeaponControl weapon;
	Animator playerAnim;
	/// <summary>
	/// While the shop is open the player is parked here, and oldPos holds the position to restore
	/// on close.
	/// </summary>
	Vector3 hidePos = new Vector3(38f, -3f, 18f);

	public GameObject exitButton;
	public GameObject spinButton;
	public GameObject cam01;
	public GameObject cam02;
	public Transform cursor;
	public Animator puppetAnim;
	public Material soldMat;
	public MeshRenderer[] itemObjs;
	public SkinnedMeshRenderer trap;
	public Transform wheel;
	public Transform[] itemSlots;
	public Transform selectedItem;
	public GameObject[] soldMarks;

	public bool shopIsActive = false;
	bool spinning = false;

	float cursorX;
	/// <summary>
	/// Index into itemSlots and soldMarks, and the value ReceiveItem and ActivateText map to an
	/// item.
	/// </summary>
	int selectionPos;
	float currentDist;
	int counter = 0;
	/// <summary>
	/// Drives the slowdown schedule in Spinning. StartSpin seeds it with a random value, so spins
	/// last different lengths.
	/// </summary>
	float timer = 0f;
	/// <summary>
	/// True from the end of a spin until ReceiveItem runs, so the cursor stays visible while the
	/// present is handed over.
	/// </summary>
	bool stopped = false;

	public Text toothWheelCounter;

	Vector3 oldPos;
	public GameObject camTrigger;
	bool allSoldOut = false;

	public GameObject myCollider;

	public GameObject subtitles;

	public Sprite thankyou;
	public Sprite welcome;
	public Sprite notenough;
	bool showSubtitles = false;

	public Sprite thankyouFrench;
	public Sprite welcomeFrench;
	public Sprite notenoughFrench;

	public Sprite thankyouItalian;
	public Sprite welcomeItalian;
	public Sprite notenoughItalian;

	public Sprite thankyouJapanese;
	public Sprite welcomeJapanese;
	public Sprite notenoughJapanese;

	AudioSource audioSource;
	public AudioClip welcomeVoice;
	public AudioClip thanksVoice;
	public AudioClip notEnoughVoice;
	public AudioClip buySound;
	public AudioSource rollingAudio;
	public AudioClip clickSound;
	public AudioClip getPresentSound;
	public AudioClip receivePresentSound;
	int lastClick = 0;
	public AudioClip closeSound;

	/// <summary>
	/// Enabled only during camera swaps, when neither cam01 nor cam02 is active, so an audio
	/// listener still exists.
	/// </summary>
	AudioListener tempListener;

	public GameObject present;

	ActivateTextAtLine activateText;
	TextBoxManager textBox;
	/// <summary>
	/// Set by ActivateText so that Update waits for the item text to finish before calling
	/// StopCheck.
	/// </summary>
	bool readyToCheck = false;
	public Text itemSubtitles;


	void Start() {
		pauze = ProgressManager.instance.GetComponent<PauzeGame>();
		settings = pauze.GetComponent<Settings>();
		fadeEffect = GameObject.FindWithTag("FadeEffect").GetComponent<Animator>();
		player = GameObject.FindWithTag("Player").transform;
		weapon = player.GetComponent<WeaponControl>();
		playerAnim = player.GetComponentInChildren<Animator>();
		audioSource = GetComponent<AudioSource>();
		activateText = GetComponent<ActivateTextAtLine>();
		textBox = activateText.theTextBox;

		tempListener = GetComponent<AudioListener>();
		tempListener.enabled = false;
	}

	void Update() {

		if (shopIsActive) {

			if (Input.GetKeyDown(settings.keys["Cancel"])) {
				EventSystem.current.SetSelectedGameObject(null);
				StartCoroutine(ClosingMenu());
				shopIsActive = false;
			}

			// Once the text box moves past endLine, the item description has been read.
			if (readyToCheck && textBox.currentLine > activateText.endLine) {
				StopCheck();
				readyToCheck = false;
			}

			// Re-applies the pause every frame while the shop is open.
			if (!pauze.pauzed) {
				pauze.pauzeOn();
			}

		}

		if (spinning) {
			cursor.gameObject.SetActive(true);
			selectedItem.gameObject.SetActive(true);
			Spinning();
		} else if (!stopped) {
			cursor.gameObject.SetActive(false);
			selectedItem.gameObject.SetActive(false);
		}
		
		TWCounter();

		PuppetAnims();

		// This is the only place allSoldOut is set, and it is never cleared, so once every item is
		// sold it stays true.
		if (ProgressManager.instance.data.blackNurseUnlocked && ProgressManager.instance.data.demonDressUnlocked && ProgressManager.instance.data.bulletBeltsUnlocked && ProgressManager.instance.data.trapSold && ProgressManager.instance.data.dualPistolsSold) {
			allSoldOut = true;
		}
		if (allSoldOut) {
			myCollider.name = "DialogueCollider";
		}

		SoldCheck();

		if (showSubtitles) {
			subtitles.SetActive(true);
		} else {
			subtitles.SetActive(false);
		}

	}

	void StartSpin() {
		// Random starting values. A timer start of -2 gives 3.5 s at full speed before the first
		// slowdown at 1.5 s. A start of 0.5 gives 1 s.
		cursorX = Random.Range(-290f, 290f);
		timer = Random.Range(-2f, 0.5f);
		EventSystem.current.SetSelectedGameObject(null);
		rollingAudio.Play();
	}

	public void ExitMenu() {
		StartCoroutine(ClosingMenu());
		shopIsActive = false;
		audioSource.PlayOneShot(closeSound);
	}

	public void OpenMenu() {
		StartCoroutine(OpeningMenu());
	}

	/// <summary>
	/// The order matters: fade out for 0.65 s, then move the player and swap cameras under the
	/// temporary listener. After that, fade back in. shopIsActive becomes true only 0.4 s later, so
	/// Cancel and the pause loop start after the transition.
	/// </summary>
	IEnumerator OpeningMenu() {
		camTrigger.SetActive(false);
		oldPos = player.position;
		// While the shop is open, text box output goes to the item subtitle field.
		textBox.theText = itemSubtitles;
		fadeEffect.SetBool("Fade", true);
		yield return new WaitForSeconds(0.65f);
		player.position = hidePos;
		cam02.SetActive(false);
		tempListener.enabled = true;
		yield return new WaitForSeconds(0.35f);
		tempListener.enabled = false;
		cam01.SetActive(true);
		fadeEffect.SetBool("Fade", false);
		yield return new WaitForSeconds(0.4f);
		shopIsActive = true;
		StartCoroutine(WelcomeSubtitles());
	}

	/// <summary>
	/// Reverses OpeningMenu. It restores the text box to the Text-tagged object and unpauses only
	/// at the very end.
	/// </summary>
	IEnumerator ClosingMenu() {
		shopIsActive = false;
		fadeEffect.SetBool("Fade", true);
		yield return new WaitForSeconds(0.6f);
		cam01.SetActive(false);
		player.position = oldPos;
		tempListener.enabled = true;
		yield return new WaitForSeconds(0.35f);
		tempListener.enabled = false;
		cam02.SetActive(true);
		fadeEffect.SetBool("Fade", false);
		yield return new WaitForSeconds(0.5f);
		camTrigger.SetActive(true);
		textBox.theText = GameObject.FindWithTag("Text").GetComponent<Text>();
		pauze.pauzeOff();
	}

	void Spinning() {
		// At speed 18 and 60 fps this moves 18 units per frame, or 1080 per second.
		cursorX += speed * 60f * Time.deltaTime;
		wheelRot += speed * 60f * Time.deltaTime;
		timer += Time.deltaTime;

		// The cursor wraps from the right edge back to the left.
		if (cursorX > 292f) {
			cursorX = -292f;
		}

		// Only slots closer than 240 units can be chosen. If none is, selectionPos keeps its
		// previous value.
		currentDist = 240f;

		foreach (Transform item in itemSlots) {
			// soldMarks shares its index order with itemSlots, so slots already sold are skipped.
			if (soldMarks[counter].activeSelf == false) {
				float dist = Vector2.Distance(item.localPosition, cursor.localPosition);
				if (dist < currentDist) {
					currentDist = dist;
					selectionPos = counter;
				}
			}
			counter += 1;
		}
		// Plays a click each time the highlighted slot changes.
		if (lastClick != selectionPos) {
			audioSource.PlayOneShot(clickSound, 0.4f);
			lastClick = selectionPos;
		}
		counter = 0;

		wheel.localEulerAngles = new Vector3(wheelRot, 90f, 90f);
		cursor.localPosition = new Vector3(cursorX, -222f);
		selectedItem.localPosition = new Vector3(itemSlots[selectionPos].localPosition.x, -165f);

		// Speed drops in steps. Between 5.1 and 5.3, and at exact boundary values, no branch
		// matches, so the previous speed carries on.
		if (timer > 1.5f && timer < 2.5f) {
			speed = 15f;
		} else if (timer > 2.5f && timer < 3.25f) {
			speed = 12f;
		} else if (timer > 3.25f && timer < 3.8f) {
			speed = 6.5f;
		} else if (timer > 3.8f && timer < 4.3f) {
			speed = 3f;
		} else if (timer > 4.3f && timer < 4.5f) {
			speed = 2f;
		} else if (timer > 4.5f && timer < 4.7f) {
			speed = 1f;
		} else if (timer > 4.7f && timer < 4.9f) {
			speed = 0.5f;
		} else if (timer > 4.9f && timer < 5.1f) {
			speed = 0.25f;
		} else if (timer > 5.3f && timer < 5.6f) {
			speed = 0f;
		} else if (timer > 5.6f && spinning == true) {
			stopped = true;
			spinning = false;
			timer = 0f;
			speed = 18f;
			cursor.localPosition = new Vector3(itemSlots[selectionPos].localPosition.x, -222f);
			GetPresent();
			rollingAudio.Stop();
			rollingAudio.pitch = 1f;
		}
		// This runs after the stop branch, so pitch follows speed. Speed 18 gives 1.1, and speed 0
		// gives 0.5.
		rollingAudio.pitch = ((speed + 15f) / 30f);
	}

	/// <summary>
	/// Zero-pads the count to four digits. For example, 7 becomes "0007" and 42 becomes "0042".
	/// Values of 1000 or more are shown as they are.
	/// </summary>
	void TWCounter() {
		if (ProgressManager.instance.data.currentToothWheels < 10) {
			toothWheelCounter.text = "000" + ProgressManager.instance.data.currentToothWheels.ToString();
		}

		if (ProgressManager.instance.data.currentToothWheels < 100 && ProgressManager.instance.data.currentToothWheels > 9) {
			toothWheelCounter.text = "00" + ProgressManager.instance.data.currentToothWheels.ToString();
		}

		if (ProgressManager.instance.data.currentToothWheels < 1000 && ProgressManager.instance.data.currentToothWheels > 99) {
			toothWheelCounter.text = "0" + ProgressManager.instance.data.currentToothWheels.ToString();
		}

		if (ProgressManager.instance.data.currentToothWheels >= 1000) {
			toothWheelCounter.text = ProgressManager.instance.data.currentToothWheels.ToString();
		}
	}

	void PuppetAnims() {
		if (shopIsActive == false) {
			// Applies only when the puppet is within 100 degrees of the player's forward
			// direction.
			if (Vector3.Angle(player.forward, puppetAnim.transform.position - player.position) < 100) {
				// The puppet hides while the player is in a combat state or aiming. It also hides
				// when everything is sold.
				if (weapon.isAiming || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Aim") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Reload") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Block") || playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot")) {
					puppetAnim.SetBool("Hide", true);
				} else if (allSoldOut) {
					puppetAnim.SetBool("Hide", true);
				} else {
					puppetAnim.SetBool("Hide", false);
				}
			} else if (allSoldOut) {
					puppetAnim.SetBool("Hide", true);
				} else {
					puppetAnim.SetBool("Hide", false);
				}
		}

		// Starts the spin once the Spin state is past 36.5% and not blending. The spinning check
		// makes this happen only once per spin.
		if (puppetAnim.GetCurrentAnimatorStateInfo(0).IsName("Spin")) {
			if (puppetAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.365f && !puppetAnim.IsInTransition(0) && spinning == false) {
				spinning = true;
				StartSpin();
			}
		}

		if (puppetAnim.GetCurrentAnimatorStateInfo(0).IsName("GetPresent") && !puppetAnim.IsInTransition(0)) {
			// The present appears at 45% of GetPresent.
			if (puppetAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.45f && present.activeSelf == false) {
				present.SetActive(true);
			}

			// Near the end of GetPresent, the item is granted. Clearing stopped first means
			// ReceiveItem runs only once per spin.
			if (puppetAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f && stopped == true) {
				stopped = false;
				ReceiveItem();
			}
		}
	}

	/// <summary>
	/// Language values 0 to 3 choose the sprite, and any other value keeps the current one. The
	/// voice plays only when voice is 0. SubtitlesTimer hides the subtitles 2 s later, but a timer
	/// from an earlier line can hide them sooner.
	/// </summary>
	public void SubtitlesThankYou() {
		audioSource.Stop();
		puppetAnim.SetTrigger("Thank");
		showSubtitles = true;
		if (settings.language == 0) {
			subtitles.GetComponent<Image>().sprite = thankyou;
		} else if (settings.language == 1) {
			subtitles.GetComponent<Image>().sprite = thankyouFrench;
		} else if (settings.language == 2) {
			subtitles.GetComponent<Image>().sprite = thankyouItalian;
		} else if (settings.language == 3) {
			subtitles.GetComponent<Image>().sprite = thankyouJapanese;
		}
		if (settings.voice == 0) {
			audioSource.PlayOneShot(thanksVoice, 0.6f);
		}
		StartCoroutine(SubtitlesTimer());
	}

	public void SubtitlesWelcome() {
		puppetAnim.SetTrigger("Hello");
		audioSource.Stop();
		showSubtitles = true;
		if (settings.language == 0) {
			subtitles.GetComponent<Image>().sprite = welcome;
		} else if (settings.language == 1) {
			subtitles.GetComponent<Image>().sprite = welcomeFrench;
		} else if (settings.language == 2) {
			subtitles.GetComponent<Image>().sprite = welcomeItalian;
		} else if (settings.language == 3) {
			subtitles.GetComponent<Image>().sprite = welcomeJapanese;
		}
		if (settings.voice == 0) {
			audioSource.PlayOneShot(welcomeVoice, 0.5f);
		}
		StartCoroutine(SubtitlesTimer());
	}

	public void SubtitlesNotEnough() {
		puppetAnim.SetTrigger("NotEnough");
		// Stops every coroutine on this component, including pending subtitle timers and any
		// SayThankYou or menu transition still running.
		StopAllCoroutines();
		StopAllCoroutines();
		audioSource.Stop();
		showSubtitles = true;
		if (settings.language == 0) {
			subtitles.GetComponent<Image>().sprite = notenough;
		} else if (settings.language == 1) {
			subtitles.GetComponent<Image>().sprite = notenoughFrench;
		} else if (settings.language == 2) {
			subtitles.GetComponent<Image>().sprite = notenoughItalian;
		} else if (settings.language == 3) {
			subtitles.GetComponent<Image>().sprite = notenoughJapanese;
		}
		if (settings.voice == 0) {
			audioSource.PlayOneShot(notEnoughVoice, 0.68f);
		}
		StartCoroutine(SubtitlesTimer());
	}

	public IEnumerator SubtitlesTimer() {
		yield return new WaitForSeconds(2f);
		showSubtitles = false;
	}

	/// <summary>
	/// The short delay lets the buy sound start before the thank-you, and the Spin trigger starts
	/// the animation that PuppetAnims watches.
	/// </summary>
	public IEnumerator SayThankYou() {
		yield return new WaitForSeconds(0.12f);
		SubtitlesThankYou();
		puppetAnim.SetTrigger("Spin");
	}

	public IEnumerator WelcomeSubtitles() {
		yield return new WaitForSeconds(0.15f);
		audioSource.Stop();
		SubtitlesWelcome();
		yield return new WaitForSeconds(1f);
		// Focus goes to the exit button only after the welcome has started.
		EventSystem.current.SetSelectedGameObject(exitButton);
	}

	/// <summary>
	/// A spin costs 50 tooth wheels. If there are too few, the complaint plays only when no other
	/// clip is sounding, so repeated presses don't stack it.
	/// </summary>
	public void SpinButton() {
		if (ProgressManager.instance.data.currentToothWheels >= 50) {
			audioSource.PlayOneShot(buySound, 1f);
			ProgressManager.instance.data.currentToothWheels -= 50;
			ProgressManager.instance.data.usedToothwheels += 50;
			StartCoroutine(SayThankYou());
			EventSystem.current.SetSelectedGameObject(null);
			if (AchievementManager.instance != null) {
				AchievementManager.instance.Roulette();
			}
		} else if (ProgressManager.instance.data.currentToothWheels < 50 && audioSource.isPlaying == false) {
			SubtitlesNotEnough();
		}
	}

	void GetPresent() {
		puppetAnim.SetBool("GetPresent", true);
	}

	/// <summary>
	/// soldMarks follows the selectionPos order used in ReceiveItem, but itemObjs does not. Dual
	/// pistols mark two renderers, and the trap uses its own skinned renderer. The comparisons
	/// avoid reassigning values every frame.
	/// </summary>
	void SoldCheck() {
		if (ProgressManager.instance.data.blackNurseUnlocked) {
			if (itemObjs[1].sharedMaterial != soldMat) {
				itemObjs[1].sharedMaterial = soldMat;
			}
			if (soldMarks[0].activeSelf == false) {
				soldMarks[0].SetActive(true);
			}
		}
		if (ProgressManager.instance.data.dualPistolsSold) {
			if (itemObjs[3].sharedMaterial != soldMat) {
				itemObjs[3].sharedMaterial = soldMat;
			}
			if (itemObjs[4].sharedMaterial != soldMat) {
				itemObjs[4].sharedMaterial = soldMat;
			}
			if (soldMarks[1].activeSelf == false) {
				soldMarks[1].SetActive(true);
			}
		}
		if (ProgressManager.instance.data.demonDressUnlocked) {
			if (itemObjs[0].sharedMaterial != soldMat) {
				itemObjs[0].sharedMaterial = soldMat;
			}
			if (soldMarks[2].activeSelf == false) {
				soldMarks[2].SetActive(true);
			}
		}
		if (ProgressManager.instance.data.trapSold) {
			if (trap.sharedMaterial != soldMat) {
				trap.sharedMaterial = soldMat;
			}
			if (soldMarks[3].activeSelf == false) {
				soldMarks[3].SetActive(true);
			}
		}
		if (ProgressManager.instance.data.bulletBeltsUnlocked) {
			if (itemObjs[2].sharedMaterial != soldMat) {
				itemObjs[2].sharedMaterial = soldMat;
			}
			if (soldMarks[4].activeSelf == false) {
				soldMarks[4].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Maps slots 0 to 4 to their unlock flags in the same order as soldMarks. SoldCheck picks up
	/// the change on the next frame.
	/// </summary>
	void ReceiveItem() {
		if (selectionPos == 0) {
			ProgressManager.instance.data.blackNurseUnlocked = true;
		} else if (selectionPos == 1) {
			ProgressManager.instance.data.dualPistolsSold = true;
		} else if (selectionPos == 2) {
			ProgressManager.instance.data.demonDressUnlocked = true;
		} else if (selectionPos == 3) {
			ProgressManager.instance.data.trapSold = true;
		} else if (selectionPos == 4) {
			ProgressManager.instance.data.bulletBeltsUnlocked = true;
		}
		puppetAnim.SetBool("GetPresent", false);
		present.SetActive(false);
		ActivateText();
		audioSource.PlayOneShot(receivePresentSound, 1.6f);
	}

	/// <summary>
	/// After the item text, the shop either closes because everything is sold or returns focus to
	/// the spin button for another go.
	/// </summary>
	void StopCheck() {
			if (allSoldOut) {
				StartCoroutine(ClosingTheShop());
			} else {
				EventSystem.current.SetSelectedGameObject(spinButton);
			}
	}

	/// <summary>
	/// Hides the puppet, then closes the menu through ExitMenu.
	/// </summary>
	IEnumerator ClosingTheShop() {
		yield return new WaitForSeconds(0.5f);
		puppetAnim.SetBool("Hide", true);
		yield return new WaitForSeconds(0.3f);
		ExitMenu();
		if (AchievementManager.instance != null) {
			AchievementManager.instance.ExpertCheck();
		}
	}

	/// <summary>
	/// Each slot shows a single text line, so startLine and endLine are the same. readyToCheck lets
	/// Update notice when that line is done.
	/// </summary>
	void ActivateText() {
		if (selectionPos == 0) {
			activateText.startLine = 56;
			activateText.endLine = 56;
		} else if (selectionPos == 1) {
			activateText.startLine = 58;
			activateText.endLine = 58;
		} else if (selectionPos == 2) {
			activateText.startLine = 60;
			activateText.endLine = 60;
		} else if (selectionPos == 3) {
			activateText.startLine = 62;
			activateText.endLine = 62;
		} else if (selectionPos == 4) {
			activateText.startLine = 64;
			activateText.endLine = 64;
		}
		activateText.ActivateText();
		readyToCheck = true;
	}

	public void LookForPresent() {
		audioSource.PlayOneShot(getPresentSound, 1.6f);
	}

}
