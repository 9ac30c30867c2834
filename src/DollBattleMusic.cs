/*
 * Each frame, once this enemy is dead while the music player's source holds the battle song, it
 * calls BattleEnd and then disables itself so the call happens once.
 */
using UnityEngine;

public class DollBattleMusic : MonoBehaviour {

	MusicPlayer musicPlayer;
	EnemyController enemy;

	AudioSource audioSource;


	void Awake () {
		musicPlayer = GameObject.FindWithTag ("MusicPlayer").GetComponent<MusicPlayer> ();
		enemy = gameObject.GetComponent<EnemyController> ();

		audioSource = GameObject.FindWithTag ("MusicPlayer").GetComponent<AudioSource> ();
	}


	// Update is called once per frame
	void Update () {

		if (audioSource.clip == musicPlayer.battleSong && enemy.enemyIsDead) {
			musicPlayer.BattleEnd ();
			this.enabled = false;
		}
	}
}
