/*
 * After animation each frame, pins the player's two whip transforms to their hands and hides this
 * whip mesh once slot01Weapon is not -1. HitGround emits 5 to 10 dust particles and plays a hit
 * sound unless one is already playing.
 */
using UnityEngine;

public class WhipAnimEffect : MonoBehaviour {
	public ParticleSystem whipDust;
	private SkinnedMeshRenderer whips;
	private StraightJacketWeapons weapon;
	private AudioSource audioSource;
	public AudioClip whipHitSound;
	
	private void Start () {
		whips = GetComponentInChildren<SkinnedMeshRenderer>();
		weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>().whipsScript;
		audioSource = GetComponent<AudioSource>();
	}
	
	private void Update () {
		if (ProgressManager.instance.data.slot01Weapon != -1 && whips.enabled) {
			whips.enabled = false;
		}
	}
	
	private void LateUpdate () {
		weapon.whip01.position = weapon.rightHand.position;
		weapon.whip02.position = weapon.leftHand.position;
	}
	
	public void HitGround () {
		whipDust.Emit(Random.Range(5, 11));
		if (!audioSource.isPlaying) {
			audioSource.PlayOneShot(whipHitSound);
		}
	}
}
