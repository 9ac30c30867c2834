/*
 * Drives a lever that moves one or two fences, and can also open a door, through a timed camera
 * cutscene, keeping its state in ProgressManager's saved flags. Start reads the flag chosen by
 * whatSwitch into switchOn and sets the lever and fence animators to match, so a reloaded scene
 * shows the saved state. UseSwitch places and turns the player, picks a lever animation and starts
 * CameraCutscene. CameraCutscene fades between cameras, moves the fences, writes the flag, flips
 * switchOn and finally calls CutsceneEnd to lift the pause through PauzeGame.
 */
using UnityEngine;
using System.Collections;

public class LeverHandle : MonoBehaviour {
	
	/// <summary>
	/// Each value selects one saved flag in ProgressManager data and, in UseSwitch, one fixed
	/// standing spot for the player.
	/// </summary>
	public enum switchName{lowerCorridor, GardenSpikes_A, GardenSpikes_B, GardenSpikes_C, Heaven01, Heaven02};
	public switchName whatSwitch;
	private Animator leverAnim;
	private Animator playerAnim;
	private Transform player;
	private PauzeGame pauze;

	public Animator fenceAnim;
	public Animator fenceAnim2;

	public GameObject firstCamera;
	public GameObject fenceCamera01;
	public GameObject fenceCamera02;

	private Animator fadeEffect;



	/// <summary>
	/// Current lever state, where true means on; CameraCutscene flips it after the fences move.
	/// </summary>
	public bool switchOn;
	/// <summary>
	/// Together with archiveDoor, makes CameraCutscene add a second shot through fenceCamera02.
	/// </summary>
	public bool twoFences;
	/// <summary>
	/// When set, the second fence moves in the first camera shot together with the first fence.
	/// </summary>
	public bool twoAtOnce;

	/// <summary>
	/// Inverts the fence mapping. When false the fence is down while the switch is on, and when
	/// true it is down while the switch is off.
	/// </summary>
	public bool fence01DownFromStart;
	public bool fence02DownFromStart;

	public bool archiveDoor;
	public Animator doorAnim;

	public GameObject archiveCamera;

	public AudioSource extraAudio;
	public AudioClip unlockDoor;

	// Use this for initialization
	void Start () {

		leverAnim = GetComponent<Animator> ();
		player = GameObject.FindWithTag ("Player").transform;
		playerAnim = player.GetComponentInChildren<Animator> ();
		// The fade animator is found by tag once and reused by every cutscene step.
		fadeEffect = GameObject.FindWithTag ("FadeEffect").GetComponent<Animator> ();
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();

		if (whatSwitch == switchName.lowerCorridor) {
			if (ProgressManager.instance.data.waterHolesSwitchOn == true) {
				switchOn = true;
			}else{
				switchOn = false;
			}
		}else if (whatSwitch == switchName.GardenSpikes_A) {
			if (ProgressManager.instance.data.gardenSwitch_A_On == true) {
				switchOn = true;
			}else{
				switchOn = false;
			}
		}else if (whatSwitch == switchName.GardenSpikes_B) {
			if (ProgressManager.instance.data.gardenSwitch_B_On == true) {
				switchOn = true;
			} else {
				switchOn = false;
			}
		}else if (whatSwitch == switchName.GardenSpikes_C) {
			if (ProgressManager.instance.data.gardenSwitch_C_On == true) {
				switchOn = true;
			} else {
				switchOn = false;
			}
		}

		// The Heaven switches are checked apart from the chain above. A switch that is already on
		// renames this object to "DialogueCollider", as CameraCutscene does when it turns one on.
		if (whatSwitch == switchName.Heaven01) {
			if(ProgressManager.instance.data.heavenSwitch01On == true){
				switchOn = true;
				gameObject.name = "DialogueCollider";
			}else{
				switchOn = false;
			}
		}

		if (whatSwitch == switchName.Heaven02) {
			if(ProgressManager.instance.data.heavenSwitch02On == true){
				switchOn = true;
				gameObject.name = "DialogueCollider";
			}else{
				switchOn = false;
			}
		}

		if (switchOn == true) {
			leverAnim.SetBool ("Activated", true);

			// A fence without an animator is skipped, so the lever still works with no fence.
			if(fenceAnim!=null){
				if(fence01DownFromStart == false){
					fenceAnim.SetBool ("Down", true);
				}else{
					fenceAnim.SetBool( "Down", false);
				}
			}

			if (twoFences == true && fenceAnim2 != null) {
				if (fence02DownFromStart == false) {
					fenceAnim2.SetBool ("Down", true);
				} else {
					fenceAnim2.SetBool ("Down", false);
				}
			}

		} else {
			leverAnim.SetBool ("Activated", false);

			if(fenceAnim!=null){
				if(fence01DownFromStart == false){
					fenceAnim.SetBool ("Down", false);
				}else{
					fenceAnim.SetBool( "Down", true);
				}
			}
			if (twoFences == true && fenceAnim2 != null) {
				if (fence02DownFromStart == false) {
					fenceAnim2.SetBool ("Down", false);
				} else {
					fenceAnim2.SetBool ("Down", true);
				}
			}
		}
	}

