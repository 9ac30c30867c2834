/*
 * Switches which of up to three light groups is lit when the player enters this trigger. Start
 * leaves only group 2 on. On entry, each set flag (group01, group02, group03) turns its own group
 * on and the others off. Group 3 is optional, and every access to it is null-checked.
 */
using UnityEngine;


public class LightsInHallway01Collider : MonoBehaviour
{



    public GameObject lightGroup01;


    public GameObject lightGroup02;

    public GameObject lightGroup03;


    public bool group01;


    public bool group02;

    public bool group03;

    void Start()
    {

        lightGroup01.SetActive(false);

        lightGroup02.SetActive(true);

        if (lightGroup03 != null)
        {
            lightGroup03.SetActive(false);

        }
    }


    void OnTriggerEnter(Collider player)
    {

        // The flags are checked in the order 1, 2, 3, and each branch overwrites the one before,
        // so if several are set the highest-numbered one wins. Group 3 can only win when it is
        // assigned.
        if (player.tag == "Player")
        {

            if (group01 == true)
            {
                lightGroup01.SetActive(true);
                lightGroup02.SetActive(false);
                if (lightGroup03 != null)
                {
                    lightGroup03.SetActive(false);

                }
            }

            if (player.tag == "Player")
            {

                if (group02 == true)
                {
                    lightGroup01.SetActive(false);
                    lightGroup02.SetActive(true);
                    if (lightGroup03 != null)
                    {
                        lightGroup03.SetActive(false);

                    }
                }
            }


            if (lightGroup03 != null)
            {
                if (player.tag == "Player")
                {

                    if (group03 == true)
                    {

                        lightGroup01.SetActive(false);
                        lightGroup02.SetActive(false);
                        lightGroup03.SetActive(true);
                    }
                }

            }

        }

    }






}
