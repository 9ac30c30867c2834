/*
 * Plays background music through one AudioSource that DontDestroyOnLoad keeps across scene loads.
 * Each frame Update sets the source volume to a fade multiplier times a quarter of the Settings
 * music volume. The public Play methods set the clip and usually reset the fade state. The fade
 * flags make Update ramp the multiplier: a fade-out stops playback when it drops below zero, and a
 * fade-in stops at maxVolume. Awake needs ProgressManager.instance to exist and carry a Settings
 * component.
 */
using UnityEngine;
using System.Collections;

public class MusicPlayer : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip mysteryRoom;
    public AudioClip menuSong;
    public AudioClip battleSong;
    public AudioClip hallwaySong;
    public AudioClip deepCornerSong;
    public AudioClip thinkingSong;
    public AudioClip polThemeSong;
    public AudioClip safeRoomSong;
    public AudioClip voidSong;
    public AudioClip outsideSong;
    public AudioClip inHouseSong;
    public AudioClip forestSong;
    public AudioClip forestBattleSong;
    public AudioClip gameOverSong;
    public AudioClip funHouseSong;
    public AudioClip funCorridorSong;
    public AudioClip operationRoomSong;
    public AudioClip spaceRoomSong;
    public AudioClip edmistonFightSong;
    public AudioClip pushCageRoomSong;
    public AudioClip redSafeRoomSong;
    public AudioClip ballerinaSong;
    public AudioClip deepCorridorSong;
    public AudioClip deepMazeSong;
    public AudioClip octoqueenFightSong;
    public AudioClip eliseGameSong;
    public AudioClip eliseDisappearSound;
    public AudioClip deepSafeRoomSong;
    public AudioClip trapRoomSong;
    public AudioClip mirrorFishSong;
    public AudioClip ironGarden01Song;
    public AudioClip ironGarden02Song;
    public AudioClip floraFightSong;
    public AudioClip upperHeavenSong;
    public AudioClip criminalBossIntroSong;
    public AudioClip criminalBossSong;
    public AudioClip candleRoomSong;
    public AudioClip dollMasterSong;
    public AudioClip escapeSong;
    public AudioClip dollmasterSeeSound;
    public AudioClip babaChaseSong;
    public AudioClip devilRoomSong;
    public AudioClip fishingCalmSong;
    public AudioClip fishingWildSong;
    public AudioClip pierThemeSong;
    public AudioClip darkCreditsSong;

    /// <summary>
    /// Fade multiplier applied on top of the settings volume. Play methods set its starting value,
    /// and the fades in Update move it.
    /// </summary>
    private float fader = 1f;
    /// <summary>
    /// The four fade flags are independent and can run in the same frame, in which case their rates
    /// add. With quickFading and fadeIn both on, the change is -1.3 + 0.5 = -0.8 per second.
    /// </summary>
    private bool fading;
    private bool quickFading;
    private bool quickFadingIn;
    private bool fadeIn;
    
    /// <summary>
    /// Cap for both fade-ins. It starts at 0, and only the forest, mirror fish, iron garden 2,
    /// upper heaven and pier methods set it, so a fade-in started while it is still 0 clamps fader
    /// to 0 on its first frame.
    /// </summary>
    private float maxVolume;
    
    float musicVolume;
    Settings settings;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        settings = ProgressManager.instance.GetComponent<Settings>();

        // Keeps this object, and so the playing clip, alive through scene changes.
        DontDestroyOnLoad(gameObject);
    }

    void Update() {
        if (fading) {
            // At 0.30 per second a fade from 1 takes about 3.3 s. The music then stops and fader
            // is reset to 1, so the next clip starts at full level unless its method sets fader.
            fader -= .30f * Time.deltaTime;

            if (fader < 0) {
                StopMusic();
                fader = 1;
                fading = false;
            }
        }

        if (quickFading) {
            // At 1.3 per second a quick fade from 1 ends in about 0.77 s.
            fader -= 1.3f * Time.deltaTime;

            if (fader < 0) {
                StopMusic();
                fader = 1;
                quickFading = false;
            }
        }

        if (quickFadingIn) {
            // At 1.2 per second, a quick fade-in from 0 to a maxVolume of 0.7 takes about 0.58 s.
            fader += 1.2f * Time.deltaTime;

            if (fader > maxVolume) {
                fader = maxVolume;
                quickFadingIn = false;
            }
        }

        if (fadeIn) {
            // At 0.5 per second the pier theme's fade from 0 to 0.65 takes 1.3 s.
            fader += .50f * Time.deltaTime;

            if (fader > maxVolume) {
                fader = maxVolume;
                fadeIn = false;
            }
        }

        // Read every frame, so a settings change takes effect at once. With a setting of 1 and
        // fader 0.8, the source volume is 0.8 × 0.25 = 0.2.
        musicVolume = settings.musicVolume * 0.25f;

        audioSource.volume = fader * musicVolume;
    }

    /// <summary>
    /// Leaves the fade flags untouched, so a fade-out still running keeps lowering the new clip and
    /// then stops it.
    /// </summary>
    public void PlayMysteryRoom() {
        audioSource.clip = mysteryRoom;
        audioSource.Play();
    }

    public void StopMusic() {
        audioSource.Stop();
    }

    public void PlayMenuSong() {
        audioSource.clip = menuSong;
        audioSource.Play();
    }

    public void PlayBattleSong() {
        audioSource.clip = battleSong;
        audioSource.Play();
    }

    /// <summary>
    /// Plays the mystery room clip after one second in Wait.
    /// </summary>
    public void BattleEnd() {
        StopMusic();
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Clears both fade-outs and restores full level; a fade-in still running will clamp fader to
    /// maxVolume.
    /// </summary>
    public void PlayHallwaySong() {
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.clip = hallwaySong;
        audioSource.Play();
    }

    public void PlayDeepCornerSong() {
        audioSource.clip = deepCornerSong;
        audioSource.Play();
    }

    public void PlayThinkingSong() {
        audioSource.clip = thinkingSong;
        audioSource.Play();
    }

    public void PlayPolThemeSong() {
        // PlayOneShot plays alongside the current clip without replacing it.
        audioSource.PlayOneShot(polThemeSong, 1f);
    }

    public void PlaySafeRoomSong() {
        audioSource.clip = safeRoomSong;
        audioSource.Play();
    }

    public void PlayOutsideSong() {
        audioSource.clip = outsideSong;
        fading = false;
        quickFading = false;
        fader = 0.8f;
        audioSource.Play();
    }

    public void PlayInHouseSong() {
        audioSource.clip = inHouseSong;
        fading = false;
        quickFading = false;
        fader = 0.7f;
        audioSource.Play();
    }

    /// <summary>
    /// Starts silent and quick-fades up to 0.7.
    /// </summary>
    public void PlayForestSong() {
        fading = false;
        quickFading = false;
        fader = 0f;
        quickFadingIn = true;
        audioSource.clip = forestSong;
        maxVolume = 0.7f;

        audioSource.Play();
    }

    public void PlayVoidSong() {
        audioSource.clip = voidSong;
        // No method here sets loop back to true, so later clips also play once.
        audioSource.loop = false;
        fading = false;
        quickFading = false;
        fader = 0.9f;
        audioSource.Play();
    }

    public void PlayForestBattleMusic() {
        audioSource.clip = forestBattleSong;
        fading = false;
        quickFading = false;
        fader = 0.95f;
        audioSource.Play();
    }

    /// <summary>
    /// Only sets the flag; Update does the lowering, the stop and the reset.
    /// </summary>
    public void FadeOutMusic() {
        fading = true;
    }

    public void QuickFadeOutMusic() {
        quickFading = true;
    }

    public void QuickFadeInMusic() {
        quickFadingIn = true;
    }

    public void PlayGameOverMusic() {
        // Sets the global listener volume, which affects all audio, not just this source.
        AudioListener.volume = 1f;
        audioSource.clip = gameOverSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayFunHouseMusic() {
        audioSource.clip = funHouseSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayFunCorridorMusic() {
        audioSource.clip = funCorridorSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayOperationRoomMusic() {
        audioSource.clip = operationRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlaySpaceRoomMusic() {
        audioSource.clip = spaceRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayEdmistonBossMusic() {
        audioSource.clip = edmistonFightSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayPushCageMusic() {
        audioSource.clip = pushCageRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayRedSafeRoom() {
        audioSource.clip = redSafeRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayBallerinaMusic() {
        audioSource.clip = ballerinaSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayDeepCorridorMusic() {
        audioSource.clip = deepCorridorSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayDeepMazeMusic() {
        audioSource.clip = deepMazeSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayOctoqueenFightMusic() {
        audioSource.clip = octoqueenFightSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayEliseGameMusic() {
        audioSource.clip = eliseGameSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayDeepSafeRoomMusic() {
        audioSource.clip = deepSafeRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayTrapRoomMusic() {
        audioSource.clip = trapRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayMirrorFishMusic() {
        fading = false;
        quickFading = false;
        fader = 0.0f;
        quickFadingIn = true;
        maxVolume = 1f;
        audioSource.clip = mirrorFishSong;
        audioSource.Play();
    }

    public void PlayIronGarden01Music() {
        audioSource.clip = ironGarden01Song;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayIronGarden02Music() {
        fading = false;
        quickFading = false;
        fader = 0f;
        quickFadingIn = true;
        maxVolume = 0.85f;
        audioSource.clip = ironGarden02Song;
        audioSource.Play();
    }

    public void PlayFloraBossMusic() {
        audioSource.clip = floraFightSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayUpperHeavenMusic() {
        fading = false;
        quickFading = false;
        fader = 0f;
        quickFadingIn = true;
        maxVolume = 0.55f;
        audioSource.clip = upperHeavenSong;
        audioSource.Play();
    }

    public void PlayCriminalBossIntroMusic() {
        // Stops the current clip, then plays the intro as a one-shot, so the clip field keeps its
        // old value.
        audioSource.Stop();
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.PlayOneShot(criminalBossIntroSong);
    }

    public void PlayCriminalBossMusic() {
        audioSource.clip = criminalBossSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayCandleRoomMusic() {
        audioSource.clip = candleRoomSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayDollmasterMusic() {
        audioSource.clip = dollMasterSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    public void PlayEscapeMusic() {
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.PlayOneShot(escapeSong);
    }

    public void PlayEliseDisappearMusic() {
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.PlayOneShot(eliseDisappearSound);
    }

    public void PlayDollmasterSee() {
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.PlayOneShot(dollmasterSeeSound);
    }

    public void PlayBabaMusic() {
        audioSource.clip = babaChaseSong;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    /// <summary>
    /// Uses the slower fadeIn, not quickFadingIn, and rises from 0 to 0.65.
    /// </summary>
    public void PlayPierTheme() {
        maxVolume = 0.65f;
        fading = false;
        quickFading = false;
        fader = 0f;
        audioSource.clip = pierThemeSong;
        audioSource.Play();
        fadeIn = true;
    }

    public void PlayDevilRoomSong() {
        audioSource.clip = devilRoomSong;
        fading = false;
        quickFading = false;
        fader = 0.85f;
        audioSource.Play();
    }

    public void PlayFishingCalm() {
        // Stopping first means the new clip always starts from the beginning.
        audioSource.Stop();
        audioSource.clip = fishingCalmSong;
        fading = false;
        quickFading = false;
        fader = 0.8f;
        audioSource.Play();
    }

    public void PlayFishingWild() {
        audioSource.Stop();
        audioSource.clip = fishingWildSong;
        fading = false;
        quickFading = false;
        fader = 0.8f;
        audioSource.Play();
    }

    public void PlayDarkCredits() {
        audioSource.clip = darkCreditsSong;
        audioSource.loop = false;
        fading = false;
        quickFading = false;
        fader = 1f;
        audioSource.Play();
    }

    /// <summary>
    /// Waits one second in scaled time, then switches to the mystery room clip.
    /// </summary>
    IEnumerator Wait() {
        yield return new WaitForSeconds(1f);
        PlayMysteryRoom();
    }
}
