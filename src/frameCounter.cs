using UnityEngine;
using UnityEngine.UI;

public class frameCounter : MonoBehaviour {
	public float updateInterval = 0.5F;
     
	private float fps = 0.0F;
	private float accum   = 0.0F; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval


	Settings settings;

	// Use this for initialization
	void Start () {
		timeleft = updateInterval;
		settings = GameObject.FindWithTag ("PersistenceManager").GetComponent<Settings>();
	}

	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate. Example: at 60 fps over 0.5 s, 30 frames add
		// 1800, giving 1800 / 30 = 60. A time scale of 0 reads as 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
 
		// Interval ended - update FPS value and start new interval
		if( timeleft <= 0.0 )
		{
			fps = (accum/frames);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	void OnGUI(){
		if (settings.showFPS) {
			GUI.Label (new Rect (8.0f, 8.0f, 100f, 20f), Mathf.Round (fps).ToString ());
		}
	}
}
