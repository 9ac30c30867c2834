/*
 * Gives an armored enemy a procedural knock-back wobble on its spine bone, plus sounds with
 * randomized pitch. KnockBack turns this object toward theEnemy, if one is set, and reads the
 * resulting yaw as hitDirection. KnockBackCalculation maps that yaw to per-axis offsets in modify.
 * HitSequence, run from LateUpdate so it acts after animation has posed the bone, adds the offsets
 * to the spine's local quaternion each frame. It moves them toward zero at knockSpeed per second
 * and clears hitActive once the three axis offsets reach zero. Update copies the current spine
 * components plus offsets into rotation.
 */
using UnityEngine;

public class IronArmorKnock : MonoBehaviour
{
     /// <summary>
     /// Needs at least four elements, one per quaternion component, or Update throws.
     /// </summary>
     public float[] rotation;
     public Transform spine;
     /// <summary>
     /// Needs at least four elements. Index 3 is set to zero by both KnockBackCalculation and
     /// HitSequence.
     /// </summary>
     public float[] modify;
     public float hitDirection;
     public bool hitActive;

     public Transform theEnemy;

     /// <summary>
     /// Offset units per second: a 0.25 offset takes about 0.48 s ((0.25 - 0.01) / 0.5) to reach
     /// the snap band.
     /// </summary>
     float knockSpeed = 0.5f;

     public AudioSource audioSource;

     public AudioClip walkSound;
     public AudioClip fallSound;
     public AudioClip standUpSound;
     public AudioClip getHitSound;

     void Start()
     {
          audioSource = GetComponent<AudioSource>();
     }

     void Update()
     {
          rotation[0] = spine.localRotation.x + modify[0];
          rotation[1] = spine.localRotation.y + modify[1];
          rotation[2] = spine.localRotation.z + modify[2];
          rotation[3] = spine.localRotation.w + modify[3];
     }

     void LateUpdate()
     {
          HitSequence();
     }

     void HitSequence()
     {
          if (hitActive)
          {
               spine.localRotation = new Quaternion(spine.localRotation.x + modify[0], spine.localRotation.y + modify[1], spine.localRotation.z + modify[2], spine.localRotation.w + modify[3]);

               // Each axis moves toward zero by knockSpeed * deltaTime and snaps to 0 inside
               // ±0.01. Example: 0.25 at deltaTime 0.02 drops 0.01 per frame.
               if(modify[0] < -0.01f){
                    modify[0] += knockSpeed * Time.deltaTime;
               }
               else if(modify[0] > 0.01f){
                    modify[0] -= knockSpeed * Time.deltaTime;
               }
               else if(modify[0] > -0.01f && modify[0] < 0.01f){
                    modify[0] = 0f;
               }
               if(modify[1] < -0.01f){
                    modify[1] += knockSpeed * Time.deltaTime;
               }
               else if(modify[1] > 0.01f){
                    modify[1] -= knockSpeed * Time.deltaTime;
               }
               else if(modify[1] > -0.01f && modify[1] < 0.01f){
                    modify[1] = 0f;
               }
               if(modify[2] < -0.01f){
                    modify[2] += knockSpeed * Time.deltaTime;
               }
               else if(modify[2] > 0.01f){
                    modify[2] -= knockSpeed * Time.deltaTime;
               }
               else if(modify[2] > -0.01f && modify[2] < 0.01f){
                    modify[2] = 0f;
               }
               modify[3] = 0f;
               // Exact zero is reached only through the snap branches, so this ends the sequence
               // once every axis has settled.
               if(modify[0] == 0f && modify[1] == 0f && modify[2] == 0f){
                    hitActive = false;
               }
          }
     }

