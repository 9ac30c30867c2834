/*
 * Keeps fish out of step with each other. Start picks a random Swim start phase, a uniform scale
 * of 0.2 to 0.6 and an animator speed of 0.7 to 1.3. Whenever the animator is in its None state,
 * Swim restarts with a new phase and speed.
 */
using UnityEngine;

public class PlaneFishAnim : MonoBehaviour
{
    private Animator anim;

    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        float start = Random.Range(0f, 1f);
        anim.Play("Swim", 0, start);

        float scale = Random.Range(0.2f, 0.6f);
        transform.localScale = new Vector3(scale, scale, scale);

        float speed = Random.Range(0.7f, 1.3f);
        anim.speed = speed;
    }

    void Update()
    {
        if(anim.GetCurrentAnimatorStateInfo(0).IsName("None"))
        {
            float start = Random.Range(0f, 1f);
            anim.Play("Swim", 0, start);

            float speed = Random.Range(0.7f, 1.3f);
            anim.speed = speed;
        }
    }
}
