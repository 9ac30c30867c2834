/*
 * Controls a pendulum animator: the first frame its Swing state is active, Swing restarts at a
 * phase chosen by whichPendulum, 0, 0.65 or 0.5 of the clip, so pendulums swing out of step. The
 * animation freezes while the equipment menu's pause or the PauzeGame pause is on, except while
 * the player's animator is in a state tagged Ladder.
 */
using UnityEngine;

public class Pendulum : MonoBehaviour
{
	public int whichPendulum;
	Animator anim;
	bool animStarted;
	EquipmentMenu menu;
	PauzeGame pauze;
	AudioSource audioSource;
	public AudioClip swingSound;
	public AudioClip hit;
	Animator playerAnim;

    // Start is called before the first frame update
    void Start()
    {
		anim = GetComponent<Animator>();
		menu = GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
		audioSource = GetComponent<AudioSource>();
		pauze = ProgressManager.instance.GetComponent<PauzeGame>();
		playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

		if(!animStarted)
        {
			// Other whichPendulum values set animStarted without changing the phase.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("Swing"))
			{
				if (whichPendulum == 0)
				{
					anim.Play("Swing", 0, 0);
				}

				if (whichPendulum == 1)
				{
					anim.Play("Swing", 0, 0.65f);
				}

				if (whichPendulum == 2)
				{
					anim.Play("Swing", 0, 0.5f);
				}
				animStarted = true;
			}
		}

		if ((menu.pauseMenuIsActive || pauze.pauzed) && !playerAnim.GetCurrentAnimatorStateInfo(0).IsTag("Ladder"))
		{
			anim.speed = 0;
		}
		else anim.speed = 1;

	}

	public void SwingSound()
    {
		

		audioSource.PlayOneShot(swingSound, .8f);
    }

	/// <summary>
	/// Called by PendulumHitBox when the player is struck.
	/// </summary>
	public void HitSound()
	{
		audioSource.PlayOneShot(hit);
	}
}
