/*
 * Shows one of two elevator cars at the floor named by saved progress and drives a single ride.
 * Start reads elevatorPos and currentFloor to pick the car, its stop position and its audio
 * source, or blocks the shaft. Update waits until the player's ElevatorInteractWorks animation is
 * 90% done. MoveElevators then moves the car up when elevatorPos is false and down when it is
 * true, while SpeedCalculation speeds it up and, once the main camera changes, slows it down. At
 * the stop the car snaps into place, a click plays and CutsceneNext fires; ElevatorStop then
 * clears the ride and flips elevatorPos.
 */
using UnityEngine;

public class ElevatorManager : MonoBehaviour
{
    private Animator playerAnim;
    private PauzeGame pauze;
    public Transform elevatorRed;
    public Transform elevatorGreen;
    public GameObject blockingCol;
    /// <summary>
    /// Ride phase: 0 idle, 1 accelerating, 2 decelerating after a camera change, 3 arrived and held
    /// until ElevatorStop.
    /// </summary>
    private int movingState;
    private Transform currentElevator;
    private float speed;
    private Camera currentCamera;
    private AudioSource audioSource;
    public AudioClip moveSound;
    public AudioClip stopSound;
    public AudioClip stopClickSound;

    /// <summary>
    /// The thresholds in MoveElevators lie within 0.008 of these heights, and a car that crosses
    /// one is snapped onto the exact stop.
    /// </summary>
    private Vector3 posLow = new Vector3(11.835f, -8.156f, -4.56f);
    private Vector3 posMid = new Vector3(11.835f, -4.225f, -4.56f);
    private Vector3 posHigh = new Vector3(11.835f, 4.233f, -4.56f);

    void Start()
    {
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        pauze = GameObject.FindGameObjectWithTag("PersistenceManager").gameObject.GetComponent<PauzeGame>();
        // With elevatorPos false, floor 0 shows red at posMid, floor -1 shows green at posLow, and
        // floor 2 hides both cars and enables blockingCol. With it true, floor 0 shows green at
        // posMid, floor 2 shows red at posHigh, and floor -1 blocks. Any other floor leaves
        // currentElevator unset.
        if (!ProgressManager.instance.data.elevatorPos)
        {
            if (ProgressManager.instance.data.currentFloor == 0)
            {
                elevatorGreen.gameObject.SetActive(false);
                elevatorRed.position = posMid;
                currentElevator = elevatorRed;
            }
            if (ProgressManager.instance.data.currentFloor == -1)
            {
                elevatorRed.gameObject.SetActive(false);
                elevatorGreen.position = posLow;
                currentElevator = elevatorGreen;
            }
            if (ProgressManager.instance.data.currentFloor == 2)
            {
                blockingCol.SetActive(true);
                elevatorGreen.gameObject.SetActive(false);
                elevatorRed.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ProgressManager.instance.data.currentFloor == 0)
            {
                elevatorRed.gameObject.SetActive(false);
                elevatorGreen.position = posMid;
                currentElevator = elevatorGreen;
            }
            if (ProgressManager.instance.data.currentFloor == 2)
            {
                elevatorGreen.gameObject.SetActive(false);
                elevatorRed.position = posHigh;
                currentElevator = elevatorRed;
            }
            if (ProgressManager.instance.data.currentFloor == -1)
            {
                blockingCol.SetActive(true);
                elevatorGreen.gameObject.SetActive(false);
                elevatorRed.gameObject.SetActive(false);
            }
        }
        // When both cars are hidden, red is inactive, so green's source is taken.
        if (elevatorRed.gameObject.activeSelf)
        {
            audioSource = elevatorRed.GetComponent<AudioSource>();
        }
        else
        {
            audioSource = elevatorGreen.GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("ElevatorInteractWorks"))
        {
            // The movingState == 0 guard makes this fire once per ride; the state stays nonzero
            // until ElevatorStop.
            if (playerAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f && movingState == 0)
            {
                speed = 0;
                // Camera.main is cached here so SpeedCalculation can detect a later camera switch.
                currentCamera = Camera.main;
                movingState = 1;
                audioSource.PlayOneShot(moveSound);
            }
        }
        MoveElevators();
        SpeedCalculation();
    }

    public void MoveElevators()
    {
        if (movingState == 1 || movingState == 2)
        {
            // Example: red rising from posMid (y -4.225) must pass 4.225, about 8.45 units. With
            // no camera change, the 1 s ramp from 0 to 4 covers 2 units and the rest takes about
            // 1.6 s, so the ride lasts about 2.6 s.
            if (!ProgressManager.instance.data.elevatorPos)
            {
                currentElevator.position = new Vector3(currentElevator.position.x, currentElevator.position.y + speed * Time.deltaTime, currentElevator.position.z);

                if (currentElevator == elevatorRed)
                {
                    if (currentElevator.position.y > 4.225f)
                    {
                        currentElevator.position = posHigh;
                        movingState = 3;
                        playerAnim.SetTrigger("CutsceneNext");
                        audioSource.Stop();
                        audioSource.PlayOneShot(stopClickSound);
                    }
                }
                else if (currentElevator == elevatorGreen)
                {
                    if (currentElevator.position.y > -4.22f)
                    {
                        currentElevator.position = posMid;
                        movingState = 3;
                        playerAnim.SetTrigger("CutsceneNext");
                        audioSource.Stop();
                        audioSource.PlayOneShot(stopClickSound);
                    }
                }
            }
            else
            {
                currentElevator.position = new Vector3(currentElevator.position.x, currentElevator.position.y - speed * Time.deltaTime, currentElevator.position.z);

                if (currentElevator == elevatorRed)
                {
                    if (currentElevator.position.y < -4.22f)
                    {
                        currentElevator.position = posMid;
                        movingState = 3;
                        playerAnim.SetTrigger("CutsceneNext");
                        audioSource.Stop();
                        audioSource.PlayOneShot(stopClickSound);
                    }
                }
                else if (currentElevator == elevatorGreen)
                {
                    if (currentElevator.position.y < -8.152f)
                    {
                        currentElevator.position = posLow;
                        movingState = 3;
                        playerAnim.SetTrigger("CutsceneNext");
                        audioSource.Stop();
                        audioSource.PlayOneShot(stopClickSound);
                    }
                }
            }
        }
    }

    public void ElevatorStop()
    {
            movingState = 0;
            // Flipping the flag reverses the direction of the next ride and makes the next Start
            // choose the other layout.
            ProgressManager.instance.data.elevatorPos = !ProgressManager.instance.data.elevatorPos;
    }

    /// <summary>
    /// State 1 adds 4 per second and reaches 4 in about 1 s; one frame may overshoot (3.98 + 4 ×
    /// 0.016 = 4.044) before the else clamps it. State 2 removes 2 per second, so slowing from 4 to
    /// the 0.5 floor takes 1.75 s.
    /// </summary>
    void SpeedCalculation()
    {
        if (movingState == 1)
        {
            if (speed < 4)
            {
                speed += 4 * Time.deltaTime;
            }
            else
            {
                speed = 4;
            }
            // Any change of the main camera is taken as the cue to start slowing down.
            if (Camera.main != currentCamera)
            {
                movingState = 2;
                audioSource.Stop();
                audioSource.PlayOneShot(stopSound);
            }
        }
        if (movingState == 2)
        {
            if (speed > 0.5f)
            {
                speed -= 2 * Time.deltaTime;
            }
            else
            {
                speed = 0.5f;
            }
        }
    }
}
