/*
 * Spins this object about the world Z axis at speed degrees per second.
 */
using UnityEngine;

public class ModelTestRotate : MonoBehaviour {

    public float speed;
    
	void Start () {
	
	}
	
	void Update () {
        transform.Rotate(0, 0, speed * Time.deltaTime, Space.World);
	}
}
