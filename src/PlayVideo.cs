/*
 * Plays one video in a mode set by inspector flags: the story intro, the main-menu opening video,
 * an ending video, or otherwise an in-game cutscene that pauses the game. Awake hooks EndReached
 * to the VideoPlayer's end-of-clip event and starts any delayed playback. Update runs the
 * post-video fade and the skip key. EndReached saves, grants achievements and moves to the next
 * scene. The startFade, skipped and didIt flags shared between these paths decide which step runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;


public class PlayVideo : MonoBehaviour {

	private VideoPlayer vPlayer;
	public Image background;
	private bool startFade = false;
	private float alpha = 0.0f;
	private bool skipped = false;
	public bool gameIntro = false;
	public IntroVideoSubtitles subtitles;
	public EndingVideoSubs endSubs;
	private Animator fadeEffect;
	public bool isGameOpeningVideo = false;
	public bool isEndingVideo = false;
	Settings settings;
	public GameObject myCanvas;
	public GameObject mainMenuCanvas;

	public VideoClip[] endings;

	AudioSource audioSource;

	private bool results = false;
	private bool didIt = false;




	// Use this for initialization
	void Awake () {
		vPlayer = GetComponent<VideoPlayer> ();
		vPlayer.loopPointReached += EndReached;
		settings = ProgressManager.instance.GetComponent<Settings>();
		audioSource = GetComponent<AudioSource> ();

		if (!gameIntro) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
			
		if (gameIntro) {
			StartCoroutine (StartStoryVideo ()); 
			// Setting skipped here makes Update ignore the skip key during the two-second delay;
			// StartStoryVideo clears it once playback begins.
			skipped = true;
		}

		if (!isGameOpeningVideo && !isEndingVideo) {
			ProgressManager.instance.GetComponent<PauzeGame> ().pauzeOn ();
			fadeEffect = GameObject.FindWithTag ("FadeEffect").GetComponent<Animator> ();
		}

		if (isEndingVideo) {
			StartCoroutine (StartEndingVideo ());

			if (ProgressManager.instance.data.canShowResults) {
				// EndingEnd reads results to load EndResults instead of InfoSplashScreen.
				results = true; //show end result screen
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (startFade) {

			if (isGameOpeningVideo) {
				background.color = new Color (1.0f, 1.0f, 1.0f, alpha);
				alpha += Time.deltaTime;

				// Alpha grows by frame time, so the background is fully opaque about one second
				// after the fade starts; disabling this component then stops Update.
				if (alpha >= 0.9999f) {
					myCanvas.SetActive (false);
					mainMenuCanvas.SetActive (true);
					GameObject.Find ("MainMenuController").GetComponent<MainMenu> ().StartTheMenu ();
					this.enabled = false;
				}

			} else {
				StartCoroutine (FadeInWhite ());
			}


		}

		// Ending videos cannot be skipped, and setting skipped limits each video to one skip.
		if (!skipped && !isEndingVideo) {
			if (Input.GetKeyDown (settings.keys ["Select"])) {
				skipped = true;
				if (gameIntro) {
					// Skipping seeks to a frame instead of stopping, so EndReached still runs its
					// transition when playback reaches the end.
					vPlayer.frame = 1700;
				} else {
					vPlayer.frame = 520;
				}
			}
		}
	}

	void EndReached(VideoPlayer vp){
		if (!isGameOpeningVideo && !isEndingVideo) {
			ProgressManager.instance.SaveGame ();
		}
		print ("Video has ended.");

		//Transition to main menu
		if (!startFade && !gameIntro && !isEndingVideo) {
			startFade = true;
		}

		if (gameIntro) {
			subtitles.StopSubtitles ();
			SceneManager.LoadScene ("CountrySide01");
		}

		if (isEndingVideo) {
			if (ProgressManager.instance.data.endingType == 1) {
				endSubs.StopSubtitles ();
				if(AchievementManager.instance != null){
					AchievementManager.instance.Ending_A();
				}
			} else if (ProgressManager.instance.data.endingType == 2) {
				if(AchievementManager.instance != null){
					AchievementManager.instance.Ending_B();
				}
			} else if (ProgressManager.instance.data.endingType >= 3) {
				if(AchievementManager.instance != null){
					AchievementManager.instance.Ending_C();
				}
			}

			if(AchievementManager.instance != null){
				AchievementManager.instance.NewGamePlusFinish();
			}

			ProgressManager.instance.SetNewGamePlus ();

			// didIt keeps EndingEnd from being started a second time if the end event fires again.
			if (!didIt) {
				didIt = true;
				StartCoroutine(EndingEnd ());
			}
		}
	}

	IEnumerator StartStoryVideo(){
		yield return new WaitForSeconds (2.0f);
		vPlayer.Play ();
		skipped = false;
		subtitles.StartSubtitles ();
	}

	/// <summary>
	/// Clears the fade image's sprite, runs the Fade animation at half speed, and loads MainMenu
	/// after 1.3 seconds.
	/// </summary>
	IEnumerator FadeInWhite(){
		fadeEffect.speed = 0.5f;
		fadeEffect.GetComponent<Image> ().sprite = null;
		fadeEffect.SetBool ("Fade", true);
		yield return new WaitForSeconds (1.3f);
		SceneManager.LoadScene ("MainMenu");
		print ("Scene Loaded");
	}

	IEnumerator StartEndingVideo(){
		// endingType counts from 1, so endingType 2 plays endings[1].
		vPlayer.clip = endings [ProgressManager.instance.data.endingType - 1];
		if (ProgressManager.instance.data.endingType == 1) {
			audioSource.volume = 0.3f;
		} else if (ProgressManager.instance.data.endingType == 2) {
			audioSource.volume = 0.5f;
		} else if (ProgressManager.instance.data.endingType == 3) {
			audioSource.volume = 0.9f;
		} else if (ProgressManager.instance.data.endingType == 4) {
			audioSource.volume = 0.9f;
		}
		yield return new WaitForSeconds (1.3f);
		vPlayer.Play ();

		if (ProgressManager.instance.data.endingType == 1) {
			endSubs.StartSubtitles ();
		}
	}

	IEnumerator EndingEnd() {
		yield return new WaitForSeconds (2.0f);
		// Removes the persistent music player and progress object before the next scene loads.
		Destroy (GameObject.FindWithTag ("MusicPlayer"));
		Destroy (ProgressManager.instance.gameObject);
		yield return new WaitForSeconds (0.2f);
		if (results) {
			SceneManager.LoadScene ("EndResults");
		} else {
			SceneManager.LoadScene ("InfoSplashScreen");
		}
	}
}
