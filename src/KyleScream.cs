/*
 * Plays a scream clip once per saved progress. The clip plays after four seconds of unpaused time,
 * and the flag is stored in the shared progress data so it never plays again.
 */
using UnityEngine;

public class KyleScream : MonoBehaviour
{
    private float timer;
    private PauzeGame pauze;
    private AudioSource audioSource;
    public AudioClip kyleScream;

    // Start is called before the first frame update
    void Start()
    {
        // `PauzeGame` is read from the same object as the progress manager instance.
        pauze = ProgressManager.instance.GetComponent<PauzeGame>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer stops while the game is paused. For example, two seconds, then a pause, then
        // two more seconds reaches four and plays the clip.
        if(!pauze.pauzed && !ProgressManager.instance.data.kyleScreamDone)
        {
            timer += Time.deltaTime;

            if(timer > 4)
            {
                audioSource.PlayOneShot(kyleScream);
                ProgressManager.instance.data.kyleScreamDone = true;
                timer = 0;
            }
        }
    }
}
