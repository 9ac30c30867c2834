/*
 * Drives a falling figure in a cutscene: it drops at 10 units per second until a short downward
 * raycast meets a floor it knows or it passes groundHeight, then snaps to that floor's height and
 * fires the Land trigger. Grab moves the elise transform onto a carry point, and ShadowOff starts
 * a climb at 14 units per second that nothing here stops.
 */
using UnityEngine;

public class BabaCutscene : MonoBehaviour 
{
    Animator anim;
    public Transform elise;
    Animator eliseAnim;
    public Transform eliseLocPoint;
    public GameObject eliseShadow;

    bool landed;
    Rigidbody rb;

	void Start () 
    {
        anim = GetComponent<Animator>();
        eliseAnim = elise.gameObject.GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
	}
	
	void Update () 
    {
        if (landed == false)
        {
            transform.Translate(Vector3.down * 10 * Time.deltaTime);
            // Movement is done with Translate, so the rigidbody's velocity is zeroed each frame to
            // keep physics from adding its own motion.
            rb.velocity = Vector3.zero;

            RaycastHit hit;

            if (Physics.Raycast(transform.position, Vector3.down, out hit, 0.1f) && hit.collider.name == "ReverbTileFloor")
            {
                if (hit.collider.name == "ReverbTileFloor")
                {
                    transform.position = new Vector3(transform.position.x, -11.243f, transform.position.z);
                    landed = true;
                    anim.SetTrigger("Land");
                }
            }
            else if (Physics.Raycast(transform.position, Vector3.down, out hit, 0.25f))
            {
                print(hit.collider.name);
                if (hit.collider.name == "DirtGround")
                {
                    transform.position = new Vector3(transform.position.x, -4.2f, transform.position.z);
                    landed = true;
                    anim.SetTrigger("Land");
                }
            }
            else if (transform.position.y < groundHeight)
            {
                // Fallback when no ray hits: groundHeight, set in the inspector, acts as the
                // floor.
                transform.position = new Vector3(transform.position.x, groundHeight, transform.position.z);
                landed = true;
                anim.SetTrigger("Land");
            }
        }

        if (launch == true)
        {
            transform.Translate(Vector3.up * 14 * Time.deltaTime);
            rb.velocity = Vector3.zero;
        }
	}

    public void Grab ()
    {
        elise.SetParent(eliseLocPoint);
        eliseAnim.SetTrigger("Captured");
    }

    public void ShadowOff ()
    {
        eliseShadow.SetActive(false);
        launch = true;
    }

    bool launch;

    public float groundHeight;
}
