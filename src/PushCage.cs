/*
 * Lets the player take hold of one of four sides of a cage and slide it along a single axis.
 * PushCageTrigger children write currentPos, which is 1 to 4 for the side the player stands at and
 * 0 once they leave. The public StartPushing then snaps the player to that side, parents them to
 * the cage and sets clamp. While clamp is set, FixedUpdate turns input into a signed inputV, feeds
 * the animator and translates the cage. Update casts a short ray from the player to set nope,
 * which mutes the audio and makes StartPushing do nothing; the Action or Cancel key calls
 * EndPushing, which undoes the setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PushCage : MonoBehaviour
{
	private GameObject player;
	private Rigidbody rb;
	private Animator anim;
	private AlisaMovement movement;
	/// <summary>
	/// Reference points for sides 1 to 4; StartPushing copies one's rotation and a single
	/// coordinate, offset by 0.22, to the player.
	/// </summary>
	public Transform pos01;
	public Transform pos02;
	public Transform pos03;
	public Transform pos04;

	/// <summary>
	/// 0 means no side; written by PushCageTrigger on enter and reset to 0 on any exit.
	/// </summary>
	public int currentPos;

	private Settings settings;
	/// <summary>
	/// Position applied in Start when the progress data says the boxes room is finished.
	/// </summary>
	public Vector3 finishedPos;

	/// <summary>
	/// True between StartPushing and EndPushing; gates input reading, movement and the end-key
	/// check.
	/// </summary>
	public bool clamp;
	/// <summary>
	/// Set from GetKeyDown on each clamped Update, so it is true only on the frame after a press.
	/// </summary>
	private bool buttonPressed;

	/// <summary>
	/// Signed input along the pushing axis; it keeps its last value between fixed steps unless a
	/// source writes it or the reset rules zero it.
	/// </summary>
	public float inputV;
	/// <summary>
	/// Units per second at full input, before the per-side sign.
	/// </summary>
	private float moveSpeed = 0.55f;
	private RaycastHit hit;
	/// <summary>
	/// True while the current side's ray hits any collider; cleared when currentPos returns to 0.
	/// </summary>
	public bool nope;

	/// <summary>
	/// Moved onto the player when pushing starts and back to the cage's position when it ends.
	/// </summary>
	public GameObject thinColliderBox;
    private AudioSource audioSource;

    void Start()
    {
		// FindWithTag returns null when no object has the tag, so the chained GetComponent calls
		// throw without both tagged objects in the scene.
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings> ();
		player = GameObject.FindWithTag ("Player");
		anim = player.GetComponentInChildren<Animator> ();
		movement = player.GetComponent<AlisaMovement> ();
		rb = GetComponent<Rigidbody> ();
        audioSource = GetComponent<AudioSource>();

        // Only the position is changed here; clamp and the other state stay at their defaults.
        if (ProgressManager.instance.data.boxesRoomFinished == true)
        {
            gameObject.transform.position = finishedPos;
        }
    }

    // Update is called once per frame
    void Update()
    {
		if (clamp == true) {
			//break
			if (Input.GetKeyDown (settings.keys["Action"]) || Input.GetKeyDown (settings.keys["Cancel"])) {
				if (buttonPressed == false) {
					EndPushing ();
				}
			}
			// This still runs on the frame EndPushing cleared clamp, so buttonPressed is left
			// true; if the next push sees a press on its first clamped frame, that press does not
			// end it.
			if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"])) {
				buttonPressed = true;
			} else
				buttonPressed = false;
		}

		// The ray checks below run only for sides 1 to 4, so this is the only place nope is
		// cleared when no side is occupied.
		if (currentPos == 0 && nope == true) {
			nope = false;
		}

		if (currentPos == 1) {
			// The ray starts 0.5 up and 0.2 behind the player, opposite its direction, so with
			// length 0.6 it reaches about 0.4 past the player's position.
			Debug.DrawRay (new Vector3 (player.transform.position.x, player.transform.position.y + 0.5f, player.transform.position.z - 0.2f), Vector3.forward, Color.yellow, 0.3f);

			if (Physics.Raycast (new Vector3(player.transform.position.x, player.transform.position.y + 0.5f, player.transform.position.z - 0.2f), Vector3.forward, out hit, 0.6f)) {
				// The null check below cannot change the result, since a true Raycast always fills
				// hit.collider.
				print (hit.collider.name);
				if (hit.collider != null) {
					nope = true;
				}
			} else {
				nope = false;
			}
		}
			
		// Mirror of side 1: the ray starts 0.2 in front of the player on +z and is cast back
		// toward -z.
		if (currentPos == 2) {
			Debug.DrawRay (new Vector3 (player.transform.position.x, player.transform.position.y + 0.5f, player.transform.position.z + 0.2f), Vector3.back, Color.yellow, 0.3f);

			if (Physics.Raycast (new Vector3(player.transform.position.x, player.transform.position.y + 0.5f, player.transform.position.z + 0.2f), Vector3.back, out hit, 0.6f)) {
				print (hit.collider.name);
				if (hit.collider != null) {
					nope = true;
				}
			} else {
				nope = false;
			}
		}

		// Side 3 starts 0.2 toward +x and casts left; side 4 below is its mirror, starting 0.2
		// toward -x and casting right.
		if (currentPos == 3) {
			Debug.DrawRay (new Vector3 (player.transform.position.x + 0.2f, player.transform.position.y + 0.5f, player.transform.position.z), Vector3.left, Color.yellow, 0.3f);

			if (Physics.Raycast (new Vector3(player.transform.position.x + 0.2f, player.transform.position.y + 0.5f, player.transform.position.z), Vector3.left, out hit, 0.6f)) {
				print (hit.collider.name);
				if (hit.collider != null) {
					nope = true;
				}
			} else {
				nope = false;
			}
		}

		if (currentPos == 4) {
			Debug.DrawRay (new Vector3 (player.transform.position.x - 0.2f, player.transform.position.y + 0.5f, player.transform.position.z), Vector3.right, Color.yellow, 0.3f);

			if (Physics.Raycast (new Vector3(player.transform.position.x - 0.2f, player.transform.position.y + 0.5f, player.transform.position.z), Vector3.right, out hit, 0.6f)) {
				print (hit.collider.name);
				if (hit.collider != null) {
					nope = true;
				}
			} else {
				nope = false;
			}
		}

		// The movement sound keeps playing while blocked; only its volume drops to 0.
		if (nope == true) {
			audioSource.volume = 0;
		} else {
			audioSource.volume = 1;
		}
    }

	/// <summary>
	/// Each input source below overwrites inputV only while it is active, so the last active source
	/// in the order wins. For example, with keyboardAlt &gt; 0, Vertical at 0.5 and Vertical_WASD
	/// at -1 give -1.
	/// </summary>
	void FixedUpdate()
	{
		if (clamp == true) {
			//while clamp is used
			if (settings.controlType == false) {
				if (Input.GetAxis ("Vertical") > 0.1f) {
					inputV = Input.GetAxis ("Vertical");
				}
				if (Input.GetAxis ("Vertical") < -0.1f) {
					inputV = Input.GetAxis ("Vertical");
				}

				// The sign of verticalAxis picks the custom axis direction; at 0 the custom axis
				// is never read here.
				if (settings.verticalAxis > 0) {
					if (Input.GetAxis (settings.customVerticalAxis) > 0.1f) {
						inputV = Input.GetAxis (settings.customVerticalAxis);
					}
					if (Input.GetAxis (settings.customVerticalAxis) < -0.1f) {
						inputV = Input.GetAxis (settings.customVerticalAxis);
					}
				} else if (settings.verticalAxis < 0) {
					if (Input.GetAxis (settings.customVerticalAxis) > 0.1f) {
						inputV = -Input.GetAxis (settings.customVerticalAxis);
					}
					if (Input.GetAxis (settings.customVerticalAxis) < -0.1f) {
						inputV = -Input.GetAxis (settings.customVerticalAxis);
					}
				}

				if (settings.keyboardAlt > 0) { //WASD
					if (Input.GetAxis ("Vertical_WASD") > 0.1f) {
						inputV = Input.GetAxis ("Vertical_WASD");
					}
					if (Input.GetAxis ("Vertical_WASD") < -0.1f) {
						inputV = Input.GetAxis ("Vertical_WASD");
					}
				} else if (settings.keyboardAlt < 0) { //ZQSD
					if (Input.GetAxis ("Vertical_ZQSD") > 0.1f) {
						inputV = Input.GetAxis ("Vertical_ZQSD");
					}
					if (Input.GetAxis ("Vertical_ZQSD") < -0.1f) {
						inputV = Input.GetAxis ("Vertical_ZQSD");
					}
				}

				// inputV is zeroed only when the layout's axes read exactly 0. With keyboardAlt 0
				// these are Vertical and the custom axis; otherwise they are the alternate
				// layout's axis and Vertical.
				if (settings.keyboardAlt == 0 && Input.GetAxis ("Vertical") == 0f && Input.GetAxis (settings.customVerticalAxis) == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt > 0 && Input.GetAxis ("Vertical_WASD") == 0f && Input.GetAxis ("Vertical") == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt < 0 && Input.GetAxis ("Vertical_ZQSD") == 0f && Input.GetAxis ("Vertical") == 0f) {
					inputV = 0f;
				}
			} else if (currentPos == 1 || currentPos == 2) {
				if (Input.GetAxis ("Horizontal") != 0f) {
					inputV = Input.GetAxis ("Horizontal");
				}

				// Side 2 faces the opposite way from side 1, so the sign is flipped to keep the
				// same screen direction moving the cage the same way. Each later source that
				// writes inputV is flipped again for the same reason, and only when it writes.
				if (currentPos == 2) {
					inputV = inputV * -1;
				}

				if (settings.horizontalAxis > 0) {
					if (Input.GetAxis (settings.customHorizontalAxis) != 0f) {
						inputV = Input.GetAxis (settings.customHorizontalAxis);
					}
					if (currentPos == 2 && Input.GetAxis (settings.customHorizontalAxis) != 0f) {
						inputV = inputV * -1;
					}
				} else if (settings.horizontalAxis < 0) {
					if (Input.GetAxis (settings.customHorizontalAxis) != 0f) {
						inputV = -Input.GetAxis (settings.customHorizontalAxis);
					}
					if (currentPos == 2 && Input.GetAxis (settings.customHorizontalAxis) != 0f) {
						inputV = inputV * -1;
					}
				}
					
				if (settings.keyboardAlt > 0) { //WASD
					if (Input.GetAxis ("Horizontal_WASD") != 0f) {
						inputV = Input.GetAxis ("Horizontal_WASD");
					}
					if (currentPos == 2 && Input.GetAxis ("Horizontal_WASD") != 0f) {
						inputV = inputV * -1;
					}
				} else if (settings.keyboardAlt < 0) { //ZQSD
					if (Input.GetAxis ("Horizontal_ZQSD") != 0f) {
						inputV = Input.GetAxis ("Horizontal_ZQSD");
					}
					if (currentPos == 2 && Input.GetAxis ("Horizontal_ZQSD") != 0f) {
						inputV = inputV * -1;
					}
				}

				if (settings.keyboardAlt == 0 && Input.GetAxis ("Horizontal") == 0f && Input.GetAxis (settings.customHorizontalAxis) == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt > 0 && Input.GetAxis ("Horizontal_WASD") == 0f && Input.GetAxis ("Horizontal") == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt < 0 && Input.GetAxis ("Horizontal_ZQSD") == 0f && Input.GetAxis ("Horizontal") == 0f) {
					inputV = 0f;
				}
			} else if (currentPos == 3 || currentPos == 4) {
				if (Input.GetAxis ("Vertical") != 0f) {
					inputV = Input.GetAxis ("Vertical");
				}

				// Side 4 faces opposite side 3, so it gets the same per-source sign flip as side
				// 2.
				if (currentPos == 4) {
					inputV = inputV * -1;
				}

				if (settings.verticalAxis > 0) {
					if (Input.GetAxis (settings.customVerticalAxis) != 0f) {
						inputV = Input.GetAxis (settings.customVerticalAxis);
					}
					if (currentPos == 4 && Input.GetAxis (settings.customVerticalAxis) != 0f) {
						inputV = inputV * -1;
					}
				} else if (settings.verticalAxis < 0) {
					if (Input.GetAxis (settings.customVerticalAxis) != 0f) {
						inputV = -Input.GetAxis (settings.customVerticalAxis);
					}
					if (currentPos == 4 && Input.GetAxis (settings.customVerticalAxis) != 0f) {
						inputV = inputV * -1;
					}
				}

				if (settings.keyboardAlt > 0) { //WASD
					if (Input.GetAxis ("Vertical_WASD") != 0f) {
						inputV = Input.GetAxis ("Vertical_WASD");
					}
					if (currentPos == 4 && Input.GetAxis ("Vertical_WASD") != 0f) {
						inputV = inputV * -1;
					}
				} else if (settings.keyboardAlt < 0) { //ZQSD
					if (Input.GetAxis ("Vertical_ZQSD") != 0f) {
						inputV = Input.GetAxis ("Vertical_ZQSD");
					}
					if (currentPos == 4 && Input.GetAxis ("Vertical_ZQSD") != 0f) {
						inputV = inputV * -1;
					}
				}

				if (settings.keyboardAlt == 0 && Input.GetAxis ("Vertical") == 0f && Input.GetAxis (settings.customVerticalAxis) == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt > 0 && Input.GetAxis ("Vertical_WASD") == 0f && Input.GetAxis ("Vertical") == 0f) {
					inputV = 0f;
				} else if (settings.keyboardAlt < 0 && Input.GetAxis ("Vertical_ZQSD") == 0f && Input.GetAxis ("Vertical") == 0f) {
					inputV = 0f;
				}
			}

			// Sent every fixed step while clamped, including 0, so the animation can settle when
			// input stops.
			anim.SetFloat ("inputV", inputV);

			//movement
			if (currentPos == 1) {
				if (inputV > 0) {
					this.transform.Translate (Vector3.forward * inputV * -moveSpeed * Time.fixedDeltaTime);
					// Clears any velocity the body, non-kinematic while pushing, picked up, so the
					// only motion is the Translate.
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV < 0) {
					this.transform.Translate (Vector3.forward * inputV * -moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				// Only an exact 0 pauses the sound; the reset rules above are what produce it.
				if (inputV == 0 && audioSource.isPlaying) {
					audioSource.Pause ();
				}
			}
			if (currentPos == 2) {
				if (inputV > 0) {
					this.transform.Translate (Vector3.forward * inputV * moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV < 0) {
					this.transform.Translate (Vector3.forward * inputV * moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV == 0 && audioSource.isPlaying) {
					audioSource.Pause ();
				}
			}
			// Sides 3 and 4 move along local x; side 4 uses the negated speed.
			if (currentPos == 3) {
				if (inputV > 0) {
					this.transform.Translate (Vector3.right  * inputV * moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV < 0) {
					this.transform.Translate (Vector3.right * inputV * moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV == 0 && audioSource.isPlaying) {
					audioSource.Pause ();
				}
			}
			if (currentPos == 4) {
				if (inputV > 0) {
					this.transform.Translate (Vector3.right * inputV * -moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV < 0) {
					this.transform.Translate (Vector3.right * inputV * -moveSpeed * Time.fixedDeltaTime);
					rb.velocity = Vector3.zero;
					if (!audioSource.isPlaying) {
						audioSource.Play ();
					}
				}
				if (inputV == 0 && audioSource.isPlaying) {
					audioSource.Pause ();
				}
			}
		}
	}

    public void StartPushing()
    {
        // Does nothing unless the player is at a side and that side's ray is clear.
        if (currentPos != 0) {
            if (nope == false) {
                clamp = true;
                anim.SetBool("PushPull", true);
                anim.SetTrigger("StartPushPull");
                // The player's capsule becomes a trigger and the cage body turns non-kinematic for
                // the push; EndPushing reverses both.
                player.GetComponent<CapsuleCollider>().isTrigger = true;
                rb.isKinematic = false;
                movement.pushPull = true;
                player.GetComponent<WeaponControl>().disabled = true;
                player.GetComponentInChildren<Interaction>().interactionIsActive = true;
                if (currentPos == 1) {
                    // The player keeps x and y and is placed 0.22 off pos01 along z. For example,
                    // pos01 at z 5 puts the player at z 5.22; side 2 subtracts instead.
                    player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, pos01.position.z + 0.22f);
                    player.transform.rotation = pos01.rotation;
                    // Parenting makes the player follow the cage's Translate calls in FixedUpdate.
                    player.transform.parent = gameObject.transform;
                    // The box is rotated 0 degrees for the z-facing sides 1 and 2 and 90 degrees
                    // for sides 3 and 4.
                    thinColliderBox.transform.eulerAngles = new Vector3(0, 0, 0);
                    thinColliderBox.transform.position = player.transform.position;
                }
                if (currentPos == 2) {
                    player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, pos02.position.z - 0.22f);
                    player.transform.rotation = pos02.rotation;
                    player.transform.parent = gameObject.transform;
                    thinColliderBox.transform.eulerAngles = new Vector3(0, 0, 0);
                    thinColliderBox.transform.position = player.transform.position;
                }
                if (currentPos == 3) {
                    // Sides 3 and 4 offset along x instead: side 3 subtracts 0.22 from pos03.x and
                    // side 4 adds 0.22 to pos04.x.
                    player.transform.position = new Vector3(pos03.position.x - 0.22f, player.transform.position.y, player.transform.position.z);
                    player.transform.rotation = pos03.rotation;
                    player.transform.parent = gameObject.transform;
                    thinColliderBox.transform.eulerAngles = new Vector3(0, 90, 0);
                    thinColliderBox.transform.position = player.transform.position;
                }
                if (currentPos == 4) {
                    player.transform.position = new Vector3(pos04.position.x + 0.22f, player.transform.position.y, player.transform.position.z);
                    player.transform.rotation = pos04.rotation;
                    player.transform.parent = gameObject.transform;
                    thinColliderBox.transform.eulerAngles = new Vector3(0, 90, 0);
                    thinColliderBox.transform.position = player.transform.position;
                }
            }
        }
    }

    public void EndPushing()
    {
		if (audioSource.isPlaying) {
			audioSource.Pause ();
		}
        clamp = false;
		anim.SetBool("PushPull", false);
		// Kinematic again, so physics does not move the cage between pushes.
		rb.isKinematic = true;
		thinColliderBox.transform.position = gameObject.transform.position;
		movement.pushPull = false;
		player.GetComponent<WeaponControl>().disabled = false;
        player.GetComponent<CapsuleCollider>().isTrigger = false;
        // The parent has to be cleared first, because DontDestroyOnLoad only applies to root
        // objects.
        player.transform.parent = null;
        DontDestroyOnLoad(player);

        // Interaction stays flagged active until SmallEndDelay clears it.
        StartCoroutine(SmallEndDelay());
    }

    IEnumerator SmallEndDelay()
    {
        // Clears the flag 0.2 seconds later; the coroutine runs on this component.
        yield return new WaitForSeconds(0.2f);
		player.GetComponentInChildren<Interaction> ().interactionIsActive = false;
    }
}