	/// <summary>
	/// Ends the cutscene by lifting the full pause through PauzeGame.pauzeOff.
	/// </summary>
	void CutsceneEnd(){

		pauze.pauzeOff ();

	}

	public void UseSwitch(){

		if (whatSwitch == switchName.lowerCorridor) {
			// Each switch puts the player at its own fixed x and z, keeping the current height.
			player.transform.position = new Vector3 (-19.663f, player.transform.position.y, -8.417f);
		}else if (whatSwitch == switchName.GardenSpikes_A) {
			player.position = new Vector3(-7.903f, player.position.y, 4.606f);
		}else if (whatSwitch == switchName.GardenSpikes_B) {
			player.position = new Vector3(-24.838f, player.position.y, -29.85f);
		}else if (whatSwitch == switchName.GardenSpikes_C) {
			player.position = new Vector3(-11.493f, player.position.y, 13.785f);
		}else if (whatSwitch == switchName.Heaven01){
			player.position = new Vector3(1.001f, player.position.y, 2.395f);
			ProgressManager.instance.data.sneakPlayState = 2;
		}else if (whatSwitch == switchName.Heaven02){
			player.position = new Vector3(1.001f, player.position.y, 3.46f);
		}

		// The player faces 90 degrees less than the lever's yaw; for example, a lever at 90 turns
		// the player to 0.
		player.eulerAngles = new Vector3 (0, transform.eulerAngles.y - 90, 0);

		if (switchOn == true) {
			// LeverHandle is 1 or 2 for lowerCorridor and the Heaven switches and 3 or 4 for the
			// garden switches, with the lower number used when the switch is off.
			if((whatSwitch == switchName.lowerCorridor) || (whatSwitch == switchName.Heaven01) || (whatSwitch == switchName.Heaven02)){
				playerAnim.SetInteger("LeverHandle", 2);
			}else{
				playerAnim.SetInteger("LeverHandle", 4);
			}
			StartCoroutine (CameraCutscene ());
		}else if(switchOn == false) {
			if((whatSwitch == switchName.lowerCorridor) || (whatSwitch == switchName.Heaven01) || (whatSwitch == switchName.Heaven02)){
				playerAnim.SetInteger ("LeverHandle", 1);
			}else{
				playerAnim.SetInteger ("LeverHandle", 3);
			}
			StartCoroutine (CameraCutscene ());
		}
	}

