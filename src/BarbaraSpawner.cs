/*
 * When babaEscaped is set and eliseQuest is below 2, spawns barbaraPrefab here with a one-in-six
 * chance. Spawning is skipped for listed scenes or player positions. On a spawn, the current music
 * fades out and the chase music starts 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class BarbaraSpawner : MonoBehaviour {

	public GameObject barbaraPrefab;
	MusicPlayer musicPlayer;
	// Use this for initialization
	void Start () {
		musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();

		if (ProgressManager.instance.data.babaEscaped && ProgressManager.instance.data.eliseQuest < 2)
		{
			if (!ProgressManager.instance.data.outOfTubeCutsceneDone || ProgressManager.instance.data.sandwichState < 2)
			{
				if (SceneManager.GetActiveScene().name == "LowerCorridor")
				{
					return;
				}
			}
			if (SceneManager.GetActiveScene().name == "DeepMaze")
			{
				if (GameObject.FindWithTag("Player").transform.position.y < -10)
				{
					return;
				}
			}
			if (SceneManager.GetActiveScene().name == "Library")
			{
				if (GameObject.FindWithTag("Player").transform.position.x < 7.5f || ProgressManager.instance.data.libraryCutsceneDone == false)
				{
					return;
				}
			}

			// The integer range 0–5 makes a spawn happen on one roll in six.
			int spawnRoll = Random.Range(0, 6);

			if(spawnRoll == 0)
			{
				Instantiate(barbaraPrefab, transform.position, transform.rotation);
				StartCoroutine(StartTheMusic());
				musicPlayer.QuickFadeOutMusic();
			}
			
		}
	}

	IEnumerator StartTheMusic()
	{
		// The scene name is captured before the wait so the music starts only if the same scene is
		// still active.
		string room = SceneManager.GetActiveScene().name;
		yield return new WaitForSeconds(1.5f);
		if (SceneManager.GetActiveScene().name == room)
		{
			musicPlayer.PlayBabaMusic();
		}
	}

}
