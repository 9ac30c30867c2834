using UnityEngine;
using System.Collections;

/// <summary>
/// Sets the spike state from saved progress when the scene loads. downFromStart flips whether the
/// switch lowers or raises the spikes.
/// </summary>
public class SpikeFence : MonoBehaviour {

    public spikesName whatSpikes;
    public bool downFromStart;

    public enum spikesName
    {
        lowerCorridor,
        GardenSpikes_A,
        GardenSpikes_B,
        GardenSpikes_C
    }

    //alle waarbles
    private Animator anim;
    private BoxCollider boxCol;

    void Start () {
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider>();

        // At 100 times speed the animator reaches the saved state almost at once, so the player
        // does not see the spikes move on load.
        anim.speed = 100f;
        StartCoroutine(SetSpeedNormal());
        //de animatie wordt eerst versneld zodat de spikes meteen in de juiste stand staan, daarna wordt de snelheid weer normaal

        // te houden met keuze waarop de spikes zijn bij het opstarten van het spel. Sommige staan aangezet en worden uitgezet door die, en sommige staan aan het begin uit en sommen verwijderen zichzelf door hun eigen aan of uit
        if (whatSpikes == spikesName.lowerCorridor)
        {
            //als de spikes van zichzelf uit moeten komen
            if (downFromStart == false)
            {
                //als de waterpomp aangezet is gaan de spikes omlaag
                if (ProgressManager.instance.data.waterHolesSwitchOn == true)
                {
                    anim.SetBool("Down", true);

                    //de collider uitzetten zodat de speler erdoor kan
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
                else
                {
                    anim.SetBool("Down", false);
                }
            }
            //als de spikes uit moeten beginnen ga en omhoog moeten komen
            else
            {
                //als de switch is aangezet komen de spikes uit de grond tevoorschijn
                if (ProgressManager.instance.data.waterHolesSwitchOn == true)
                {
                    // Here the collider is turned on again when the spikes are up, which the
                    // garden variants below do not do.
                    anim.SetBool("Down", false);
                    if (boxCol != null)
                    {
                        boxCol.enabled = true;
                    }
                }
                //anders blijven ze onder de grond en staat de collider uit
                else
                {
                   anim.SetBool("Down", true);
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
            }
        }
        else if (whatSpikes == spikesName.GardenSpikes_A)
        {
            //als de spikes van zichzelf uit moeten komen
            if (downFromStart == false)
            {
                //als de switch is aangezet gaan de spikes omlaag
                if (ProgressManager.instance.data.gardenSwitch_A_On == true)
                {
                    anim.SetBool("Down", true);
                    //de collider uitzetten zodat de speler erdoor kan
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
                else
                {
                    anim.SetBool("Down", false);
                }
            }
            //als de spikes uit moeten beginnen ga en omhoog moeten komen
            else
            {
                //als de switch is aangezet komen de spikes uit de grond tevoorschijn
                if (ProgressManager.instance.data.gardenSwitch_A_On == true)
                {
                    // When raised, the garden spikes keep whatever enabled state the collider has
                    // in the scene.
                    anim.SetBool("Down", false);
                }
                //anders blijven ze lekker onder de grond
                else
                {
                    anim.SetBool("Down", true);
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
            }
        }
        else if (whatSpikes == spikesName.GardenSpikes_B)
        {
            //als de spikes van zichzelf uit moeten komen
            if (downFromStart == false)
            {
                //als de switch is aangezet gaan de spikes omlaag
                if (ProgressManager.instance.data.gardenSwitch_B_On == true)
                {
                    anim.SetBool("Down", true);
                    //de collider uitzetten zodat de speler erdoor kan
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
                else
                {
                    anim.SetBool("Down", false);
                }
            }
            //als de spikes uit moeten beginnen ga en omhoog moeten komen
            else
            {
                //als de switch is aangezet komen de spikes uit de grond tevoorschijn
                if (ProgressManager.instance.data.gardenSwitch_B_On == true)
                {
                    anim.SetBool("Down", false);
                }
                //anders blijven ze lekker onder de grond
                else
                {
                    anim.SetBool("Down", true);
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
            }
        }
        else if (whatSpikes == spikesName.GardenSpikes_C)
        {
            //als de spikes van zichzelf uit moeten komen
            if (downFromStart == false)
            {
                //als de switch is aangezet gaan de spikes omlaag
                if (ProgressManager.instance.data.gardenSwitch_C_On == true)
                {
                    anim.SetBool("Down", true);
                    //de collider uitzetten zodat de speler erdoor kan
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
                else
                {
                    anim.SetBool("Down", false);
                }
            }
            //als de spikes uit moeten beginnen ga en omhoog moeten komen
            else
            {
                //als de switch is aangezet komen de spikes uit de grond tevoorschijn
                if (ProgressManager.instance.data.gardenSwitch_C_On == true)
                {
                    anim.SetBool("Down", false);
                }
                //anders blijven ze lekker onder de grond
                else
                {
                    anim.SetBool("Down", true);
                    if (boxCol != null)
                    {
                        boxCol.enabled = false;
                    }
                }
            }
        }
    }

    IEnumerator SetSpeedNormal()
    {
        yield return new WaitForSeconds(0.5f);
        anim.speed = 1f;
    }
}
