using UnityEngine;

/// <summary>
/// Scrubs the CameraMovement animation by the player's distance, so the camera follows the player
/// along the corridor without any physics.
/// </summary>
public class SpaceRoomCamera : MonoBehaviour {
    //waarbles
	private Animator anim;
	private Transform player;

    //de begin en eindpunten in zicht gebracht
	public Transform endPos;
    public Transform midPos;

    //de afstand van de speler naar het huidige punt
    public float dist;

	void Awake () { 
		anim = GetComponent<Animator>();
		player = GameObject.FindWithTag("Player").transform;
	
	}
	
	// Update is called once per frame
	void Update () {

        //als de 'z'-coordinaat van de speler kleiner is dan die van de midPos dan wordt de afstand tot het endPos-punt gebruikt
        //die afstand wordt omgezet naar een deel van de camera-animatie, zodat de camera met de speler mee beweegt
        if (player.position.z < midPos.position.z)
		{
            dist = Vector3.Distance(player.position, endPos.position);
            // The first half of the corridor is spread over 46 units; for example, 23 units from
            // endPos gives 0.5 of the clip.
            float prozent = dist / 46f;
            anim.Play("CameraMovement", 0, prozent);
		}
        //en anders is het zoek-punt het midPos-punt
        //+ 0.5f om de tweede helft van de animatie te gebruiken
        else
        {
            dist = Vector3.Distance(player.position, midPos.position);
            // Past midPos the distance is spread over 36 units and moved into the second half of
            // the clip; for example, 9 units gives 0.25 + 0.5 = 0.75.
            float prozent = (dist / 36f) + 0.5f;
            anim.Play("CameraMovement", 0, prozent);
        }
    }
}
