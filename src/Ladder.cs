/*
 * Scripts the player's climb along this ladder, started by a call to Activate. With upDown 1 the
 * player is put at the top and the descent clip plays; Update waits for "Start Climb Down" to
 * nearly finish, then snaps the player to endHeight and sets moveDown. With upDown 0, moveUp is
 * set at once. FixedUpdate moves the player each physics step until a height limit is crossed.
 * During the climb the collider is a trigger, weapons are holstered and the shadow is hidden, and
 * each is restored at the end.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {

	private GameObject player;
	private bool moveUp;
	private bool moveDown;
	/// <summary>
	/// 1 starts a descent and 0 an ascent; with any other value Activate only holsters the weapon.
	/// </summary>
	public int upDown;
	/// <summary>
	/// Y at which an ascent stops; a descent starts 0.2 above it.
	/// </summary>
	public float endHeight;
	public float upperFloorHeight;
	public float bottomEnd;
	private PauzeGame pauze;
	private Animator playerAnim;
	private CapsuleCollider col;
	public GameObject extraCam;
	public float bottomEndPosZ;


	/// <summary>
	/// Climb rate in units per second; with a 0.02 s physics step, each step moves 0.0077.
	/// </summary>
	private float speed = 0.385f;
	// Use this for initialization
	void Start () {

		player = GameObject.FindWithTag ("Player");
		pauze = GameObject.FindWithTag ("PersistenceManager").GetComponent<PauzeGame> ();
		playerAnim = player.GetComponentInChildren<Animator> ();
		col = player.GetComponent<CapsuleCollider>();

	}

	// Update is called once per frame
	void Update () {

		if (playerAnim.GetCurrentAnimatorStateInfo (0).IsName ("End Climb")) {
			// normalizedTime above 0.9 means the end-of-climb clip is past 90 percent, which is
			// when the collider, controls and weapon come back.
			if(playerAnim.GetCurrentAnimatorStateInfo (0).normalizedTime > .9){
				col.isTrigger = false;
				pauze.SoftPauzeOff ();
				WeaponUnholster ();
			}
		}

		if (playerAnim.GetCurrentAnimatorStateInfo (0).IsName ("Start Climb Down")) {
			// The moveDown and transition checks keep the snap from repeating on later frames
			// while this state is still current.
			if(playerAnim.GetCurrentAnimatorStateInfo (0).normalizedTime > .95f && moveDown == false && playerAnim.IsInTransition(0) == false){
				moveDown = true;
				// A ladder yaw of 180 offsets z by +0.29, and any other yaw offsets it by -0.29.
				player.transform.position = new Vector3 (transform.position.x, endHeight + 0.2f, transform.position.z + (transform.eulerAngles.y == 180f ? 0.29f : -0.29f));
				playerAnim.SetTrigger ("CutsceneNext");
			}
		}
	}

	void FixedUpdate(){


		if (moveDown) {
			
			player.transform.Translate(Vector3.up * -speed * Time.deltaTime);
			// Zeroing velocity keeps any accumulated rigidbody motion, such as from gravity, from
			// adding to the scripted climb.
			player.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);

			if(player.transform.position.y < bottomEnd){

				moveDown = false;
				col.isTrigger = false;
				WeaponUnholster ();
				player.transform.position = new Vector3(player.transform.position.x, bottomEnd, bottomEndPosZ);
				playerAnim.SetBool("LadderDown", false);
				pauze.SoftPauzeOff ();
				player.GetComponentInChildren<AlisaAnimationEvents>().ShowShadow();

			}

		}

		if(moveUp){
			player.transform.Translate(Vector3.up * speed * Time.deltaTime);
			player.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);


			if (player.transform.position.y > endHeight) {
				player.transform.Translate(Vector3.up * 0 * Time.deltaTime);
				player.GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
				moveUp = false;
				playerAnim.SetBool ("LadderUp", false);
				// Only a yaw of exactly 0 or 180 moves the player onto the upper floor; any other
				// yaw leaves the position as it is.
				if(transform.eulerAngles.y == 0f){
					player.transform.position = new Vector3(transform.position.x, upperFloorHeight, transform.position.z + 0.043f);
				}else if(transform.eulerAngles.y == 180f){
					player.transform.position = new Vector3(transform.position.x, upperFloorHeight, transform.position.z - 0.043f);
				}
				player.GetComponentInChildren<AlisaAnimationEvents>().ShowShadow();
			}

		}



	}

	public void Activate(){

		WeaponHolster ();

		if (upDown == 1) {
			player.transform.eulerAngles = transform.eulerAngles;
			if(transform.eulerAngles.y == 0f){
				player.transform.position = new Vector3(transform.position.x, upperFloorHeight, transform.position.z + 0.377f);
			}else if(transform.eulerAngles.y == 180f){
				player.transform.position = new Vector3(transform.position.x, upperFloorHeight, transform.position.z - 0.377f);
			}
			col.isTrigger = true;
			playerAnim.SetBool("LadderDown", true);
			playerAnim.SetTrigger ("Ladder");
			player.GetComponentInChildren<AlisaAnimationEvents> ().HideShadow ();
			
		} if (upDown == 0) {
			player.transform.eulerAngles = transform.eulerAngles;
			moveUp = true;
			if(transform.eulerAngles.y == 0f){
				player.transform.position = new Vector3(transform.position.x, player.transform.position.y+0.17f, transform.position.z - 0.3f);
			}else if(transform.eulerAngles.y == 180f){
				player.transform.position = new Vector3(transform.position.x, player.transform.position.y+0.17f, transform.position.z + 0.3f);
			}
			playerAnim.SetBool("LadderUp", true);
			playerAnim.SetTrigger ("Ladder");
			col.isTrigger = true;
			player.GetComponentInChildren<AlisaAnimationEvents> ().HideShadow ();
		}
	
	}

	private void WeaponHolster(){
		player.GetComponent<WeaponControl> ().HideWeaponSlots ();
	}

	private void WeaponUnholster(){
		player.GetComponent<WeaponControl> ().ShowWeaponSlots ();
	}

}
