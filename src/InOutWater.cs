/*
 * Moves the player into or out of water through a pair of animations and snaps the player's
 * position to this edge at set points. `GoInWater` and `GoOutWater` set the animator trigger and
 * raise `active`. `Update` then watches the matching layer-0 state and finishes the move. Going
 * in, the player is lowered once the animation completes. Going out, the player is raised once
 * early in the animation and control is handed back when it completes. Straight edges use fixed z
 * offsets from this transform. `rounded` edges use `Pos`, a point 0.25 forward or back along this
 * object's forward axis, which is refreshed every frame from the player's height.
 */
using UnityEngine;

public class InOutWater : MonoBehaviour
{
    public bool goIntoWater;
    private Transform player;
    private Animator anim;
    private CapsuleCollider playerCol;
    /// <summary>
    /// True for edges that are not axis-aligned. These use the `Pos` point instead of z offsets.
    /// </summary>
    public bool rounded;
    private bool active;
    /// <summary>
    /// Makes sure the exit lift is applied on exactly one frame of the `GoOutWater` animation.
    /// </summary>
    private bool stablize;
    private Vector3 Pos;

    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        anim = player.GetComponentInChildren<Animator>();
        playerCol = player.GetComponent<CapsuleCollider>();
    }

    void Update()
    {
        if (active)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("GoInWater"))
            {
                // A `normalizedTime` above 1 means the state has played through once, so the
                // lowering happens after the dive animation ends.
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
                {
                    active = false;

                    if (!rounded)
                    {
                        // A yaw of exactly 0 uses the +z offset. Any other yaw uses the mirrored
                        // -z offset and a slightly larger drop (1.16 instead of 1.145).
                        if (transform.eulerAngles.y == 0)
                        {
                            player.position = new Vector3(player.position.x, player.position.y - 1.145f, transform.position.z + 0.2f);
                        }
                        else
                        {
                            player.position = new Vector3(player.position.x, player.position.y - 1.16f, transform.position.z - 0.2f);
                        }
                    }
                    else
                    {
                        // `Pos` is recomputed here at +0.25 forward, because the value set at the
                        // end of the last frame was based on the player's height before the drop.
                        Pos = new Ray(transform.position, transform.forward).GetPoint(0.25f);
                        player.position = new Vector3(Pos.x, player.position.y - 1.145f, Pos.z);
                    }

                    anim.SetTrigger("CutsceneNext");
                    // Re-enables the systems that the entry and exit are expected to have
                    // disabled: weapon, movement, interaction, invulnerability and the
                    // trigger-only collider.
                    player.GetComponent<WeaponControl>().disabled = false;
                    player.GetComponent<AlisaMovement>().disabled = false;
                    player.GetComponentInChildren<Interaction>().ActivateInteractionStart();
                    player.GetComponent<AlisaAttributes>().invulnerable = false;
                    playerCol.isTrigger = false;
                }
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("GoOutWater"))
            {
                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0f)
                {
                    // The lift is applied once, between the start of the exit animation and 60% of
                    // its length. For example, a frame at `normalizedTime` 0.3 raises the player
                    // by 1.145 and the `stablize` flag blocks every later frame.
                    if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.6f && !stablize)
                    {
                        stablize = true;
                        if (!rounded)
                        {
                            if (transform.eulerAngles.y == 0)
                            {
                                player.position = new Vector3(player.position.x, player.position.y + 1.145f, transform.position.z + 0.16f);
                            }
                            else
                            {
                                player.position = new Vector3(player.position.x, player.position.y + 1.16f, transform.position.z - 0.16f);
                            }
                        }
                        else
                        {
                            // Uses the `Pos` computed while the player was below -11, which is
                            // 0.25 forward of this transform.
                            player.position = new Vector3(Pos.x, player.position.y + 1.145f, Pos.z);
                        }

                        player.eulerAngles = new Vector3(player.eulerAngles.x, transform.eulerAngles.y, player.eulerAngles.z);
                    }
                }

                if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
                {
                    active = false;
                    player.GetComponent<WeaponControl>().disabled = false;
                    player.GetComponent<AlisaMovement>().disabled = false;
                    player.GetComponentInChildren<Interaction>().ActivateInteractionStart();
                    player.GetComponent<AlisaAttributes>().invulnerable = false;
                    playerCol.isTrigger = false;
                    // Cleared so the next exit can apply its lift again.
                    stablize = false;
                }
            }
        }

        Ray ray = new Ray(transform.position, transform.forward);

        // Below -11 counts as in the water and gets the forward point. Above it gets the point
        // 0.25 behind. At exactly -11, `Pos` keeps its previous value.
        if (player.position.y < -11f)
        {
            Pos = ray.GetPoint(0.25f);
        }
        else if (player.position.y > -11f)
        {
            Pos = ray.GetPoint(-0.25f);
        }
    }

    public void GoInWater()
    {
        anim.SetTrigger("GoInWater");

        if (!rounded)
        {
            if (transform.eulerAngles.y == 0)
            {
                // Moves the player 0.2 to the land side of the edge before diving, the opposite
                // side from where `Update` later places them (+0.2 for yaw 0).
                player.position = new Vector3(player.position.x, player.position.y, transform.position.z - 0.2f);
            }
            else
            {
                player.position = new Vector3(player.position.x, player.position.y, transform.position.z + 0.2f);
            }
        }
        else
        {
            player.position = new Vector3(Pos.x, player.position.y, Pos.z);
        }

        // Only the yaw is copied from this transform, so the player faces along the edge's forward
        // axis.
        player.eulerAngles = new Vector3(player.eulerAngles.x, transform.eulerAngles.y, player.eulerAngles.z);
        active = true;
    }

    public void GoOutWater()
    {
        // The player is not moved here. All repositioning for the exit happens in `Update` during
        // the animation.
        anim.SetTrigger("GoOutWater");
        active = true;
    }
}
