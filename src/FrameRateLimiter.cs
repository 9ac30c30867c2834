/*
 * Slows frames down to a MaxFrames target under 60 by sleeping the main thread.
 */
using UnityEngine;
using System.Threading;

public class FrameRateLimiter : MonoBehaviour {
	
	public float MaxFrames = 9999;
	
	void Start () {
	
	}
	
	void Update () {
		
		if (MaxFrames < 4)
			MaxFrames = 4;
		if (MaxFrames < 60) {
			// With MaxFrames 30 and a 10 ms frame, 33.3 - 10 truncates to a 23 ms sleep.
			int ms = (int)(((1000) / (double)MaxFrames) - Time.deltaTime * 1000);
			if (ms > 0) Thread.Sleep(ms);
		}
		
	}
}
