/*
 * Each frame, copies the saved ammo counts of the two equipped weapon slots into four UI text
 * fields. Update reads slot01Weapon and slot02Weapon from ProgressManager.instance.data. For each
 * recognised weapon code, it writes that weapon's current magazine count and the matching reserve
 * total into the slot's pair of texts. Nothing is cached or changed here, so the display follows
 * whatever other code writes to the saved data. Awake looks up components by tag, so objects
 * tagged "Player" and "PlayerUI" must exist and carry WeaponControl and EquipmentMenuButtons, or
 * the lookup throws.
 */
using UnityEngine;
using UnityEngine.UI;


public class AmmoDisplay : MonoBehaviour
{
    WeaponControl weaponController;
    EquipmentMenuButtons equipment;
    /// <summary>
    /// Slot 1 text fields: the current magazine count and the reserve total. The slot 2 pair below
    /// works the same way. All four must be assigned in the Inspector, since Update writes to them
    /// without null checks.
    /// </summary>
    public Text slot01_MagAmmo;
    public Text slot01_TotalAmmo;

    public Text slot02_MagAmmo;
    public Text slot02_TotalAmmo;
    private void Awake()
    {
        weaponController = GameObject.FindGameObjectWithTag("Player").GetComponent<WeaponControl>();
        equipment = GameObject.FindGameObjectWithTag("PlayerUI").GetComponent<EquipmentMenuButtons>();
    }

    



    // Update is called once per frame
    void Update ()
    {





        // Each weapon code is tested by its own if, once for slot 1 and once for slot 2, so both
        // slots are refreshed every frame. The codes are distinct, so at most one branch fires per
        // slot. A code with no branch here, such as 0 or 3, leaves that slot's texts showing
        // whatever they held last. If both slots hold the same code, both show identical numbers.
        if (ProgressManager.instance.data.slot01Weapon == 1)
        {

            slot01_MagAmmo.text = ProgressManager.instance.data.PPK_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString();



        }

        if (ProgressManager.instance.data.slot02Weapon == 1)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.PPK_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString();

        }


        if (ProgressManager.instance.data.slot01Weapon == 2)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.M1_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString();
        }


        if (ProgressManager.instance.data.slot02Weapon == 2)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.M1_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString();
        }


        // Codes 4 and 6 keep separate magazine counts but read the same reserve, bobShells_Total,
        // so spending that reserve with one changes the total shown for the other.
        if (ProgressManager.instance.data.slot01Weapon == 4)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.blunderbuss_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString();
        }

        if (ProgressManager.instance.data.slot02Weapon == 4)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.blunderbuss_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString();
        }


        // Codes 5 and 8 likewise share hanzRounds_Total as their reserve.
        if (ProgressManager.instance.data.slot01Weapon == 5)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.revolver_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString();
        }

        if (ProgressManager.instance.data.slot02Weapon == 5)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.revolver_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString();
        }

        if (ProgressManager.instance.data.slot01Weapon == 6)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.shotgun_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString();
        }

        if (ProgressManager.instance.data.slot02Weapon == 6)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.shotgun_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.bobShells_Total.ToString();
        }

        if (ProgressManager.instance.data.slot01Weapon == 7)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.crossbow_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.sigwardBolts_Total.ToString();
        }

        if (ProgressManager.instance.data.slot02Weapon == 7)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.crossbow_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.sigwardBolts_Total.ToString();
        }

        if (ProgressManager.instance.data.slot01Weapon == 8)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.rifle_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString();

        }


        if (ProgressManager.instance.data.slot02Weapon == 8)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.rifle_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.hanzRounds_Total.ToString();
        }


        // Code 9 fills the magazine and total fields with traps_Holding and traps_total instead of
        // a magazine count.
        if (ProgressManager.instance.data.slot01Weapon == 9)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.traps_Holding.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.traps_total.ToString();

        }

        if (ProgressManager.instance.data.slot02Weapon == 9)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.traps_Holding.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.traps_total.ToString();
        }

        // Code 10 shares martinShots_Total with code 1 but keeps its own dualPistols_CurrentAmmo.
        if (ProgressManager.instance.data.slot01Weapon == 10)
        {

            slot01_MagAmmo.text = ProgressManager.instance.data.dualPistols_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString();
        }

        if (ProgressManager.instance.data.slot02Weapon == 10)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.dualPistols_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.martinShots_Total.ToString();

        }


        // Code 11 shares luisBullets_Total with code 2.
        if (ProgressManager.instance.data.slot01Weapon == 11)
        {
            slot01_MagAmmo.text = ProgressManager.instance.data.LMG_CurrentAmmo.ToString();
            slot01_TotalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString();

        }

        if (ProgressManager.instance.data.slot02Weapon == 11)
        {
            slot02_MagAmmo.text = ProgressManager.instance.data.LMG_CurrentAmmo.ToString();
            slot02_TotalAmmo.text = ProgressManager.instance.data.luisBullets_Total.ToString();
        }


    }




}
