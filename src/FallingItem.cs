/*
 * Moves a spawned item straight down at 7 units per second until it reaches floorHeight, keeping
 * its Animator at speed 0 while falling or while the shared PauzeGame flag is set. Each frame it
 * also watches the assigned MeshRenderer. The first frame that renderer is disabled, it subtracts
 * one from the wave game's ammoOnGround, and the taken flag keeps that to a single decrement. When
 * the renderer's GameObject is deactivated, the whole item deactivates with it.
 */
using UnityEngine;

public class FallingItem : MonoBehaviour
{
    private Animator anim;
    private bool hitGround;
    Rigidbody rb;
    public float floorHeight;
    private bool taken;
    public MeshRenderer mesh;
    private EnemyWavesGame waveGame;
    private PauzeGame pauze;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        waveGame = GameObject.Find("/WavesGameStarter").GetComponent<EnemyWavesGame>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        // Only the yaw is randomized, so the local down used by Translate stays world down.
        transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        anim.speed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //if pauzed, freeze the appear animation and item

        if (pauze.pauzed || !hitGround)
        {
            anim.speed = 0;
        }
        else
        {
            anim.speed = 1;
        }

        if (!hitGround && !pauze.pauzed)
        {
            transform.Translate(Vector3.down * 7 * Time.deltaTime);
            rb.velocity = Vector3.zero;
            if (transform.position.y < floorHeight)
            {
                // Snaps back to floorHeight so that a long frame's overshoot, e.g. 0.2 below the
                // floor, does not leave the item sunk.
                transform.position = new Vector3(transform.position.x, floorHeight, transform.position.z);
                hitGround = true;
                anim.speed = 1;
                transform.Translate(Vector3.down * 0);
                rb.velocity = Vector3.zero;
            }
        }

        if (!mesh.enabled && !taken)
        {
            taken = true;
            waveGame.ammoOnGround -= 1;
        }

        if (!mesh.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

    }

    public void PopOut()
    {
      
    }

    public void Weakning()
    {
        
    }
}
