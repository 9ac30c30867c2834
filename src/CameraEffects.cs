/*
 * Renders the camera into a small point-filtered texture, 320x240 or 640x480 while
 * settings.rendering is set. After each render it draws that image into a centered 4:3 box over a
 * background-colored fill, then blits the result to the screen. Shake moves the box sideways by a
 * few pixels that flip sign every 0.08 seconds. Die copies the current low-res frame into a sprite
 * for DieEffect to animate.
 */
using UnityEngine;

public class CameraEffects : MonoBehaviour {
	private Camera camera;
	
	private int resolutionWidth = 320;
	private int resolutionHeight = 240;
	
	private RenderTexture tempRenderTexture;
	private RenderTexture finalRenderTexture;
	private Texture2D blackTexture;
	
	private int oldScreenHeight;
	
	private float shakeOffset;
	
	private Texture2D snapshot;
	
	public DieEffect dieEffect;
	
	private Settings settings;
	
	void Start () {
		camera = GetComponent<Camera>();
		
		tempRenderTexture = new RenderTexture(resolutionWidth, resolutionHeight, 24);
		tempRenderTexture.filterMode = FilterMode.Point;

		finalRenderTexture = new RenderTexture(Screen.width, Screen.height, 0);
		
		blackTexture = MakeTexture(1, 1, camera.backgroundColor);
		
		snapshot = MakeTexture(320, 250, new Color(0.0f, 0.0f, 0.0f, 0.0f));
		snapshot.filterMode = FilterMode.Point;
		snapshot.wrapMode = TextureWrapMode.Clamp;
		
		if (ProgressManager.instance != null) {
			settings = ProgressManager.instance.GetComponent<Settings>();
		}
	}
	
	void Update () {
		if (settings != null) {
			// Each branch fires only on a mismatch, so the textures are rebuilt once each time
			// settings.rendering toggles. The snapshot is 10 rows taller than the render height.
			if (!settings.rendering && (resolutionWidth != 320 || resolutionHeight != 240)) {
				resolutionWidth = 320;
				resolutionHeight = 240;
				
				tempRenderTexture = new RenderTexture(resolutionWidth, resolutionHeight, 24);
				tempRenderTexture.filterMode = FilterMode.Point;
				
				snapshot = MakeTexture(320, 250, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				snapshot.filterMode = FilterMode.Point;
				snapshot.wrapMode = TextureWrapMode.Clamp;
			}
			if (settings.rendering && (resolutionWidth != 640 || resolutionHeight != 480)) {
				resolutionWidth = 640;
				resolutionHeight = 480;
				
				tempRenderTexture = new RenderTexture(resolutionWidth, resolutionHeight, 24);
				tempRenderTexture.filterMode = FilterMode.Point;
				
				snapshot = MakeTexture(640, 500, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				snapshot.filterMode = FilterMode.Point;
				snapshot.wrapMode = TextureWrapMode.Clamp;
			}
		}
		
		// oldScreenHeight starts at 0, so the first frame also rebuilds the full-screen texture;
		// only a change in height is checked here.
		if (oldScreenHeight != Screen.height) {
			finalRenderTexture = new RenderTexture(Screen.width, Screen.height, 0);
			
			oldScreenHeight = Screen.height;
		}
	}
	
	void OnPreRender () {
		camera.targetTexture = tempRenderTexture;
	}
	
	void OnPostRender () {
		camera.targetTexture = null;
		RenderTexture.active = finalRenderTexture;
		
		GL.PushMatrix();
		// Pixel coordinates with y growing downward, matching the Rect values below.
		GL.LoadPixelMatrix(0, finalRenderTexture.width, finalRenderTexture.height, 0);
		
		// Width of the 4:3 box, via integer division: a 1080-high screen gives 360*4 = 1440,
		// placed at x = (1920-1440)/2 = 240 on a 1920-wide screen.
		int displayHeight = (Screen.height / 3) * 4;
		
		Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		Graphics.DrawTexture(new Rect(((Screen.width - displayHeight) / 2) + shakeOffset, 0, displayHeight, Screen.height), tempRenderTexture);
		
		GL.PopMatrix();
		
		Graphics.Blit(finalRenderTexture, null);
	}
	
	Texture2D MakeTexture (int width, int height, Color color) {
		Texture2D tex = new Texture2D(width, height);
		Color[] pix = tex.GetPixels();
		for (int i = 0; i < pix.Length; i++) {
			pix[i] = color;
		}
		tex.SetPixels(pix);
		tex.Apply();
		return tex;
	}
	
	public void Shake (float duration) {
		StartShaking();
		Invoke("StopShaking", duration);
	}
	
	public void StartShaking () {
		// Cancels every pending invoke, including an earlier StopShaking, so a new Shake restarts
		// the duration.
		CancelInvoke();
		InvokeRepeating("Shaking", 0.0f, 0.08f);
	}
	
	public void Shaking () {
		// Flips sign on each call: a negative offset becomes 2..5 and anything else becomes
		// -5..-2, so the first tick from 0 goes left.
		if (shakeOffset < 0) {
			shakeOffset = Random.Range(2, 6);
		}
		else {
			shakeOffset = Random.Range(-5, -1);
		}
	}
	
	public void StopShaking () {
		CancelInvoke("Shaking");
	}
	
	public void Die () {
		// ReadPixels copies from the active render texture, so it is pointed at the low-res frame
		// first; snapshot rows above resolutionHeight keep their transparent fill.
		RenderTexture.active = tempRenderTexture;
		
		snapshot.ReadPixels(new Rect(0.0f, 0.0f, resolutionWidth, resolutionHeight), 0, 0);
		snapshot.Apply();
		
		dieEffect.image.sprite = Sprite.Create(snapshot, new Rect(0.0f, 0.0f, snapshot.width, snapshot.height), new Vector2(0.0f, 0.0f), 100);
		dieEffect.image.enabled = true;
		
		dieEffect.Begin();
	}
}
