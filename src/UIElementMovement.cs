/*
 * Animates a UI element each frame by the mode in what. Mode 0 pulses scale between about 0.8 and
 * 1.25, mode 1 bobs local y between about 168 and 206, and mode 2 spins about z at 80 degrees per
 * second.
 */
using UnityEngine;

public class UIElementMovement : MonoBehaviour 
{
	public int what = 0;
	
	int state = 0;
	float rot = 0;
	
	float size = 1;
	/// <summary>
	/// Starting at 186, inside the bob range, mode 1 first moves down.
	/// </summary>
	float pos = 186;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (what == 0)
		{
			if (state == 0)
			{
				size-= 0.85f * Time.deltaTime;
				
				if (size < 0.8f)
				{
					state = 1;
				}
			}
			else if (state == 1)
			{
				size+= 0.85f * Time.deltaTime;
				
				if (size > 1.25f)
				{
					state = 0;
				}
			}
			
			transform.localScale = new Vector3(size, size, size);
		}
		else if (what == 1)
		{
			if (state == 0)
			{
				pos-= 60f * Time.deltaTime;
				
				if (pos < 168)
				{
					state = 1;
				}
			}
			else if (state == 1)
			{
				pos+= 60f * Time.deltaTime;
				
				if (pos > 206)
				{
					state = 0;
				}
			}
			
			transform.localPosition = new Vector3(0, pos, 0);
		}
		else if (what == 2)
		{
			rot-= 80f * Time.deltaTime;
			
			transform.localEulerAngles = new Vector3(0, 0, rot);
		}
	}
}
