/*
 * Each frame copies the player's health from ProgressManager's data into the Animator's Health
 * float for the Animator to act on.
 */
using UnityEngine;

public class LifeBarPulse : MonoBehaviour {

    public AlisaAttributes alisaAttributes;
    float health;
    Animator anim;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        alisaAttributes = GameObject.FindWithTag("Player").GetComponent<AlisaAttributes>();

	}

    void Update()
    {
        health = ProgressManager.instance.data.PlayerHealth;
        anim.SetFloat("Health", health);
    }
}
