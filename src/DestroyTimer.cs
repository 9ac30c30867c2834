/*
 * Destroys its object once destroyTimer reaches destroyTimerMax seconds, 0.25 by default. Plain
 * objects count from the start; shells pick a random clip and a pitch between 0.9 and 1.1 at
 * Start, play that clip on their first particle collision and only then start counting.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
	public float destroyTimer;
    public float destroyTimerMax = 0.25f;
    public AudioSource source;
    public AudioClip[] sound;
    private int soundNumber;
    public int soundAmount;
    private float pitch;
    private bool hit;

    public bool isShell;

    void Start ()
    {
        if (isShell == true)
        {
            source = GetComponent<AudioSource>();
            // The upper bound is excluded, so indices run 0 to soundAmount - 1 and soundAmount
            // must not exceed the sound array's length.
            soundNumber = Random.Range(0, soundAmount);
            pitch = Random.Range(0.9f, 1.1f);
            source.pitch = pitch;
        }
    }

    void Update ()
    {
        if (isShell == false)
        {
            Timer();
        }
        if (hit == true)
        {
            Timer();
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if (isShell == true && hit == false)
        {
            source.PlayOneShot(sound[soundNumber]);
            hit = true;
        }
    }

    void Timer()
    {
        if (destroyTimer < destroyTimerMax)
        {
            destroyTimer = destroyTimer + 1 * Time.deltaTime;
        }
        else if (destroyTimer >= destroyTimerMax)
        {
            Destroy(gameObject);
        }
    }
}
