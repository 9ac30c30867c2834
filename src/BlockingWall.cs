/*
 * A wall whose presence depends on prologue progress and whose type sets how it reacts to the
 * player. Type 0 exists only before prologueHalfDone, type 1 only after, and other types are never
 * hidden by Start. When the player touches it, it shows its text, pauses the game and pushes the
 * player back a small distance.
 */
using UnityEngine;

public class BlockingWall : MonoBehaviour {

    private Transform player;
    private ActivateTextAtLine activateText;
    private PauzeGame pauze;
    /// <summary>
    /// 0 pushes the player -0.1 on x, 1 pushes -0.1 on z and 2 pushes +0.2 on x; any other value
    /// gives no reaction on contact.
    /// </summary>
    public int type;

	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("Player").transform;
        activateText = GetComponent<ActivateTextAtLine>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();

        if(ProgressManager.instance.data.prologueHalfDone ==true && type == 0)
        {
            gameObject.SetActive(false);
        }
        if (ProgressManager.instance.data.prologueHalfDone == false && type == 1)
        {
            gameObject.SetActive(false);
        }
    }
	
	void OnCollisionEnter (Collision collision)
    {
		if(collision.gameObject.tag == "Player")
        {
            if (type ==0)
            {
                activateText.ActivateText();
                pauze.pauzeOn();
                // Moving the player off the wall lets the touch begin again later, so the same
                // message can be triggered on the next approach.
                player.position = new Vector3(player.position.x - 0.1f, player.position.y, player.position.z);
            }
            if (type == 1)
            {
                activateText.ActivateText();
                pauze.pauzeOn();
                player.position = new Vector3(player.position.x, player.position.y, player.position.z - 0.1f);
            }
            if (type == 2)
            {
                activateText.ActivateText();
                pauze.pauzeOn();
                player.position = new Vector3(player.position.x + 0.2f, player.position.y, player.position.z);
            }
        }
	}
}
