/*
 * Drives the player character's movement in the physics step. FixedUpdate clears the Rigidbody
 * velocity and moves the object directly with transform.Translate and Rotate. It reads several
 * input axes into inputH and inputV and copies them into Animator parameters. settings.controlType
 * picks one of two schemes: tank steering, where vertical input walks forward or back and
 * horizontal input turns, or a camera-relative scheme, where RotateToPoint turns the body toward
 * the input direction before walking. Tank steering is also used while tankAim is set, and Update
 * refreshes tankAim from the weapon's aim and reload state. Many Animator state tags freeze or
 * override movement, and Update adds a timed half turn for the tank scheme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlisaMovement : MonoBehaviour
{
    private bool sprinting;

    private bool equipM1;
    private bool equipPPK;

    private float timer;

    /// <summary>
    /// When true, FixedUpdate zeroes moveSpeed and inputV for that step, so translation stops even
    /// though input is read again further down.
    /// </summary>
    public bool cantMove;
    /// <summary>
    /// When true, FixedUpdate stops all motion and returns before input reading, the sprint update
    /// and the speed reset.
    /// </summary>
    public bool disabled;

    public bool interacting;

    private Rigidbody alisaBody;
    private WeaponControl weaponControl;

    /// <summary>
    /// Input after mapping, in the range -1 to 1. FixedUpdate writes it and passes it to the
    /// Animator, and other scripts can read it.
    /// </summary>
    public float inputH;
    public float inputV;

    private Animator anim;

    public Transform model;
    public AlisaAnimationEvents animEvents;
    private Interaction interact;

    public bool stopWalk;
    /// <summary>
    /// True while Update spins the body. turnTimer measures how far the turn has gone.
    /// </summary>
    public bool quickTurning;
    private float turnTimer;

    /// <summary>
    /// Stays true after a quick turn starts until the sprint key is released or forward input is
    /// given, so holding the key starts only one turn.
    /// </summary>
    public bool quickTurnButtonLock;

    /// <summary>
    /// Walking speed in units per second. Near its end FixedUpdate sets it to 0.9 for walking or
    /// 2.5 for sprinting, and water lowers it to 0.5.
    /// </summary>
    public float moveSpeed = 0.9f;
    /// <summary>
    /// Tank turn rate in degrees per sixtieth of a second. Ramming lowers it to 1.5, and a ram
    /// attack or the disabled state sets it to 0.
    /// </summary>
    public float rotateSpeed = 3f;

    Settings settings;
    /// <summary>
    /// When true, FixedUpdate returns right after clearing velocity, so no input moves the body.
    /// </summary>
    public bool pushPull;
    AlisaAttributes attributes;

    /// <summary>
    /// Input angle in degrees that last set bodyRotation. With no input it is -9999999, so the next
    /// input always passes the 20-degree test in RotateToPoint.
    /// </summary>
    public float oldRot;
    public float myAngle;
    private float bodyRotation;
    /// <summary>
    /// Its yaw is set to the camera-relative target heading, and FixedUpdate compares the body's
    /// yaw with it to decide whether to walk.
    /// </summary>
    public Transform rotPoint;
    public Transform lookPoint;
    bool tankAim;

    FootSteps footsteps;

    /// <summary>
    /// The objects tagged PersistenceManager and RayCastPoint must already exist when Start runs,
    /// and FootSteps is read from the Animator's object.
    /// </summary>
    void Start()
    {
        anim = model.GetComponent<Animator>();
        alisaBody = GetComponent<Rigidbody>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        weaponControl = gameObject.GetComponent<WeaponControl>();
        interact = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>();
        attributes = GetComponent<AlisaAttributes>();
        footsteps = anim.GetComponent<FootSteps>();
    }

    void Update()
    {
        // While any of these states plays, the quick turn neither starts nor advances, and tankAim
        // keeps its last value.
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("HeavyImpact") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Heal") ||
            anim.GetCurrentAnimatorStateInfo(0).IsName("Magic") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Placing") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Interact"))
        {
            return;
        }

        // old version of rotation using sprint input, activated in legacy control type

        if (inputV < -0.1f && Input.GetKeyDown(settings.keys["Sprint"]) && !quickTurning && !weaponControl.isAiming && !quickTurnButtonLock && !settings.controlType)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Slide"))
            {
                return;
            }
            // A quick turn starts only when backing up (inputV below -0.1) on the frame sprint is
            // pressed, without aiming, with the lock released and with controlType false.
            quickTurning = true;
            quickTurnButtonLock = true;
        }

        if (quickTurning)
        {
            // The timer grows by 100 per second, so it reaches 23 after 0.23 s. At 782.64 degrees
            // per second that comes to about 180 degrees.
            transform.Rotate(0, 782.64f * Time.deltaTime, 0);
            turnTimer += 100f * Time.deltaTime;
            transform.Translate(Vector3.forward * 0f);
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);

            if (turnTimer >= 23f)
            {
                quickTurning = false;
                turnTimer = 0f;
            }
        }

        if (Input.GetKeyUp(settings.keys["Sprint"]) || inputV > 0)
        {
            // Releasing sprint or pushing forward lets the next quick turn start.
            quickTurnButtonLock = false;
        }

        // tank type strafe during weapon use

        if (weaponControl.isAiming || weaponControl.isReloading)
        {
            tankAim = true;
        }
        else
        {
            tankAim = false;
        }
    }

    void FixedUpdate()
    {
        // All motion goes through the transform, so velocity is cleared every step to keep physics
        // from carrying the body on its own.
        alisaBody.velocity = Vector3.zero;

        // disable movement while the boss sequence is active

        if (ProgressManager.instance.data.boss04Active)
        {
            // Returning here also skips the sprint and moveSpeed updates at the end of the method.
            return;
        }
    
        // disable movement if anims set

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") || anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Heal") || ((anim.GetCurrentAnimatorStateInfo(0).IsName("Magic") || anim.GetCurrentAnimatorStateInfo(0).IsTag("Placing")) && !anim.IsInTransition(0))
            )
        {
            // Magic and Placing block only after the Animator has finished blending into them,
            // while Swap, SwapHold and Heal block at once.
            return;
        }
        if (pushPull)
        {
            return;
        }

        // freeze movement and animations

        if (cantMove || attributes.jumpState != 0 || anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Shoot") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Charge") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Block") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Impact") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Swap") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("SwapHold") ||
            anim.GetCurrentAnimatorStateInfo(0).IsTag("Heal")
            
            )
        {

            // Any jump state other than 0 also freezes. Input is read again below, so a zero
            // moveSpeed keeps those Translate calls from moving the body this step. moveSpeed is
            // set again at the end of the method.
            sprinting = false;
            moveSpeed = 0;
            inputV = 0;
            transform.Translate(Vector3.forward * 0f);
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
        }
        else if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming"))
        {
            rotateSpeed = 3f;
        }

        // if ramming

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming"))
        {
            float alisaRamSpeed;
            // groundType 10 uses the slower ram speed. At a 0.02 s step that is 0.03 units instead
            // of 0.064.
            if (footsteps.groundType == 10)
            {
                alisaRamSpeed = 1.5f * 1;
            }
            else
            {
                alisaRamSpeed = 3.2f * 1;
            }

            moveSpeed = 0;
            inputV = 0;
            transform.Translate(Vector3.forward * alisaRamSpeed * Time.fixedDeltaTime);
            alisaBody.velocity = Vector3.zero;
            // Steering is cut to half the default while ramming.
            rotateSpeed = 1.5f;
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
        }
        else if (anim.GetCurrentAnimatorStateInfo(0).IsTag("RamAttack") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8f)
        {
            // A ram attack pushes forward at 2 units per second only for the first 80 percent of
            // its clip, and it blocks turning.
            moveSpeed = 0;
            inputV = 0;
            transform.Translate(Vector3.forward * 2f * Time.fixedDeltaTime);
            alisaBody.velocity = Vector3.zero;
            rotateSpeed = 0f;
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
        }
        else
        {
            rotateSpeed = 3f;
        }

        // if using stationary machines

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Interact"))
        {
            // Follows the Interact tag on every step that reaches this point, and other scripts
            // can read it.
            interacting = true; 
        }
        else
        {
            interacting = false;
        }

        if (disabled)
        {
            // Disabled stops all motion and returns before input reading, the sprint update and
            // the speed reset.
            sprinting = false;
            moveSpeed = 0;
            rotateSpeed = 0;
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
            transform.Translate(Vector3.forward * 0f);
            transform.Rotate(0, 0 * rotateSpeed, 0);
            alisaBody.velocity = Vector3.zero;

            return;
        }
        if (interacting && disabled)
        {
            sprinting = false;
            moveSpeed = 0;
            rotateSpeed = 0;
            anim.SetFloat("inputV", 0);
            anim.SetFloat("inputH", 0);
            anim.SetBool("sprinting", false);
            transform.Translate(Vector3.forward * 0f);
            transform.Rotate(0, 0 * rotateSpeed, 0);
            alisaBody.velocity = Vector3.zero;
            return;
        }

        if (stopWalk)
        {
            transform.Translate(Vector3.forward * 0f);
        }

        // if hit and slide input disabled

        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Hit"))
        {
            // stopWalk is set before both schemes check it, so a Hit state blocks input reading in
            // this same step.
            stopWalk = true;
        }
        else
        {
            stopWalk = false;
        }

        // new control input system

        if (!settings.controlType || tankAim)
        {
            // Sliding, aim-towards and auto-aim lock skip this block. inputH and inputV keep their
            // last values, but no Translate or Rotate runs.
            if (!stopWalk && !animEvents.sliding && !weaponControl.aimTowards && !weaponControl.autoAimLock)
            {
                // swap inputs if invert is set

                if (settings.horizontalAxis > 0)
                {
                    // The custom axes snap to plus or minus 1 beyond 0.5. A negative
                    // horizontalAxis or verticalAxis setting swaps which side gives +1. Values
                    // between 0.2 and 0.5 leave the previous input in place.
                    if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                    {
                        inputH = 1f;
                    }

                    if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                    {
                        inputH = -1f;
                    }
                }
                if (settings.verticalAxis > 0)
                {
                    if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                    {
                        inputV = 1f;
                    }

                    if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                    {
                        inputV = -1f;
                    }
                }

                if (settings.horizontalAxis < 0)
                {
                    if (Input.GetAxis(settings.customHorizontalAxis) < -0.5f)
                    {
                        inputH = 1f;
                    }

                    if (Input.GetAxis(settings.customHorizontalAxis) > 0.5f)
                    {
                        inputH = -1f;
                    }
                }
                if (settings.verticalAxis < 0)
                {
                    if (Input.GetAxis(settings.customVerticalAxis) < -0.5f)
                    {
                        inputV = 1f;
                    }

                    if (Input.GetAxis(settings.customVerticalAxis) > 0.5f)
                    {
                        inputV = -1f;
                    }
                }

                // alt keyboard inputs

                if (settings.keyboardAlt > 0)
                {
                    // Alternate keyboard axes are copied as analog values beyond plus or minus
                    // 0.1.
                    if (Input.GetAxis("Horizontal_WASD") < -0.1f)
                    {
                        inputH = Input.GetAxis("Horizontal_WASD");
                    }
                    if (Input.GetAxis("Horizontal_WASD") > 0.1f)
                    {
                        inputH = Input.GetAxis("Horizontal_WASD");
                    }

                    if (Input.GetAxis("Vertical_WASD") < -0.1f)
                    {
                        inputV = Input.GetAxis("Vertical_WASD");
                    }
                    if (Input.GetAxis("Vertical_WASD") > 0.1f)
                    {
                        inputV = Input.GetAxis("Vertical_WASD");
                    }
                }

                if (settings.keyboardAlt < 0)
                {
                    if (Input.GetAxis("Horizontal_ZQSD") < -0.1f)
                    {
                        inputH = Input.GetAxis("Horizontal_ZQSD");
                    }
                    if (Input.GetAxis("Horizontal_ZQSD") > 0.1f)
                    {
                        inputH = Input.GetAxis("Horizontal_ZQSD");
                    }

                    if (Input.GetAxis("Vertical_ZQSD") < -0.1f)
                    {
                        inputV = Input.GetAxis("Vertical_ZQSD");
                    }
                    if (Input.GetAxis("Vertical_ZQSD") > 0.1f)
                    {
                        inputV = Input.GetAxis("Vertical_ZQSD");
                    }
                }

                // The standard axes are checked last, so they win when several sources are active.
                if (Input.GetAxis("Horizontal") > 0.1f)
                {
                    inputH = Input.GetAxis("Horizontal");
                }
                if (Input.GetAxis("Horizontal") < -0.1f)
                {
                    inputH = Input.GetAxis("Horizontal");
                }


                if (Input.GetAxis("Vertical") > 0.1f)
                {
                    inputV = Input.GetAxis("Vertical");
                }
                if (Input.GetAxis("Vertical") < -0.1f)
                {
                    inputV = Input.GetAxis("Vertical");
                }

                // null input resets

                if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) < 0.2f && Input.GetAxis(settings.customHorizontalAxis) > -0.2f && settings.keyboardAlt == 0 ||
                    Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Horizontal") == 0 && settings.keyboardAlt > 0 ||
                    Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Horizontal") == 0 && settings.keyboardAlt < 0
                    )
                {
                    // Input clears only when every source for the active layout is idle. The
                    // custom axis counts as idle inside plus or minus 0.2 and is checked only when
                    // keyboardAlt is 0. For example, a custom axis at 0.3 keeps the previous value
                    // of 1, and 0.1 clears it.
                    inputH = 0;
                }
                if (Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customVerticalAxis) < 0.2f && Input.GetAxis(settings.customVerticalAxis) > -0.2f && settings.keyboardAlt == 0 ||
                   Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Vertical") == 0 && settings.keyboardAlt > 0 ||
                   Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Vertical") == 0 && settings.keyboardAlt < 0)
                {
                    inputV = 0;
                }

                anim.SetFloat("inputH", inputH);
                anim.SetFloat("inputV", inputV);

                anim.SetBool("sprinting", sprinting);

                if (inputV > 0)
                {
                    // Example: inputV 1, moveSpeed 0.9 and a 0.02 s step move the body 0.018 units
                    // forward. Negative inputV moves it back the same way.
                    transform.Translate(Vector3.forward * inputV * moveSpeed * Time.fixedDeltaTime);
                    alisaBody.velocity = Vector3.zero;          
                    

                }
                if (inputV < 0)
                {
                    transform.Translate(Vector3.forward * inputV * moveSpeed * Time.fixedDeltaTime);
                    alisaBody.velocity = Vector3.zero;
                    
                }
                if (inputH > 0)
                {
                    // rotateSpeed 3 with inputH 1 turns 3 × 0.02 × 60 = 3.6 degrees per 0.02 s
                    // step, which is 180 degrees per second.
                    transform.Rotate(0, inputH * rotateSpeed * Time.fixedDeltaTime * 60, 0);
                    alisaBody.velocity = Vector3.zero;
                }
                if (inputH < 0)
                {
                    transform.Rotate(0, inputH * rotateSpeed * Time.fixedDeltaTime * 60, 0);
                    alisaBody.velocity = Vector3.zero;
                }
            }
            else if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming"))
            {
                rotateSpeed = 3f;
            }
        }
        else if (settings.controlType && !tankAim && !weaponControl.aimTowards && !weaponControl.autoAimLock)
        {
            // Raw axis values are used here, with no snapping, and any nonzero value counts. The
            // later source still wins.
            if (!stopWalk && !animEvents.sliding)
            {
                if (settings.horizontalAxis > 0 && Input.GetAxis(settings.customHorizontalAxis) != 0)
                {
                    inputH = Input.GetAxis(settings.customHorizontalAxis);
                }
                if (settings.verticalAxis > 0 && Input.GetAxis(settings.customVerticalAxis) != 0)
                {
                    inputV = Input.GetAxis(settings.customVerticalAxis);
                }

                if (settings.horizontalAxis < 0 && Input.GetAxis(settings.customHorizontalAxis) != 0)
                {
                    inputH = -Input.GetAxis(settings.customHorizontalAxis);
                }
                if (settings.verticalAxis < 0 && Input.GetAxis(settings.customVerticalAxis) != 0)
                {
                    inputV = -Input.GetAxis(settings.customVerticalAxis);
                }

                // alt keyboard inputs

                if (settings.keyboardAlt > 0)
                {
                    if (Input.GetAxis("Horizontal_WASD") != 0)
                    {
                        inputH = Input.GetAxis("Horizontal_WASD");
                    }

                    if (Input.GetAxis("Vertical_WASD") != 0)
                    {
                        inputV = Input.GetAxis("Vertical_WASD");
                    }
                }

                if (settings.keyboardAlt < 0)
                {
                    if (Input.GetAxis("Horizontal_ZQSD") != 0)
                    {
                        inputH = Input.GetAxis("Horizontal_ZQSD");
                    }

                    if (Input.GetAxis("Vertical_ZQSD") != 0)
                    {
                        inputV = Input.GetAxis("Vertical_ZQSD");
                    }
                }

                if (Input.GetAxis("Horizontal") > 0.1f)
                {
                    inputH = Input.GetAxis("Horizontal");
                }
                if (Input.GetAxis("Horizontal") < -0.1f)
                {
                    inputH = Input.GetAxis("Horizontal");
                }


                if (Input.GetAxis("Vertical") > 0.1f)
                {
                    inputV = Input.GetAxis("Vertical");
                }
                if (Input.GetAxis("Vertical") < -0.1f)
                {
                    inputV = Input.GetAxis("Vertical");
                }

                if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis(settings.customHorizontalAxis) < 0.2f && Input.GetAxis(settings.customHorizontalAxis) > -0.2f && settings.keyboardAlt == 0 ||
                    Input.GetAxis("Horizontal_WASD") == 0 && Input.GetAxis("Horizontal") == 0 && settings.keyboardAlt > 0 ||
                   Input.GetAxis("Horizontal_ZQSD") == 0 && Input.GetAxis("Horizontal") == 0 && settings.keyboardAlt < 0)
                {
                    inputH = 0;
                }
                if (Input.GetAxis("Vertical") == 0 && Input.GetAxis(settings.customVerticalAxis) < 0.2f && Input.GetAxis(settings.customVerticalAxis) > -0.2f && settings.keyboardAlt == 0 ||
                    Input.GetAxis("Vertical_WASD") == 0 && Input.GetAxis("Vertical") == 0 && settings.keyboardAlt > 0 ||
                    Input.GetAxis("Vertical_ZQSD") == 0 && Input.GetAxis("Vertical") == 0 && settings.keyboardAlt < 0)
                {
                    inputV = 0;
                }
                // if no input stand still
                if (inputH == 0 && inputV == 0)
                {
                    transform.Translate(Vector3.forward * 0f);
                    // The sentinel makes RotateToPoint work out a fresh heading on the next input.
                    oldRot = -9999999f;
                    inputV = 0;
                    anim.SetFloat("inputH", 0);
                    anim.SetFloat("inputV", 0);
                    anim.SetBool("sprinting", sprinting);
                }
                else
                {
                    // The body walks only once its yaw is within 45 degrees of rotPoint, so a
                    // sharp change of direction turns on the spot first. While walking, the
                    // Animator gets full forward input whatever the stick magnitude.
                    RotateToPoint();
                    if (Mathf.DeltaAngle(transform.eulerAngles.y, rotPoint.eulerAngles.y) < 45 && Mathf.DeltaAngle(transform.eulerAngles.y, rotPoint.eulerAngles.y) > -45)
                    {
                        transform.Translate(Vector3.forward * moveSpeed * Time.fixedDeltaTime); 

                        anim.SetFloat("inputH", 0);
                        anim.SetFloat("inputV", 1);
                    }
                    else
                    {
                        transform.Translate(Vector3.forward * 0f);
                    }
                    anim.SetBool("sprinting", sprinting);
                }
            }
            else if (!anim.GetCurrentAnimatorStateInfo(0).IsTag("Ramming"))
            {
                rotateSpeed = 3f;
            }

        }


        // Sprint is updated only when neither slot value equals 11, or when superStrength is set.
        // Otherwise sprinting keeps its previous value. Tank control needs forward input above
        // 0.5, while the camera-relative scheme accepts any input.
        if (ProgressManager.instance.data.slot03Dress != 11 || ProgressManager.instance.data.superStrength)
        {
            if (ProgressManager.instance.data.slot01Weapon != 11 || ProgressManager.instance.data.superStrength)
            {
                if (!settings.controlType)
                {
                    if (Input.GetKey(settings.keys["Sprint"]) && inputV > 0.5)
                    {
                        sprinting = true;
                    }
                    else
                    {
                        sprinting = false;
                    }
                }
                else
                {
                    if (Input.GetKey(settings.keys["Sprint"]) && (inputV != 0 || inputH != 0))
                    {
                        sprinting = true;
                    }
                    else
                    {
                        sprinting = false;
                    }
                }


            }
        }

        if (sprinting)
        {
            // At a 0.02 s step this is 0.05 units, against 0.018 when walking.
            moveSpeed = 2.5f;
        }
        else
        {
            moveSpeed = 0.9f;
        }

        ChangeGunPose();

        // WaterSlowWalk runs last, so its slower speed and sprint cancel override the values set
        // just above.
        WaterSlowWalk();
    }


    void RotateToPoint()
    {
        
        // Heading in degrees from forward. For example, inputH 1 and inputV 0 give 90, and inputV
        // -1 with no horizontal input gives 180.
        myAngle = Mathf.Atan2(inputH, inputV) * Mathf.Rad2Deg;


        // The +30 terms cancel, so the heading changes only when the new angle differs from oldRot
        // by more than 20 degrees.
        if (myAngle + 30 > oldRot + 30 + 20 || myAngle + 30 < oldRot + 30 - 20)
        {
            // Adding the camera's yaw makes the input direction relative to the view.
            bodyRotation = myAngle + Camera.main.transform.eulerAngles.y;

            oldRot = myAngle;
        }
        rotPoint.eulerAngles = new Vector3(0, bodyRotation, 0); 

        // The factor 15 × 0.02 gives 0.3, so each step covers 30 percent of the remaining turn
        // toward lookPoint.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookPoint.transform.rotation, 15 * Time.fixedDeltaTime);
        // Pitch and roll are zeroed so the body stays upright.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    
    }
  

    public void HitStagger()
    {
        // Starts Stagger and returns at once.
        StartCoroutine(Stagger());
    }

   

    void ChangeGunPose()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {
            // This runs from FixedUpdate, so Time.deltaTime is the fixed step here. After 25 s in
            // Idle, AltIdle fires and the count restarts.
            timer += Time.deltaTime;
            if (timer >= 25)
            {
                anim.SetTrigger("AltIdle");
                timer = 0f;
            }
        }
        else   
        {
            if (timer != 0)
            {
                timer = 0;
            }
            // Clearing the trigger outside Idle keeps a pending AltIdle from firing later.
            anim.ResetTrigger("AltIdle");
        }
    }

    void WaterSlowWalk()
    {
        if (attributes.waterWalkSlow)
        {
            // Overrides the speed FixedUpdate just set, for this step.
            moveSpeed = 0.5f;

            sprinting = false;
        }
    }

    IEnumerator Stagger()
    {
        // Sets moveSpeed to 0.2, then waits 0.36 s without changing anything more. FixedUpdate
        // also sets moveSpeed at the end of every step it completes.
        moveSpeed = 0.2f;
        yield return new WaitForSeconds(0.36f);
    }





    // anim events

    public void LMG_ShootSlide()
    {
        // Animation event. Each call moves the body back by 0.12 times the fixed step, for example
        // 0.0024 units at 0.02 s, and clears velocity.
        transform.Translate(Vector3.forward * -0.12f * Time.fixedDeltaTime);
        alisaBody.velocity = Vector3.zero;
    }

    public void HeavyBlockBackSlide()
    {
        // The same backward nudge at 0.65, which is 0.013 units per call at a 0.02 s step.
        transform.Translate(Vector3.forward * -0.65f * Time.fixedDeltaTime);
        alisaBody.velocity = Vector3.zero;
    }
}
