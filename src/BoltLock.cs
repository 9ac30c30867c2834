using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this changes nothing per frame.
/// </summary>
public class BoltLock : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
	{
		
	}
    
	// Update is called once per frame
	void Update () 
	{
		
	}
}
