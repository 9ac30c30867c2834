/*
 * Runs the mirror puzzle, which shows a three-digit piano code as fish counts. Start either
 * generates the code once from three distinct digits 1 to 9 and stores it in pianoCode, or decodes
 * the saved one, and enables that many fish in the red, yellow and blue groups. StartInteraction
 * moves the player, swaps cameras and brings the three clusters in one by one. Update then swims
 * each cluster along z and respawns it at a random end, and Action or Cancel during the IdleMirror
 * animation calls StopInteraction. StopInteraction restores the scene, and Ending marks the mirror
 * as checked, moves the enemy and unpauses 1.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreenBathroomMirror : MonoBehaviour
{
    private Transform player;
    private PauzeGame pauze;
    private Animator playerAnim;
    private Settings settings;

    /// <summary>
    /// Clusters move as whole groups; each fish array needs at least nine entries, since
    /// SetCorrectFishActive indexes up to 8.
    /// </summary>
    public GameObject redFishCluster;
    public GameObject yellowFishCluster;
    public GameObject blueFishCluster;
    private int redFishAmount;
    private int yellowFishAmount;
    private int blueFishAmount;
    public GameObject[] redFish;
    public GameObject[] yellowFish;
    public GameObject[] blueFish;
    /// <summary>
    /// Per-cluster speeds in units per second, drawn again from 0.2 to 0.8 on every respawn.
    /// </summary>
    private float redSwimspeed;
    private float yellowSwimspeed;
    private float blueSwimspeed;
    public GameObject backgroundWalls;
    public GameObject backgroundBorders;
    public GameObject gameCamera;
    public GameObject mirrorCamera;
    /// <summary>
    /// True only once StartPositions has brought in all three clusters; it gates the exit keys in
    /// Update.
    /// </summary>
    bool active;

    public Transform enemy;
    MusicPlayer musicPlayer;

    void Start()
    {
        // Looked up by object name, so an object named ScenePersistenceManager must exist when
        // Start runs.
        pauze = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<PauzeGame>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        settings = GameObject.Find("ScenePersistenceManager").gameObject.GetComponent<Settings>();
        player = GameObject.FindWithTag("Player").transform;
        musicPlayer = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        // pianoCode 0 means no code exists yet. The integer Random.Range excludes its upper bound,
        // which gives digits 1 to 9. Example: red 3, yellow 7, blue 5 gives 300 + 70 + 5 = 375. No
        // digit is 0, so a stored code is never 0 and is reused on later loads.
        if (ProgressManager.instance.data.pianoCode == 0)
        {
            redFishAmount = Random.Range(1, 10);
            // Starting each digit equal to an earlier one forces its loop to draw at least once,
            // until the digit differs.
            yellowFishAmount = redFishAmount;
            while (yellowFishAmount == redFishAmount)
            {
                yellowFishAmount = Random.Range(1, 10);
            }
            blueFishAmount = yellowFishAmount;
            while (blueFishAmount == yellowFishAmount || blueFishAmount == redFishAmount)
            {
                blueFishAmount = Random.Range(1, 10);
            }
            ProgressManager.instance.data.pianoCode = redFishAmount * 100 + yellowFishAmount * 10 + blueFishAmount;
        }
        else
        {
            // Decoding 375: 375 / 100 = 3 red, (375 - 300) / 10 = 7 yellow, 375 - 370 = 5 blue.
            redFishAmount = ProgressManager.instance.data.pianoCode / 100;
            yellowFishAmount = (ProgressManager.instance.data.pianoCode - redFishAmount * 100) / 10;
            blueFishAmount = ProgressManager.instance.data.pianoCode - (redFishAmount * 100 + yellowFishAmount * 10);
        }
        // This only enables fish; entries beyond the count stay as they are set in the scene.
        SetCorrectFishActive();
        // On a repeat visit the enemy takes the same position that Ending gives it the first time.
        if (ProgressManager.instance.data.checkedTheMirror)
        {
            enemy.position = new Vector3(-10.52f, -11.2f, -13.87f);
        }
    }

    void Update()
    {
        // A cluster facing y 0 swims toward +z and respawns past -5.6; one facing 180 swims toward
        // -z and respawns past -11.7. From the spawns at -10.73 and -6.5 each pass covers about
        // 5.1 or 5.2 units, roughly 6 to 26 s at the drawn speeds.
        if (redFishCluster.activeSelf)
        {
            if (redFishCluster.transform.eulerAngles.y == 0)
            {
                redFishCluster.transform.position = new Vector3(redFishCluster.transform.position.x, redFishCluster.transform.position.y, redFishCluster.transform.position.z + redSwimspeed * Time.deltaTime);
                if (redFishCluster.transform.position.z > -5.6f)
                {
                    SetRedFishPosition();
                }
            }
            else
            {
                redFishCluster.transform.position = new Vector3(redFishCluster.transform.position.x, redFishCluster.transform.position.y, redFishCluster.transform.position.z - redSwimspeed * Time.deltaTime);
                if (redFishCluster.transform.position.z < -11.7f)
                {
                    SetRedFishPosition();
                }
            }
        }
        // Same motion and respawn rule as the red cluster.
        if (yellowFishCluster.activeSelf)
        {
            if (yellowFishCluster.transform.eulerAngles.y == 0)
            {
                yellowFishCluster.transform.position = new Vector3(yellowFishCluster.transform.position.x, yellowFishCluster.transform.position.y, yellowFishCluster.transform.position.z + yellowSwimspeed * Time.deltaTime);
                if (yellowFishCluster.transform.position.z > -5.6f)
                {
                    SetYellowFishPosition();
                }
            }
            else
            {
                yellowFishCluster.transform.position = new Vector3(yellowFishCluster.transform.position.x, yellowFishCluster.transform.position.y, yellowFishCluster.transform.position.z - yellowSwimspeed * Time.deltaTime);
                if (yellowFishCluster.transform.position.z < -11.7f)
                {
                    SetYellowFishPosition();
                }
            }
        }
        if (blueFishCluster.activeSelf)
        {
            if (blueFishCluster.transform.eulerAngles.y == 0)
            {
                blueFishCluster.transform.position = new Vector3(blueFishCluster.transform.position.x, blueFishCluster.transform.position.y, blueFishCluster.transform.position.z + blueSwimspeed * Time.deltaTime);
                if (blueFishCluster.transform.position.z > -5.6f)
                {
                    SetBlueFishPosition();
                }
            }
            else
            {
                blueFishCluster.transform.position = new Vector3(blueFishCluster.transform.position.x, blueFishCluster.transform.position.y, blueFishCluster.transform.position.z - blueSwimspeed * Time.deltaTime);
                if (blueFishCluster.transform.position.z < -11.7f)
                {
                    SetBlueFishPosition();
                }
            }
        }
        // Exit is accepted only after all clusters have arrived and while the animator is in
        // IdleMirror. GetKey reacts to a held key, not only to a fresh press.
        if (active)
        {
            if (playerAnim.GetCurrentAnimatorStateInfo(0).IsName("IdleMirror"))
            {
                if (Input.GetKey(settings.keys["Action"]) || Input.GetKey(settings.keys["Cancel"]))
                {
                    StopInteraction();
                }
            }
        }
    }

    /// <summary>
    /// Each nested check enables one more entry, so a count of 4 enables indices 0 to 3 and a count
    /// of 9 enables all nine.
    /// </summary>
    private void SetCorrectFishActive()
    {
        if(redFishAmount >= 1)
        {
            redFish[0].SetActive(true);
            if (redFishAmount >= 2)
            {
                redFish[1].SetActive(true);
                if (redFishAmount >= 3)
                {
                    redFish[2].SetActive(true);
                    if (redFishAmount >= 4)
                    {
                        redFish[3].SetActive(true);
                        if (redFishAmount >= 5)
                        {
                            redFish[4].SetActive(true);
                            if (redFishAmount >= 6)
                            {
                                redFish[5].SetActive(true);
                                if (redFishAmount >= 7)
                                {
                                    redFish[6].SetActive(true);
                                    if (redFishAmount >= 8)
                                    {
                                        redFish[7].SetActive(true);
                                        if (redFishAmount >= 9)
                                        {
                                            redFish[8].SetActive(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (yellowFishAmount >= 1)
        {
            yellowFish[0].SetActive(true);
            if (yellowFishAmount >= 2)
            {
                yellowFish[1].SetActive(true);
                if (yellowFishAmount >= 3)
                {
                    yellowFish[2].SetActive(true);
                    if (yellowFishAmount >= 4)
                    {
                        yellowFish[3].SetActive(true);
                        if (yellowFishAmount >= 5)
                        {
                            yellowFish[4].SetActive(true);
                            if (yellowFishAmount >= 6)
                            {
                                yellowFish[5].SetActive(true);
                                if (yellowFishAmount >= 7)
                                {
                                    yellowFish[6].SetActive(true);
                                    if (yellowFishAmount >= 8)
                                    {
                                        yellowFish[7].SetActive(true);
                                        if (yellowFishAmount >= 9)
                                        {
                                            yellowFish[8].SetActive(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        if (blueFishAmount >= 1)
        {
            blueFish[0].SetActive(true);
            if (blueFishAmount >= 2)
            {
                blueFish[1].SetActive(true);
                if (blueFishAmount >= 3)
                {
                    blueFish[2].SetActive(true);
                    if (blueFishAmount >= 4)
                    {
                        blueFish[3].SetActive(true);
                        if (blueFishAmount >= 5)
                        {
                            blueFish[4].SetActive(true);
                            if (blueFishAmount >= 6)
                            {
                                blueFish[5].SetActive(true);
                                if (blueFishAmount >= 7)
                                {
                                    blueFish[6].SetActive(true);
                                    if (blueFishAmount >= 8)
                                    {
                                        blueFish[7].SetActive(true);
                                        if (blueFishAmount >= 9)
                                        {
                                            blueFish[8].SetActive(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Side 0 starts at z -10.73 facing y 0 and swims toward +z; side 1 starts at z -6.5 facing y
    /// 180 and swims toward -z. x and y are drawn again each time.
    /// </summary>
    private void SetRedFishPosition()
    {
        int side = Random.Range(0, 2);
        if (side == 0)
        {
            redFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -10.73f);
            redFishCluster.transform.eulerAngles = new Vector3(0, 0, 0);
            redSwimspeed = Random.Range(0.2f, 0.8f);
        }
        if (side == 1)
        {
            redFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -6.5f);
            redFishCluster.transform.eulerAngles = new Vector3(0, 180, 0);
            redSwimspeed = Random.Range(0.2f, 0.8f);
        }

    }

    /// <summary>
    /// Same placement rule as SetRedFishPosition, applied to the yellow cluster.
    /// </summary>
    private void SetYellowFishPosition()
    {
        int side = Random.Range(0, 2);
        if (side == 0)
        {
            yellowFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -10.73f);
            yellowFishCluster.transform.eulerAngles = new Vector3(0, 0, 0);
            yellowSwimspeed = Random.Range(0.2f, 0.8f);
        }
        if (side == 1)
        {
            yellowFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -6.5f);
            yellowFishCluster.transform.eulerAngles = new Vector3(0, 180, 0);
            yellowSwimspeed = Random.Range(0.2f, 0.8f);
        }
    }

    private void SetBlueFishPosition()
    {
        int side = Random.Range(0, 2);
        if (side == 0)
        {
            blueFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -10.73f);
            blueFishCluster.transform.eulerAngles = new Vector3(0, 0, 0);
            blueSwimspeed = Random.Range(0.2f, 0.8f);
        }
        if (side == 1)
        {
            blueFishCluster.transform.position = new Vector3(Random.Range(-9.9f, -9), Random.Range(-8.4f, -10.4f), -6.5f);
            blueFishCluster.transform.eulerAngles = new Vector3(0, 180, 0);
            blueSwimspeed = Random.Range(0.2f, 0.8f);
        }
    }

    /// <summary>
    /// Clusters appear at 0.1 s, 2.5 s and 4.9 s after the start, and the exit keys work from 5.1
    /// s. Each cluster is placed before it is enabled, so Update's first move uses the new position
    /// and speed.
    /// </summary>
    IEnumerator StartPositions()
    {
        yield return new WaitForSeconds(0.1f);
        SetRedFishPosition();
        redFishCluster.SetActive(true);
        yield return new WaitForSeconds(2.4f);
        SetYellowFishPosition();
        yellowFishCluster.SetActive(true);
        yield return new WaitForSeconds(2.4f);
        SetBlueFishPosition();
        blueFishCluster.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        active = true;
    }

    public void StartInteraction()
    {
        // The collider stays a trigger until Ending restores it. The player is placed at a fixed x
        // and y with this object's z and turned to y -90.
        player.GetComponent<CapsuleCollider>().isTrigger = true;
        player.position = new Vector3(-9.877f, -10.549f, transform.position.z);
        player.eulerAngles =  new Vector3(0, -90, 0);
        playerAnim.SetBool("MirrorInteract", true);
        StartCoroutine(StartPositions());
        gameCamera.SetActive(false);
        mirrorCamera.SetActive(true);
        backgroundWalls.SetActive(false);
        backgroundBorders.SetActive(false);
        print("Mirror interaction Started");
        musicPlayer.PlayMirrorFishMusic();
    }

    public void StopInteraction()
    {
        // Stops StartPositions if it is still running, so no cluster reappears after the reset.
        // Ending is started after this call, so the call cannot cancel it.
        StopAllCoroutines();
        active = false;
        redFishCluster.SetActive(false);
        blueFishCluster.SetActive(false);
        yellowFishCluster.SetActive(false);
        // Clusters are parked at the origin while hidden; StartPositions places them again on the
        // next interaction.
        redFishCluster.transform.position = new Vector3(0, 0, 0);
        yellowFishCluster.transform.position = new Vector3(0, 0, 0);
        blueFishCluster.transform.position = new Vector3(0, 0, 0);
        gameCamera.SetActive(true);
        mirrorCamera.SetActive(false);
        // The exit position differs slightly in x and y from the entry position set in
        // StartInteraction.
        player.position = new Vector3(-9.86f, -10.4455f, transform.position.z);
        playerAnim.SetBool("MirrorInteract", false);
        backgroundWalls.SetActive(true);
        backgroundBorders.SetActive(true);
        StartCoroutine(Ending());
        musicPlayer.FadeOutMusic();
    }

    IEnumerator Ending()
    {
        // Only the first check saves the flag and moves the enemy.
        if (!ProgressManager.instance.data.checkedTheMirror)
        {
            ProgressManager.instance.data.checkedTheMirror = true;
            enemy.position = new Vector3(-10.52f, -11.2f, -13.87f);
        }
        // The collider and the pause are restored after 1.2 s.
        yield return new WaitForSeconds(1.2f);
        player.GetComponent<CapsuleCollider>().isTrigger = false;
        pauze.pauzeOff();
    }
}
