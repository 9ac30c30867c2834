/*
 * Damages the player when this planet object touches them, or breaks when it meets a Block-tagged
 * collider. Each frame it records whether the planet lies in front of the player, under 90 degrees
 * from their facing, so the reaction is GetHitFront or GetHitBehind. Breaking stops its audio,
 * plays hitSound, hides it, turns off its sphere collider, emits ten particles and stops the
 * parent's RotateObject.
 */
using UnityEngine;

public class PlanetHitBox : MonoBehaviour
{
	Transform player;
	AlisaAnimationEvents animEvents;
	AlisaAttributes attributes;
	float playerAngle;
	public float damageAmount;
	AudioSource audioSource;
	public AudioClip hitSound;

    // Start is called before the first frame update
    void Start()
    {
		player = GameObject.FindWithTag("Player").transform;
		animEvents = player.GetComponentInChildren<AlisaAnimationEvents>();
		attributes = player.GetComponent<AlisaAttributes>();
		audioSource = GetComponent<AudioSource>();

		audioSource.pitch = Random.Range(0.9f, 1.1f);

		// With damageAmount 20 and newGamePlus 1, ceil(2.5) = 3 is added, giving 23.
		damageAmount += Mathf.Ceil(damageAmount * ProgressManager.instance.data.newGamePlus / 8);
	}

    // Update is called once per frame
    void Update()
    {
        // At exactly 90 degrees neither branch runs and the last value stays; it starts at 0,
        // meaning behind.
        if(Vector3.Angle(player.transform.forward, transform.position - player.transform.position) < 90)
        {
			playerAngle = 1;
        }

		if (Vector3.Angle(player.transform.forward, transform.position - player.transform.position) > 90)
		{
			playerAngle = 0;
		}
	}

	private void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "Block")
		{
			collision.gameObject.GetComponentInParent<SaberWeaponBehaviour>().PlayBlockSound();
			print("Block Contact");
			PlanetBreaks();
			// A block deactivates the whole object, while a player hit only breaks it.
			gameObject.SetActive(false);
		}

		if (collision.gameObject.tag == "Player" && !attributes.invulnerable)
		{
			if (playerAngle == 1)
            {
				// With damageAmount 23 and Defence 10, defence is 2.3 and health drops by 20.7.
				float defence = (damageAmount / 100f) * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
				ProgressManager.instance.data.PlayerHealth -= damageAmount - defence;
				attributes.GetHitFront();
				PlanetBreaks();
			}
			else
			{
				float defence = (damageAmount / 100f) * collision.gameObject.GetComponent<AlisaAttributes>().Defence;
				ProgressManager.instance.data.PlayerHealth -= damageAmount - defence;
				attributes.GetHitBehind();
				PlanetBreaks();
			}
		}
	}

	private void PlanetBreaks()
    {
		audioSource.Stop();
		audioSource.PlayOneShot(hitSound);
		GetComponent<SphereCollider>().enabled = false;
		GetComponent<Renderer>().enabled = false;
		GetComponentInChildren<ParticleSystem>().Emit(10);
		GetComponentInParent<RotateObject>().enabled = false;
	}
}
