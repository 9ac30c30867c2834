/*
 * Fades an Image's alpha, toggled with F; each toggle restarts the clock and reverses the
 * direction. Lerp clamps its factor, so with duration 0.25 a fade completes after 4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class CameraFade : MonoBehaviour {
	public float duration = 0.25f;
	public bool isFading;

	public float startTime; 
	public float alpha;
	public Image image;
	public Color col;




	void Start () {
		col = image.color;

	}

	void Update () {

		if (Input.GetKeyDown(KeyCode.F))
		{
			ToggleTrigger ();
		}

		Fade ();

	}


	void ToggleTrigger ()
	{
		startTime = Time.time;
		isFading = !isFading;
	}


	void Fade ()
	{
		if (isFading) {
			// duration multiplies elapsed time, so larger values fade faster.
			float timeSinceStarted = (Time.time - startTime) * duration;
			alpha = Mathf.Lerp (1f, 0f, timeSinceStarted);
			col.a = alpha;
			image.color = col;

		}
		if (!isFading) {
			





			float timeSinceStarted = (Time.time - startTime) * duration;
			alpha = Mathf.Lerp (0f, 1f, timeSinceStarted);
			col.a = alpha;
			image.color = col;



		}


	}


}