	/// <summary>
	/// Timeline for one fence and no door: the first fade starts at 2.5 s, fenceCamera01 shows at
	/// 3.0 s, the fence moves at 4.2 s, the fade back starts at 5.85 s and CutsceneEnd runs at 7.45
	/// s.
	/// </summary>
	IEnumerator CameraCutscene(){


		yield return new WaitForSeconds (2.5f);

		// The fade covers each camera switch: the old camera goes off 0.4 s into it and the new
		// one comes on 0.1 s later.
		fadeEffect.SetBool ("Fade", true);
		yield return new WaitForSeconds (0.4f);
		firstCamera.SetActive (false);
		// The PlayerUI canvas is pointed at fenceCamera01's camera before that camera is turned
		// on.
		GameObject.FindWithTag ("PlayerUI").GetComponent<Canvas> ().worldCamera = fenceCamera01.GetComponent<Camera> ();

		yield return new WaitForSeconds (0.1f);
		fenceCamera01.SetActive (true);
		if (extraAudio != null) {
			// UnlockSound waits 1 s, so the clip plays at about 4.0 s, just before the fence moves
			// at 4.2 s.
			StartCoroutine (UnlockSound());
		}
		yield return new WaitForSeconds (0.2f);
		fadeEffect.SetBool ("Fade", false);
		yield return new WaitForSeconds (1f);

		// switchOn still holds the old state here, so false means the lever is being turned on.
		if (switchOn == false) {
			if(fenceAnim!=null){
				if(fence01DownFromStart == false){
					fenceAnim.SetBool ("Down", true);
				}else{
					fenceAnim.SetBool ("Down", false);
				}
			}
			if((whatSwitch == switchName.lowerCorridor)||(whatSwitch == switchName.lowerCorridor)){
				ProgressManager.instance.data.waterHolesSwitchOn = true;
			}else if(whatSwitch == switchName.GardenSpikes_A){
				ProgressManager.instance.data.gardenSwitch_A_On = true;
			}else if(whatSwitch == switchName.GardenSpikes_B){
				ProgressManager.instance.data.gardenSwitch_B_On = true;
			}else if(whatSwitch == switchName.GardenSpikes_C){
				ProgressManager.instance.data.gardenSwitch_C_On = true;
			}else if(whatSwitch == switchName.Heaven01){
				ProgressManager.instance.data.heavenSwitch01On = true;
				gameObject.name = "DialogueCollider";
			}else if(whatSwitch == switchName.Heaven02){
				ProgressManager.instance.data.heavenSwitch02On = true;
				gameObject.name = "DialogueCollider";
			}
			if (twoAtOnce) {
				if (fence02DownFromStart == false) {
					fenceAnim2.SetBool ("Down", true);
				} else {
					fenceAnim2.SetBool ("Down", false);
				}
			}
			// switchOn is flipped after the flag is written, so the second shot below reads the
			// new state.
			switchOn = true;
		} else {
			if(fenceAnim!=null){
				if(fence01DownFromStart == false){
					fenceAnim.SetBool ("Down", false);
				}else{
					fenceAnim.SetBool ("Down", true);
				}
			}
			if((whatSwitch == switchName.lowerCorridor) || (whatSwitch == switchName.lowerCorridor)){
				ProgressManager.instance.data.waterHolesSwitchOn = false;
			}else if(whatSwitch == switchName.GardenSpikes_A){
				ProgressManager.instance.data.gardenSwitch_A_On = false;
			}else if(whatSwitch == switchName.GardenSpikes_B){
				ProgressManager.instance.data.gardenSwitch_B_On = false;
			}else if(whatSwitch == switchName.GardenSpikes_C){
				ProgressManager.instance.data.gardenSwitch_C_On = false;
			}
			if (twoAtOnce) {
				if (fence02DownFromStart == false) {
					fenceAnim2.SetBool ("Down", false);
				} else {
					fenceAnim2.SetBool ("Down", true);
				}
			}
			switchOn = false;
		}

		yield return new WaitForSeconds (1.65f);

		fadeEffect.SetBool ("Fade", true);
		yield return new WaitForSeconds (0.5f);

		// With no second fence and no door, the cutscene returns straight to firstCamera;
		// otherwise it goes on to fenceCamera02.
		if(twoFences == false && archiveDoor == false){
			
			fenceCamera01.SetActive(false);
			GameObject.FindWithTag ("PlayerUI").GetComponent<Canvas> ().worldCamera = firstCamera.GetComponent<Camera> ();
			yield return new WaitForSeconds (0.1f);
			firstCamera.SetActive (true);
			yield return new WaitForSeconds (0.2f);
			fadeEffect.SetBool ("Fade", false);
			yield return new WaitForSeconds (0.8f);
			CutsceneEnd ();
		}else{
			fenceCamera01.SetActive(false);
			yield return new WaitForSeconds (0.1f);
			fenceCamera02.SetActive (true);
			if (extraAudio != null) {
				StartCoroutine (UnlockSound());
			}
			yield return new WaitForSeconds (0.2f);
			fadeEffect.SetBool ("Fade", false);
			yield return new WaitForSeconds (1f);

			// switchOn now holds the new state, so the mapping matches Start: on with
			// fence02DownFromStart false puts the fence down.
			if (fenceAnim2 != null) {
				if (switchOn == false) {
					if (fence02DownFromStart == false) {
						fenceAnim2.SetBool ("Down", false);
					} else {
						fenceAnim2.SetBool ("Down", true);
					}
				} else {
					if (fence02DownFromStart == false) {
						fenceAnim2.SetBool ("Down", true);
					} else {
						fenceAnim2.SetBool ("Down", false);
					}
				}
			}

			yield return new WaitForSeconds (1.65f);

			fadeEffect.SetBool ("Fade", true);
			yield return new WaitForSeconds (0.4f);

			// With archiveDoor set, a third shot through archiveCamera opens the door before
			// returning to firstCamera.
			if(archiveDoor == false){
				fenceCamera02.SetActive(false);
				GameObject.FindWithTag ("PlayerUI").GetComponent<Canvas> ().worldCamera = firstCamera.GetComponent<Camera> ();
				yield return new WaitForSeconds (0.1f);
				firstCamera.SetActive (true);
				yield return new WaitForSeconds (0.2f);
				fadeEffect.SetBool ("Fade", false);
				yield return new WaitForSeconds (0.8f);
				CutsceneEnd ();
			}else{

				fenceCamera02.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				archiveCamera.SetActive (true);

				yield return new WaitForSeconds(0.2f);
				fadeEffect.SetBool ("Fade", false);
				yield return new WaitForSeconds (1f);

				doorAnim.SetTrigger ("Open");

				yield return new WaitForSeconds(1.65f);

				fadeEffect.SetBool ("Fade", true);
				yield return new WaitForSeconds(0.4f);
				archiveCamera.SetActive (false);
				GameObject.FindWithTag ("PlayerUI").GetComponent<Canvas> ().worldCamera = firstCamera.GetComponent<Camera> ();
				yield return new WaitForSeconds (0.1f);
				firstCamera.SetActive (true);
				yield return new WaitForSeconds(0.2f);

				fadeEffect.SetBool ("Fade", false);
				yield return new WaitForSeconds (0.8f);
				CutsceneEnd ();
			}
		}


	}

	IEnumerator UnlockSound(){

		yield return new WaitForSeconds (1f);
		extraAudio.PlayOneShot (unlockDoor);
	}
}
