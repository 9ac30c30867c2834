using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LookDownMaze : MonoBehaviour
{
    private Transform player;
    private Animator anim;
    private PauzeGame pauze;
    private Settings settings;
    private ActivateTextAtLine activateText;
    private TextBoxManager textBox;
    private MapMenu map;
    /// <summary>
    /// Scene phase: 0 inactive, 1 waiting for the first key, 2 text shown, 3 ending.
    /// </summary>
    int fase;

    private int weapon;
    private GameObject weapon01;
    private GameObject weapon02;
    private WeaponControl weaponControl;
    private GameObject currentCamera;
    public GameObject myCamera;
    private CapsuleCollider capCol;

    void Start()
    {
        player = GameObject.FindWithTag("Player").transform;
        anim = player.GetComponentInChildren<Animator>();
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        textBox = GameObject.FindWithTag("Player").GetComponentInChildren<TextBoxManager>();
        settings = GameObject.FindWithTag("PersistenceManager").GetComponent<Settings>();
        activateText = GetComponent<ActivateTextAtLine>();
        map = GameObject.FindWithTag("RayCastPoint").GetComponent<Interaction>().mapMenu;
        weaponControl = player.GetComponent<WeaponControl>();
        capCol = player.GetComponent<CapsuleCollider>();
    }

    void Update()
    {
        // While the scene runs, the pause is applied again on any frame where it has been lifted.
        if (fase != 0 && !pauze.pauzed)
        {
            pauze.pauzeOn();
        }

        if (fase == 1)
        {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                activateText.ActivateText();
                fase = 2;
            }
        }
        if (fase == 2 && textBox.currentLine == 448)
        {
            if (Input.GetKeyDown(settings.keys["Action"]) || Input.GetKeyDown(settings.keys["Cancel"]))
            {
                fase = 3;
                anim.SetBool("MazeLook", false);
                StartCoroutine(Ending());
                textBox.currentLine = 385;
            }
        }
    }

    public void Activate()
    {
        capCol.isTrigger = true;
        currentCamera = Camera.main.gameObject;
        currentCamera.SetActive(false);
        myCamera.SetActive(true);
        // x is fixed at 3.4 and z is raised to at least 16.893; y is kept.
        if (player.position.z < 16.893f)
        {
            player.position = new Vector3(3.4f, player.position.y, 16.893f);
        }
        else
        {
            player.position = new Vector3(3.4f, player.position.y, player.position.z);
        }
        player.eulerAngles = new Vector3(0f, -90f, 0f);
        anim.SetBool("MazeLook", true);
        WeaponHolster();
        ProgressManager.instance.data.theMazeFound = true;
        StartCoroutine(WaitToStart());
    }

    /// <summary>
    /// WeaponControl stays disabled until WeaponUnholster runs in Ending.
    /// </summary>
    void WeaponHolster()
    {
        weapon01 = GameObject.FindWithTag("WeaponSlot1");
        weaponControl.leftWeaponHolstered = true;
        weaponControl.enabled = false;
        if (weapon01 == null)
        {
            weapon02 = GameObject.FindWithTag("WeaponSlot2");
            if (weapon02 != null)
            {
                weapon02.SetActive(false);
                weapon = 2;
            }
            else
            {
                weapon = 0;
            }
        }

        else
        {
            weapon01.SetActive(false);
            weapon = 1;
        }
    }

    void WeaponUnholster()
    {
        if (weapon == 1)
        {
            weapon01.SetActive(true);
        }
        if (weapon == 2)
        {
            weapon02.SetActive(true);
        }

        weapon01 = null;
        weapon02 = null;
        weapon = 0;
        weaponControl.leftWeaponHolstered = false;
        weaponControl.enabled = true;
    }

    /// <summary>
    /// Key input is ignored for the first 0.5 s.
    /// </summary>
    IEnumerator WaitToStart()
    {
        yield return new WaitForSeconds(0.5f);
        fase = 1;
    }

    IEnumerator Ending()
    {
        yield return new WaitForSeconds(0.7f);
        // fase goes to 0 first, so Update stops applying the pause again before pauzeOff runs 0.1
        // s later.
        fase = 0;
        WeaponUnholster();
        capCol.isTrigger = false;
        currentCamera.SetActive(true);
        myCamera.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        pauze.pauzeOff();
    }

}
