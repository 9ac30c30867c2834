using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Gathers end-of-game statistics from ProgressManager once and carries them into the results
/// scene.
/// </summary>
public class ResultKeeper : MonoBehaviour
{
    //Amount of time the player has played.
    public string timePlayed;
    //Amount of bullets the player has fired with any weapon.
    public int shotsFired;
    //Amount of enemies shot down.
    public int enemiesKilled;
    //Amount of times the player died.
    public int timesDied;
    //Amount of times the player died, but was saved by a charm or ability.
    public int timesSaved;
    //Weapon used most often.
    public int favWeapon;
    //Puppet dress used most often.
    public int favDress;
    //Amount of tooth wheels spend.
    public int tWsSpend;
    //Amount of medkits used.
    public int medkitsUsed;
    //Which ending the player has gotten.
    public string endingType;
    //Amount of times the game has been completed to unlock NG+.
    public int nGPlusLevel;
    
    public int language;

    private float timer;
    private int weaponLove;
    private int dressLove;
    private int counter;

    private void Awake()
    {
        //Sets the script to transition between scenes.
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        // Used by ResultScreen as an index into its per-language sprite arrays.
        language = ProgressManager.instance.GetComponent<Settings>().language;

        //Converts playtime to hours, minutes and seconds.
        float time = ProgressManager.instance.data.playtime;

        // e.g. 3725.4 seconds gives 1 hour, 2 minutes, 5 seconds, shown as "1:02:05"; hours are
        // not padded.
        int hours = Mathf.FloorToInt(time / 3600f);
        int minutes = Mathf.FloorToInt((time - (hours * 3600)) / 60f);
        int seconds = Mathf.FloorToInt((time - (hours * 3600) - (minutes * 60f)));
        timePlayed = hours + ":" + ((minutes < 10) ? ("0") : (string.Empty)) + minutes + ":" + ((seconds < 10) ? ("0") : (string.Empty)) + seconds;

        //Sets rest of variables.
        shotsFired = ProgressManager.instance.data.shotsFired;
        enemiesKilled = ProgressManager.instance.data.killCount;
        timesDied = ProgressManager.instance.data.timesDied;
        timesSaved = ProgressManager.instance.data.timesSaved;

        //Duplicates the amount of times the weapon at index 2 has been used to the weapon at index 1. (If the player choose the wrong weapon for the fight against the Cure Doll).
        ProgressManager.instance.data.weaponOfChoice[1] = ProgressManager.instance.data.weaponOfChoice[2];
        
        // Strict greater-than keeps the first index on ties, and index 0 if every count is 0.
        foreach(int i in ProgressManager.instance.data.weaponOfChoice)
        {
            if(i > weaponLove)
            {
                favWeapon = counter;
                weaponLove = i;
            }
            counter++;
        }

        // The counter is shared between both loops, so it must be reset here.
        counter = 0;

        foreach (int i in ProgressManager.instance.data.dressOfChoicey)
        {
            if (i > dressLove)
            {
                favDress = counter;
                dressLove = i;
            }
            counter++;
        }

        tWsSpend = ProgressManager.instance.data.usedToothwheels;
        medkitsUsed = ProgressManager.instance.data.medkitsUsed;
        nGPlusLevel = ProgressManager.instance.data.newGamePlus;

        //Sets the ending type depending on mods gained and basement progress.
        if(ProgressManager.instance.data.modsImplanted < 2)
        {
            endingType = "A";
        }
        else if (ProgressManager.instance.data.modsImplanted > 1 && ProgressManager.instance.data.modsImplanted < 10)
        {
            endingType = "B";
        }
        else if (ProgressManager.instance.data.modsImplanted >= 10)
        {
            if(ProgressManager.instance.data.eliseQuest != 4)
            {
                endingType = "C-1";
            }
            else
            {
                endingType = "C-2";
            }
        }
    }

    private void Update()
    {
        //Self destructs after a few seconds on the results screen, so that if the player chooses to exit without entering credits, they can restart the game properly without reloading the game.
        if(SceneManager.GetActiveScene().name == "EndResults")
        {
            timer += Time.deltaTime;
            if(timer > 2f)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
