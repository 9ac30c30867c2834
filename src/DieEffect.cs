/*
 * Plays the death transition on a captured frame. Begin shows the images, plays the death sound,
 * builds a fresh noise texture and starts fading. Update then drives the material's _Fading and
 * _Smearing values through Fading and Smearing, and finally loads the GameOver scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum DieEffectState {
	Idling,
	Fading,
	Smearing
};

public class DieEffect : MonoBehaviour {
	private DieEffectState state = DieEffectState.Idling;
	
	public Image image;
	public Image gameOverImage;
	public Material material;
	
	private Texture2D noiseTexture;
	private float fadeTimer;
	private float smearTimer;
	private float smearSpeed;
	
	private ProgressManager progress;
	private AudioSource audioSource;
	public AudioClip deathSound;
	private MusicPlayer musicPlayer;
	
	private Settings settings;
	
	void Start () {
		progress = ProgressManager.instance;
		audioSource = GetComponent<AudioSource>();
		musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
		settings = progress.GetComponent<Settings>();
	}
	
	private void Update () {
		if (state == DieEffectState.Fading) {
			if (fadeTimer < 1.0f) {
				fadeTimer = Mathf.Clamp01(fadeTimer + Time.deltaTime * 0.35f);
			}
			else {
				state = DieEffectState.Smearing;
			}
			
			// Fading is passed in steps of a tenth (0.37 becomes 0.3); at 0.35 per second it
			// reaches 1 after about 2.9 seconds.
			material.SetFloat("_Fading", Mathf.Floor(fadeTimer * 10.0f) / 10.0f);
		}
		else if (state == DieEffectState.Smearing) {
			if (smearTimer < 12.0f) {
				smearTimer += Time.deltaTime * smearSpeed;
				
				// Speed ramps up by 5 per second to a cap of 4, so reaching 12 takes about 0.8
				// seconds of ramp plus 2.6 seconds at full speed.
				smearSpeed = Mathf.Min(smearSpeed + Time.deltaTime * 5.0f, 4.0f);
			}
			else {
				state = DieEffectState.Idling;
				
				print("Done!!!");
				
				SceneManager.LoadScene("GameOver");
			}
			
			material.SetFloat("_Smearing", smearTimer);
		}
	}
	
	public void Begin () {
		image.enabled = true;
		gameOverImage.enabled = true;
		
		audioSource.PlayOneShot(deathSound);

		fadeTimer = 0.0f;
		smearTimer = 0.0f;
		smearSpeed = 0.0f;
		GenerateNoiseTexture();
		
		material.SetFloat("_Fading", fadeTimer);
		material.SetFloat("_Smearing", smearTimer);
		
		state = DieEffectState.Fading;
	}
	
	public void GenerateNoiseTexture () {
		noiseTexture = new Texture2D(320, 1);
		
		Color[] colors = new Color[320];
		
		float seedX = Random.Range(0.0f, 100.0f);
		float seedY = Random.Range(0.0f, 100.0f);
		
		// Fills columns in pairs, each pair mixing a slow Perlin curve (i/32) with a faster one
		// (i/7) from random seeds, so every death smears differently.
		for (int i = 0; i < 320; i+=2) {
			float noiseAX = Mathf.PerlinNoise(seedX + i / 32.0f, 0.0f);
			float noiseAY = Mathf.PerlinNoise(seedY + i / 7.0f, 0.0f);
			
			float noise = (noiseAX + noiseAY) / 2.0f;
			
			colors[i] = new Color(noise, noise, noise);
			colors[i+1] = new Color(noise, noise, noise);
		}
		
		noiseTexture.SetPixels(colors);
		noiseTexture.Apply();
		
		material.SetTexture("_NoiseTex", noiseTexture);
	}
}
