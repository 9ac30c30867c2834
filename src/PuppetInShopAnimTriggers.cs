/*
 * Plays the linked PuppetShopMenu's come-up clip through the AudioSource on the PlayerUI-tagged
 * object, found in Awake.
 */
using UnityEngine;

public class PuppetInShopAnimTriggers : MonoBehaviour {
	AudioSource audioSource;
	public PuppetShopMenu shop;

	void Awake() {
		audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
	}

	public void ComeUpSound() {
		audioSource.PlayOneShot(shop.comeUpSound, 1f);
	}

}
