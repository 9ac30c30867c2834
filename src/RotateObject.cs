/*
 * Spins the object about its local Z axis at speed degrees per second and stops while PauzeGame
 * reports pauzed, unless ignorePause is set.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float speed;
    PauzeGame pauze;
    public bool ignorePause;
	void Awake ()
    {
        // ProgressManager.instance must already exist when this Awake runs.
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
	}

    private void Update()
    {
        if (!ignorePause)
        {
            if (!pauze.pauzed)
            {
                gameObject.transform.Rotate(0, 0, speed * Time.deltaTime);
            }

        }

        else
        {


            gameObject.transform.Rotate(0, 0, speed * Time.deltaTime);
        }
    }


}
