/*
 * Handles animation events for a character: footstep, knock and fall sounds, plus clearing a
 * prologue follow flag. Update raycasts 5 units down each frame to set groundType from the hit
 * collider's name, and FootStepSound picks its clip from that value. soundPitch is shared state:
 * the sound methods set it and Update copies it onto audioSource.pitch.
 */
using UnityEngine;

public class JeanAnimationEvents : MonoBehaviour
{
    public AudioSource audioSource;

    private RaycastHit currentGround;
    public int groundType; //0=none, 1=wood, 6=dirt, 7=grass leaves, 8=stone

    private float soundPitch;

    public AudioClip woodenGround;
    public AudioClip dirtGround;
    public AudioClip leavesGround;
    public AudioClip stoneGround;

    public AudioClip knockDoor;
    public AudioClip fallImpact;

    void Update()
    {
        // With no hit within 5 units, or a hit on any other collider name, groundType keeps its
        // last value.
        if(Physics.Raycast(transform.position, Vector3.down, out currentGround, 5f))
        {
            if(currentGround.collider.name == "WoodenFloor")
            {
                groundType = 1;
            }
            if (currentGround.collider.name == "DirtGround")
            {
                groundType = 6;
            }
            if (currentGround.collider.name == "GrassLeavesGround")
            {
                groundType = 7;
            }
            if (currentGround.collider.name == "StoneGround")
            {
                groundType = 8;
            }
        }

        //makes sure sound pitch is correct
        if(audioSource.pitch != soundPitch)
        {
            audioSource.pitch = soundPitch;
        }
    }

    public void JumpOffTrain()
    {
        // Requires a root object named IntroCutscene carrying PrologueIntro.
        GameObject.Find("/IntroCutscene").GetComponent<PrologueIntro>().followJean = false;
    }

    public void FootStepSound()
    {
        if(groundType == 1)
        {
            audioSource.PlayOneShot(woodenGround, 0.8f);
        }
        if (groundType == 6)
        {
            audioSource.PlayOneShot(dirtGround, 0.9f);
        }
        if (groundType == 7)
        {
            audioSource.PlayOneShot(leavesGround, 0.75f);
        }
        if (groundType == 8)
        {
            audioSource.PlayOneShot(stoneGround, 1f);
        }

        // The pitch is re-rolled between 0.75 and 1 after the step plays; Update applies it on the
        // next frame.
        soundPitch = Random.Range(0.75f, 1f);
    }

    public void KnockDoor()
    {
        soundPitch = 1f;
        audioSource.PlayOneShot(knockDoor, 1f);
    }

    public void FallImpactSound()
    {
        soundPitch = 1f;
        audioSource.PlayOneShot(fallImpact, 1f);
    }
}
