/*
 * Plays random ambient one-shots whose clip set depends on the active scene. Each frame it reads
 * the scene name and stops the source when that name changes. It maps the name to a zone number
 * and advances a timer only while a zone is set. When the timer passes a randomly chosen end, it
 * plays one random clip from that zone's array with random pitch, pan and volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundSoundEffects : MonoBehaviour
{
	/// <summary>
	/// Taken from this same GameObject in Start, so the object needs an AudioSource.
	/// </summary>
	AudioSource audioSource;
	public AudioClip[] dollHouseAmbience;
	public AudioClip[] funHouseAmbience;
	public AudioClip[] waterAmbience;
	public AudioClip[] gardenAmbience;
    public AudioClip[] heavenAmbience;


    /// <summary>
    /// oldScene starts as a value that differs from real scene names, so the first Update takes the
    /// scene-change branch and rolls the first wait.
    /// </summary>
    string sceneName = " ";
	string oldScene = " ";
	float timer;
	float timerEnd;
	int zoneType;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
	}

	private void Update()
	{
		sceneName = SceneManager.GetActiveScene().name;

		if (oldScene != sceneName)
		{
			audioSource.Stop();
			timer = 0;
			// The integer overload excludes its upper bound, so the wait is a whole number of
			// seconds from 10 to 59.
			timerEnd = Random.Range(10, 60);
			oldScene = sceneName;
		}

		// zoneType still holds last frame's value here, because it is recomputed further down.
		if (zoneType != 0)
		{
			timer += Time.deltaTime;
		}
		else if (timer > 0)
		{
			// Outside any zone the timer is reset and the wait rerolled, so re-entering a zone
			// starts a fresh countdown.
			timer = 0;
			timerEnd = Random.Range(10, 60);
		}


		// Zones 1 to 4 come from fixed name lists. Zone 5 also needs boss05Ready to be false. Any
		// other scene gives 0, which pauses the timer.
		if (sceneName == "Archive" || sceneName == "BallRoom" || sceneName == "Bathroom01" || sceneName == "FunGateRoom" || sceneName == "Hallway01" || sceneName == "Kitchen01" || sceneName == "Library" || sceneName == "Lounge01" || sceneName == "Lounge01V2" || sceneName == "MasterBedroom01" || sceneName == "MusicRoom" || sceneName == "StairCasesUp01" || sceneName == "UpperCorridor")
		{
			zoneType = 1;
		}
		else if (sceneName == "BoxesRoom" || sceneName == "BackStage" || sceneName == "Corridor01" || sceneName == "Corridor02" || sceneName == "Corridor03" || sceneName == "CurtainRoom" || sceneName == "Epicenter" || sceneName == "MakeUpRoom" || sceneName == "NightWatchRoom")
		{
			zoneType = 2;
		}
		else if (sceneName == "DeepCenter" || sceneName == "DeepMaze" || sceneName == "GreenBathroom" || sceneName == "LowerCorridor" || sceneName == "Sanctum" || sceneName == "WaterBossRoom" || sceneName == "WaterHolesRoom" || sceneName == "WaterTreasureRoom")
		{
			zoneType = 3;
		}
		else if (sceneName == "GardenBossRoom" || sceneName == "GardenEnterance" || sceneName == "GardenPart06" || sceneName == "GardenPart01" || sceneName == "GardenPart02" || sceneName == "GardenPart03" || sceneName == "GardenPart04" || sceneName == "GardenPart05" || sceneName == "GardenPuzzleArea" || sceneName == "GardenTreasure")
		{
			zoneType = 4;
		}
        else if ((sceneName == "AltarRoom" || sceneName == "CandleRoom" || sceneName == "SwitchRoom" || sceneName == "UpperHeaven") && !ProgressManager.instance.data.boss05Ready)
		{
			zoneType = 5;
		}
		else
		{
			zoneType = 0;
		}

		if (timer > timerEnd)
		{
			timer = 0;
			timerEnd = Random.Range(10, 60);
			audioSource.pitch = Random.Range(0.7f, 1.1f);
			audioSource.panStereo = Random.Range(-0.8f, 0.8f);
			// The array for the current zone needs at least one clip, since the index is drawn
			// from 0 to Length minus one.
			if (zoneType == 1)
			{
				audioSource.PlayOneShot(dollHouseAmbience[Random.Range(0, dollHouseAmbience.Length)], Random.Range(0.3f, 0.65f));
			}
			if (zoneType == 2)
			{
				audioSource.PlayOneShot(funHouseAmbience[Random.Range(0, funHouseAmbience.Length)], Random.Range(0.3f, 0.65f));
			}
			if (zoneType == 3)
			{
				audioSource.PlayOneShot(waterAmbience[Random.Range(0, waterAmbience.Length)], Random.Range(0.3f, 0.65f));
			}
			if (zoneType == 4)
			{
				audioSource.PlayOneShot(gardenAmbience[Random.Range(0, gardenAmbience.Length)], Random.Range(0.3f, 0.65f));
			}
            if (zoneType == 5)
            {
                audioSource.PlayOneShot(heavenAmbience[Random.Range(0, heavenAmbience.Length)], Random.Range(0.3f, 0.65f));
            }
        }
	}

}
