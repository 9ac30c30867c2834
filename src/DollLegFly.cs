/*
 * Slides the object toward the object tagged NavPoint01 at 3 units per second and freezes its
 * animation while the game is paused. It switches itself off once the assigned mesh's object is
 * inactive.
 */
using UnityEngine;

public class DollLegFly : MonoBehaviour
{
    Transform destination;
    bool moving = true;
    Animator anim;
    public MeshRenderer mesh;
    PauzeGame pauze;

    void Start()
    {
        destination = GameObject.FindWithTag("NavPoint01").transform;
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        anim = GetComponent<Animator>();
        transform.eulerAngles = new Vector3(0, -60.44f, 0);
    }

    void Update()
    {
        if (pauze.pauzed)
        {
            anim.speed = 0;
        }
        else
        {
            anim.speed = 1;
        }
        if (moving && !pauze.pauzed)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination.position, 3 * Time.deltaTime);
            // The 0.01 threshold ends the trip for good, since nothing shown sets moving back to
            // true.
            if (Vector3.Distance(transform.position, destination.position) < 0.01f)
            {
                moving = false;
            }
        }
        if (!mesh.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }



    // Method for the animations to call
    public void PopOut()
    {
    }

    public void Weakning()
    {
    }
}
