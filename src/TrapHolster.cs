/*
 * Shows or hides the two trap objects carried by the player so they match the trap counts in
 * ProgressManager. This happens only when slot01Weapon or slot02Weapon equals 9, and slot 1 is
 * checked first and wins. While that weapon is drawn, the visible count follows traps_total.
 * Otherwise it follows traps_total plus traps_Holding. Each Update then calls SceneChecks, which
 * returns spent traps to traps_total once a different scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrapHolster : MonoBehaviour
{
    /// <summary>
    /// traps[0] shows for a count of 1 or more, and traps[1] only for a count of 2.
    /// </summary>
    public GameObject[] traps; // The two traps to hold

    WeaponControl weapon;

    /// <summary>
    /// Index 0 is the slot-1 weapon, drawn when weaponSwitched is false. Index 1 is the slot-2
    /// weapon, drawn when it is true.
    /// </summary>
    public GameObject[] weaponSlot; // weaponslots

    /// <summary>
    /// Scene in which spent traps were last returned, or the scene recorded by SetScene.
    /// </summary>
    Scene lastScene;

    // Start is called before the first frame update
    void Start()
    {
        weapon = GameObject.FindWithTag("Player").GetComponent<WeaponControl>();
    }

    // Update is called once per frame
    void Update()
    {
        // De wapens zelf staan in het array: weaponSlot

        // WAPEN 1.
        if (ProgressManager.instance.data.slot01Weapon == 9) // iS weapon slot 1 de weapon met de traps?
        {
            // Drawn-weapon case: the count shown is traps_total alone.
            if (!weapon.weaponSwitched && weaponSlot[0].activeSelf) // Is WeaponSlot[0] the active weapon? ja? fijn!
            {
                if (ProgressManager.instance.data.traps_total == 2) // totaal 2?
                {
                    if (!traps[0].activeSelf)
                        traps[0].SetActive(true);

                    if (!traps[1].activeSelf)
                        traps[1].SetActive(true);
                }
                else if (ProgressManager.instance.data.traps_total == 1) // totaal 1?
                {
                    if (!traps[0].activeSelf)
                        traps[0].SetActive(true);

                    if (traps[1].activeSelf)
                        traps[1].SetActive(false);
                }
                else if (ProgressManager.instance.data.traps_total == 0) // totaal 0?
                {
                    if (traps[0].activeSelf)
                        traps[0].SetActive(false);

                    if (traps[1].activeSelf)
                        traps[1].SetActive(false);
                }
            }
            else if (ProgressManager.instance.data.traps_total == 2 && ProgressManager.instance.data.traps_Holding == 0) 
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (!traps[1].activeSelf)
                    traps[1].SetActive(true);
            }
            else if (ProgressManager.instance.data.traps_total == 1 && ProgressManager.instance.data.traps_Holding == 1)
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (!traps[1].activeSelf)
                    traps[1].SetActive(true);
            }

            else if ((ProgressManager.instance.data.traps_total == 0 && ProgressManager.instance.data.traps_Holding == 1) || 
                     ProgressManager.instance.data.traps_total == 1 && ProgressManager.instance.data.traps_Holding == 0)
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (traps[1].activeSelf)
                    traps[1].SetActive(false);
            }

            else if (ProgressManager.instance.data.traps_total == 0 && ProgressManager.instance.data.traps_Holding == 0)
            {
                if (traps[0].activeSelf)
                    traps[0].SetActive(false);

                if (traps[1].activeSelf)
                    traps[1].SetActive(false);
            }
        }
        // WAPEN 2.
        else if (ProgressManager.instance.data.slot02Weapon == 9) // zelfde geld als hierboven
        {
            // Mirrors the slot-1 logic, but the weapon counts as drawn only when weaponSwitched is
            // true and weaponSlot[1] is active.
            if (weapon.weaponSwitched && weaponSlot[1].activeSelf)
            {
                if (ProgressManager.instance.data.traps_total == 2) // totaal 2?
                {
                    if (!traps[0].activeSelf)
                        traps[0].SetActive(true);

                    if (!traps[1].activeSelf)
                        traps[1].SetActive(true);
                }
                else if (ProgressManager.instance.data.traps_total == 1) // totaal 1?
                {
                    if (!traps[0].activeSelf)
                        traps[0].SetActive(true);

                    if (traps[1].activeSelf)
                        traps[1].SetActive(false);
                }
                else if (ProgressManager.instance.data.traps_total == 0) // totaal 0?
                {
                    if (traps[0].activeSelf)
                        traps[0].SetActive(false);

                    if (traps[1].activeSelf)
                        traps[1].SetActive(false);
                }
            }
            else if (ProgressManager.instance.data.traps_total == 2 && ProgressManager.instance.data.traps_Holding == 0)
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (!traps[1].activeSelf)
                    traps[1].SetActive(true);
            }
            else if (ProgressManager.instance.data.traps_total == 1 && ProgressManager.instance.data.traps_Holding == 1)
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (!traps[1].activeSelf)
                    traps[1].SetActive(true);
            }

            else if ((ProgressManager.instance.data.traps_total == 0 && ProgressManager.instance.data.traps_Holding == 1) ||
                     ProgressManager.instance.data.traps_total == 1 && ProgressManager.instance.data.traps_Holding == 0)
            {
                if (!traps[0].activeSelf)
                    traps[0].SetActive(true);

                if (traps[1].activeSelf)
                    traps[1].SetActive(false);
            }

            else if (ProgressManager.instance.data.traps_total == 0 && ProgressManager.instance.data.traps_Holding == 0)
            {
                if (traps[0].activeSelf)
                    traps[0].SetActive(false);

                if (traps[1].activeSelf)
                    traps[1].SetActive(false);
            }
        }

        SceneChecks(); // dit deel geeft gebruikte traps terug in een nieuw scherm
    }

    /// <summary>
    /// For example, with trapsSpent 2 and traps_total 0, entering a scene different from lastScene
    /// makes the total 2, sets spent to 0 and records the new scene.
    /// </summary>
    void SceneChecks()
    {
        // Hebben we een val gebruikt sinds laatste keer we in een ander scherm waren?
        // geef ze dan terug aan de player als die in een nieuw scherm is

        if (ProgressManager.instance.data.trapsSpent > 0)
        {
            // lastScene moves only when a refund happens. Traps spent in a scene that was never
            // recorded are therefore returned at once in that same scene unless SetScene recorded
            // it first.
            if (SceneManager.GetActiveScene() != lastScene) // als huidige scene NIET de laatste scene is === in een nieuw scherm
            {
                ProgressManager.instance.data.traps_total += ProgressManager.instance.data.trapsSpent;

                lastScene = SceneManager.GetActiveScene();
                ProgressManager.instance.data.trapsSpent = 0;
            }
        }
    }

    /// <summary>
    /// Records the active scene, so spent traps are held until a different scene becomes active.
    /// </summary>
    public void SetScene()
    {
        lastScene = SceneManager.GetActiveScene();
    }
}