     void KnockBackCalculation()
     {
          // hitDirection is a local yaw in degrees (0 to 360) and is split into four sectors
          // around 0, 90, 180 and 270. The narrower 25–65, 115–155, 205–245 and 295–335 windows
          // add a second axis near diagonals. Example: 30 falls in the front sector, giving
          // modify[0] -0.25 and, inside 25–65, modify[2] 0.2. Example: 120 gives modify[0] 0.25
          // and modify[2] 0.2.
          if (hitDirection < 45 && hitDirection > -1 || hitDirection > 315 && hitDirection < 361)
          {
               //modify[0] = hit backward forward
               modify[0] = -0.25f;
               //modify[1] = hit vertical
               modify[1] = Random.Range(-0.2f, 0.2f);
               //modify[2] = hit sideways
               if (hitDirection < 65 && hitDirection > 25)
               {
                    modify[2] = 0.2f;
               }
               else if (hitDirection < 335 && hitDirection > 295)
               {
                    modify[2] = -0.2f;
               }
               else
               {
                    modify[2] = 0f;
               }
               modify[3] = 0f;
          }
          else if (hitDirection < 135 && hitDirection > 45)
          {
               //modify[0] = hit backward forward
               if (hitDirection < 65 && hitDirection > 25)
               {
                    modify[0] = -0.25f;
               }
               else if (hitDirection < 155 && hitDirection > 115)
               {
                    modify[0] = 0.25f;
               }
               else
               {
                    modify[0] = 0f;
               }
               //modify[1] = hit vertical
               modify[1] = Random.Range(-0.2f, 0.2f);
               //modify[2] = hit sideways
               modify[2] = 0.2f;
               modify[3] = 0f;
          }
          else if (hitDirection < 225f && hitDirection > 135f)
          {
               //modify[0] = hit backward forward
               modify[0] = 0.25f;
               //modify[1] = hit vertical
               modify[1] = Random.Range(-0.2f, 0.2f);
               //modify[2] = hit sideways
               if (hitDirection < 155 && hitDirection > 115)
               {
                    modify[2] = 0.2f;
               }
               else if (hitDirection < 245 && hitDirection > 205)
               {
                    modify[2] = -0.2f;
               }
               else
               {
                    modify[2] = 0f;
               }
               modify[3] = 0f;
          }
          else if (hitDirection < 315f && hitDirection > 225f){
               //modify[0] = hit backward forward
               if (hitDirection < 245 && hitDirection > 205)
               {
                    modify[0] = 0.25f;
               }
               else if (hitDirection < 335 && hitDirection > 295)
               {
                    modify[0] = -0.25f;
               }
               else
               {
                    modify[0] = 0f;
               }
               //modify[1] = hit vertical
               modify[1] = Random.Range(-0.2f, 0.2f);
               //modify[2] = hit sideways
               modify[2] = -0.2f;
               modify[3] = 0f;
          }
     }

     public void KnockBack()
     {
          if (theEnemy != null)
          {
               // The forward direction is flattened to yaw only, so hitDirection ignores height
               // differences. With no theEnemy, the existing hitDirection is reused.
               transform.LookAt(theEnemy);
               transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
               Debug.DrawRay(transform.position, transform.forward * 20f, Color.yellow);
               hitDirection = transform.localEulerAngles.y;

          }
          // Offsets are set before hitActive, so the next LateUpdate starts from the new values.
          KnockBackCalculation();            
          hitActive = true;
          HitSound();
     }

     public void WalkSound()
     {
          // PlayOneShot uses the pitch current at the call, so every sound method sets its own
          // random pitch first.
          audioSource.pitch = Random.Range(0.9f, 1.1f);
          audioSource.PlayOneShot(walkSound);
     }

     public void StandUpSound()
     {
          audioSource.pitch = Random.Range(0.9f, 1.1f);
          audioSource.PlayOneShot(standUpSound);
     }

     public void FallSound()
     {
          audioSource.pitch = Random.Range(0.9f, 1.1f);
          audioSource.PlayOneShot(fallSound);
     }

     public void HitSound()
     {
               audioSource.pitch = Random.Range(0.9f, 1.1f);
               audioSource.PlayOneShot(getHitSound);
               print("Played iron armor hit sound");
     }
}
