/*
 * Exposes public methods that steer the forest cutscene's criminal and play its sounds. Awake
 * looks up the ForestCutscenes component on the root CutsceneManager object, and Stop and SlowDown
 * write that component's criminal fields. The sound methods share one AudioSource and set its
 * pitch before each one-shot.
 */
using UnityEngine;

public class CriminalBehaviour : MonoBehaviour
{
     ForestCutscenes cutscene;
     public GameObject blobShadow;

     float soundPitch;
     private AudioSource audioSource;
     public AudioClip stepSound;
     public AudioClip grassStepSound;
     public AudioClip fallScream;

     private void Awake()
     {
          cutscene = GameObject.Find("/CutsceneManager").GetComponent<ForestCutscenes>();
          audioSource = GetComponent<AudioSource>();
     }
    
     public void Stop()
     {
          cutscene.criminalStop = true;
     }

     public void SlowDown()
     {
          cutscene.criminalSpeed = 0.2f;
     }

     public void TurnOffShadow(){
          blobShadow.SetActive(false);
     }

     public void FootStepSound()
     {
          soundPitch = Random.Range(1f, 1.2f);
          audioSource.pitch = soundPitch;
          audioSource.PlayOneShot(stepSound, 1);
     }

     public void GrassStep()
     {
          soundPitch = Random.Range(0.9f, 1.1f);
          audioSource.pitch = soundPitch;
          audioSource.PlayOneShot(grassStepSound, 1);
     }

     public void FallScream()
     {
          // Pitch is reset here because the step methods leave a random pitch between 0.9 and 1.2
          // on the shared source.
          audioSource.pitch = 1;
          audioSource.PlayOneShot(fallScream, 1);
     }

}
