/*
 * While activated is true, raises the alpha of this object's Image by 0.3 per second. On the first
 * activated frame it also stops the music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeathScreen : MonoBehaviour {
    Image whiteScreen;

    public GameObject deathScreen;

    public Animator fadeAnim;

    ProgressManager progress;

    public bool activated;

    bool startTimer;

    AudioSource audioSource;

    public AudioClip deathSound;

    MusicPlayer musicPlayer;

    void Start()
    {
        progress = GameObject.Find("ScenePersistenceManager").GetComponent<ProgressManager>();
        audioSource = GetComponent<AudioSource>();

        whiteScreen = GetComponent<Image>();

        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        
    }

    void Update()
    {
        if (activated)
        {
            Color fadeColor = whiteScreen.color;
            // Starting from alpha 0, the image reaches 1 after about 3.3 seconds (1 / 0.3).
            fadeColor.a += (0.3f) * Time.deltaTime;
            whiteScreen.color = fadeColor;

            // startTimer latches, so StopMusic runs only once.
            if (!startTimer)
            {
                musicPlayer.StopMusic();
                startTimer = true;
            }            
        }
    }
}
