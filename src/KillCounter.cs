/*
 * Gives out rewards based on the kill total stored in ProgressManager.instance.data. Each call to
 * Count raises that total, tells AchievementManager when one exists, then checks the new total
 * against a fixed list of milestones and adds one unit to a single stock field. Some milestones
 * depend on the total alone and others also on the exact value of shopUnlocks.
 */
using UnityEngine;

public class KillCounter : MonoBehaviour {
    /// <summary>
    /// Count expects ProgressManager.instance to be set, because it is read without a null check.
    /// AchievementManager is optional and is skipped when absent.
    /// </summary>
    public void Count()
    {
        // The increment comes first, so each milestone below is compared against the total
        // including this kill. For example, the third call on a counter that starts at 0 reaches 3
        // and grants martinAmmoStock.
        ProgressManager.instance.data.killCount++;
        if (AchievementManager.instance != null)
        {
            AchievementManager.instance.SlayerOfDolls();
        }

        // Each kill total in this chain appears in only one branch, so at most one stock grows per
        // call and the branch order does not change results. A repeated total would leave the
        // later branch unreachable.
        if (ProgressManager.instance.data.killCount == 3)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 5)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 1 & ProgressManager.instance.data.killCount == 6)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 7)
        {
            ProgressManager.instance.data.bobAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 2 & ProgressManager.instance.data.killCount == 12)
        {
            ProgressManager.instance.data.hanzAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 10)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 11)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 18)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 15)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 1 & ProgressManager.instance.data.killCount == 16)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 17)
        {
            ProgressManager.instance.data.bobAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 2 & ProgressManager.instance.data.killCount == 22)
        {
            ProgressManager.instance.data.hanzAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 20)
        {
            // With 30 and 40 below, this grants healItemStock at 20, 30 and 40, on top of the
            // grants at 5, 11, 15, 25, 35 and 45.
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 30)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 40)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 23)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 25)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 1 & ProgressManager.instance.data.killCount == 26)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 27)
        {
            ProgressManager.instance.data.bobAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 2 & ProgressManager.instance.data.killCount == 32)
        {
            ProgressManager.instance.data.hanzAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 33)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 35)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 1 & ProgressManager.instance.data.killCount == 36)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 37)
        {
            ProgressManager.instance.data.bobAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 2 & ProgressManager.instance.data.killCount == 42)
        {
            ProgressManager.instance.data.hanzAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 43)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 45)
        {
            ProgressManager.instance.data.healItemStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 1 & ProgressManager.instance.data.killCount == 46)
        {
            ProgressManager.instance.data.martinAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.killCount == 47)
        {
            ProgressManager.instance.data.bobAmmoStock += 1;
        }
        else if (ProgressManager.instance.data.shopUnlocks == 2 & ProgressManager.instance.data.killCount == 52)
        {
            // 52 is the highest milestone. Beyond it, Count only raises the counter and notifies
            // achievements.
            ProgressManager.instance.data.hanzAmmoStock += 1;
        }
    }
}
