/*
 * Waits two seconds with the game paused and the music stopped. It then loads save data through
 * ProgressManager, restores which key items are active, and sends the player to the scene for the
 * saved location. Awake finds the player, the key item list and the music player by tag; Update
 * does the rest once the timer passes two seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingDummy : MonoBehaviour
{
	float timer;

	Transform player;

	KeyItemList keyItems;
	int itemCounter;

	void Awake()
	{
		ProgressManager.instance.GetComponent<PauzeGame>().pauzeOn();
		player = GameObject.FindWithTag("Player").transform;
		keyItems = GameObject.FindWithTag("PlayerUI").GetComponent<KeyItemList>();
		GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().StopMusic();
	}

	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		if(timer > 2)
		{
			ProgressManager.instance.LoadGame();
			// Each item takes the flag at the same position in activeItemsInList, so that list
			// needs at least as many entries as itemsTotal.
			foreach(GameObject item in keyItems.itemsTotal)
			{
				item.SetActive(ProgressManager.instance.data.activeItemsInList[itemCounter]);
				itemCounter++;
			}
			// Locations 0 and 1 only load a scene. Locations 2 to 4 also place the player at a
			// fixed position, unpause, clear the fade and trigger SwapWeapon, and locations 2 and
			// 4 start music.
			if(ProgressManager.instance.data.location == 0)
			{
				GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", false);
				SceneManager.LoadScene("StartQuestion");
			}
			else if(ProgressManager.instance.data.location == 1)
			{
				SceneManager.LoadScene("Stockroom01");
			}
			else if(ProgressManager.instance.data.location == 2)
			{
				player.position = new Vector3(6.113f, 0.75f, -10.4f);
				ProgressManager.instance.GetComponent<PauzeGame>().pauzeOff();
				GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlaySafeRoomSong();
				GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", false);
				player.GetComponentInChildren<Animator>().SetTrigger("SwapWeapon");
				SceneManager.LoadScene("StudyRoom01");

				// SceneManager.LoadScene completes on the next frame, so Check runs while the
				// current scene is still loaded.
				GameObject.FindWithTag("PlayerUI").GetComponent<EmblemBugFixer>().Check();
			}
			else if(ProgressManager.instance.data.location == 3)
			{
				player.position = new Vector3(44.47f, -3.3f, 9.1f);
				ProgressManager.instance.GetComponent<PauzeGame>().pauzeOff();
				GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", false);
				player.GetComponentInChildren<Animator>().SetTrigger("SwapWeapon");
				SceneManager.LoadScene("WarmRoom");

				GameObject.FindWithTag("PlayerUI").GetComponent<EmblemBugFixer>().Check();
			}
			else if(ProgressManager.instance.data.location == 4)
			{
				player.position = new Vector3(-18.075f, -10.42f, -3.947f);
				ProgressManager.instance.GetComponent<PauzeGame>().pauzeOff();
				GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>().PlayDeepSafeRoomMusic();
				GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", false);
				player.GetComponentInChildren<Animator>().SetTrigger("SwapWeapon");
				SceneManager.LoadScene("SpaRoom");

				GameObject.FindWithTag("PlayerUI").GetComponent<EmblemBugFixer>().Check();
			}
		}
	}
}
