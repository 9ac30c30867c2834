/*
 * Runs a three-bust hat puzzle whose solved arrangement opens a hidden wall. The public Set and
 * Remove methods move a hat transform onto a bust or into storage and write a hat code (0 none, 1
 * red, 2 yellow, 3 green) for that bust into ProgressManager's saved data. Each frame Update
 * compares the hat positions with the bust positions. Green, red and yellow on busts 1, 2 and 3
 * pauses the game, marks the puzzle done and starts Ending. Ending swaps the scenery and sets the
 * wall sliding, and MovingWall brings the wall to rest and unpauses. Start rebuilds the finished
 * layout or the saved hats from the same data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BackstageWallPuzzle : MonoBehaviour {

    /// <summary>
    /// Pause controller taken from the PersistenceManager object in Start; hat placement, the
    /// solution check and the wall slide all pause and unpause through it.
    /// </summary>
    PauzeGame pauze;
    Animator playerAnim;

    public Transform redHat;
    public Transform yellowHat;
    public Transform greenHat;
    
    public Transform bust01Pos;
    public Transform bust02Pos;
    public Transform bust03Pos;
    
    /// <summary>
    /// Local position a removed hat is moved to; its renderer is also disabled there.
    /// </summary>
    Vector3 hatStorage = new Vector3(0, 0.05f, 0.27f);
    
    /// <summary>
    /// Set once the solution is seen, so CheckSolution does not restart the ending on later frames
    /// while the hats still sit in the solved places.
    /// </summary>
    bool finished;
    
    public GameObject statue01;
    public GameObject statue02;
    public GameObject statue03;
    public GameObject wallIngame;
    public Image camera02BG;
    public Image camera03BG;
    public Sprite BG02;
    public Sprite BG03;
    
    bool wallMoving;
    /// <summary>
    /// Resting local position of the sliding wall. Start snaps the wall here when the puzzle was
    /// already solved, and MovingWall stops the slide once the wall reaches it.
    /// </summary>
    Vector3 wallEndPos = new Vector3(-0.00018f, 0.00011f, 0.3922f);
    public Animator blackBars;
    public GameObject dustParticles01;
    public GameObject dustParticles02;

    /// <summary>
    /// While true, Update pauses again on any frame the game is found unpaused; only the end of the
    /// wall slide clears it.
    /// </summary>
    bool forcePause;
    
    AudioSource audioSource; // For UI Sounds
    AudioSource wallAudio;
    public AudioClip placeHatSound;
    
	/// <summary>
	/// Objects tagged PersistenceManager, Player and PlayerUI must exist when this runs, because
	/// each lookup is used without a null check.
	/// </summary>
	void Start () {
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
        playerAnim = GameObject.FindWithTag("Player").GetComponentInChildren<Animator>();
        audioSource = GameObject.FindWithTag("PlayerUI").GetComponent<AudioSource>();
        wallAudio = GetComponent<AudioSource>();
        
        //SET IN CORRECT PLACE
        if (ProgressManager.instance.data.backstagePuzzleDone == true && ProgressManager.instance.data.boss01Defeated == false) {
            // Puzzle solved but first boss not yet defeated: show the end state directly, with
            // statues hidden, new backgrounds, the wall at its end and this object's renderer and
            // collider off, without replaying the ending.
            statue01.SetActive(false);
            statue02.SetActive(false);
            statue03.SetActive(false);
            camera02BG.sprite = BG02;
            camera03BG.sprite = BG03;
            wallIngame.transform.localPosition = wallEndPos;
            wallIngame.SetActive(true);
            this.gameObject.GetComponent<Renderer>().enabled = false;
            this.gameObject.GetComponent<MeshCollider>().enabled = false;
        }

        // Puzzle unsolved: put back whatever hats the saved bust codes name.
        if (ProgressManager.instance.data.backstagePuzzleDone == false && ProgressManager.instance.data.boss01Defeated == false) {
            SetCorrectly();
        }
        
        // When boss01Defeated is true neither branch above runs, so this flag is then the only
        // thing that hides the statues.
        if (ProgressManager.instance.data.outOfTubeCutsceneDone == true) {
            statue01.SetActive(false);
            statue02.SetActive(false);
            statue03.SetActive(false);
        }
    }
    
	void Update () {
        // pauzeOn is called only when not already paused, so it is not reissued every frame.
        if (forcePause == true)
        {
            if (pauze.pauzed == false) {
            pauze.pauzeOn();
            }
        }

        // The solution check runs before the wall step in the same frame.
        CheckSolution();
        MovingWall();
    }

    /// <summary>
    /// For each bust, code 1, 2 or 3 moves the matching hat there and activates it; 0 or any other
    /// value leaves that bust empty. Example: bust01Hat 3 and bust02Hat 1 put green on bust 1 and
    /// red on bust 2, and yellow stays as placed in the scene. If two busts hold the same code, the
    /// later bust wins, because the same transform is moved twice.
    /// </summary>
    void SetCorrectly() {
        if (ProgressManager.instance.data.bust01Hat == 1) {
            redHat.localPosition = bust01Pos.localPosition;
            redHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust01Hat == 2) {
            yellowHat.localPosition = bust01Pos.localPosition;
            yellowHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust01Hat == 3) {
            greenHat.localPosition = bust01Pos.localPosition;
            greenHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust02Hat == 1) {
            redHat.localPosition = bust02Pos.localPosition;
            redHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust02Hat == 2) {
            yellowHat.localPosition = bust02Pos.localPosition;
            yellowHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust02Hat == 3) {
            greenHat.localPosition = bust02Pos.localPosition;
            greenHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust03Hat == 1) {
            redHat.localPosition = bust03Pos.localPosition;
            redHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust03Hat == 2) {
            yellowHat.localPosition = bust03Pos.localPosition;
            yellowHat.gameObject.SetActive(true);
        }
        
        if (ProgressManager.instance.data.bust03Hat == 3) {
            greenHat.localPosition = bust03Pos.localPosition;
            greenHat.gameObject.SetActive(true);
        }
    }

    //If an item is picked up, they move to the statue
    public void SetRedHat_Bust01() {
        // All nine Set methods follow this pattern: move the hat onto the bust, activate it, turn
        // its renderer back on (removal turns it off), store the code for this bust only, then run
        // EndInteraction for the animation, sound and unpause.
        redHat.localPosition = bust01Pos.localPosition;
        redHat.gameObject.SetActive(true);
        redHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust01Hat = 1;
        StartCoroutine(EndInteraction());
    }
    
    public void SetYellowHat_Bust01() {
        yellowHat.localPosition = bust01Pos.localPosition;
        yellowHat.gameObject.SetActive(true);
        yellowHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust01Hat = 2;
        StartCoroutine(EndInteraction());
    }
    
    public void SetGreenHat_Bust01() {
        greenHat.localPosition = bust01Pos.localPosition;
        greenHat.gameObject.SetActive(true);
        greenHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust01Hat = 3;
        StartCoroutine(EndInteraction());
    }
    
    public void SetRedHat_Bust02() {
        redHat.localPosition = bust02Pos.localPosition;
        redHat.gameObject.SetActive(true);
        redHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust02Hat = 1;
        StartCoroutine(EndInteraction());
    }
    
    public void SetYellowHat_Bust02() {
        yellowHat.localPosition = bust02Pos.localPosition;
        yellowHat.gameObject.SetActive(true);
        yellowHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust02Hat = 2;
        StartCoroutine(EndInteraction());
    }
    
    public void SetGreenHat_Bust02() {
        greenHat.localPosition = bust02Pos.localPosition;
        greenHat.gameObject.SetActive(true);
        greenHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust02Hat = 3;
        StartCoroutine(EndInteraction());
    }
    
    public void SetRedHat_Bust03() {
        redHat.localPosition = bust03Pos.localPosition;
        redHat.gameObject.SetActive(true);
        redHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust03Hat = 1;
        StartCoroutine(EndInteraction());
    }
    
    public void SetYellowHat_Bust03() {
        yellowHat.localPosition = bust03Pos.localPosition;
        yellowHat.gameObject.SetActive(true);
        yellowHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust03Hat = 2;
        StartCoroutine(EndInteraction());
    }
    
    public void SetGreenHat_Bust03() {
        greenHat.localPosition = bust03Pos.localPosition;
        greenHat.gameObject.SetActive(true);
        greenHat.GetComponent<MeshRenderer>().enabled = true;
        ProgressManager.instance.data.bust03Hat = 3;
        StartCoroutine(EndInteraction());
    }

    /// <summary>
    /// The first branch whose code matches parks that hat, hides it, resets the code to 0 and
    /// starts that hat's pickup on its ItemIdentity. Because the code is then 0, the later ifs
    /// fail, so one call removes at most one hat. A code of 0 does nothing.
    /// </summary>
    public void RemoveBustHat01() {
        if (ProgressManager.instance.data.bust01Hat == 1){
            redHat.localPosition = hatStorage;
            redHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust01Hat = 0;
            redHat.GetComponent<ItemIdentity>().StartPickupRedHat();
        }
        
        if (ProgressManager.instance.data.bust01Hat == 2){
            yellowHat.localPosition = hatStorage;
            yellowHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust01Hat = 0;
            yellowHat.GetComponent<ItemIdentity>().StartPickupYellowHat();
        }

        if (ProgressManager.instance.data.bust01Hat == 3){
            greenHat.localPosition = hatStorage;
            greenHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust01Hat = 0;
            greenHat.GetComponent<ItemIdentity>().StartPickupGreenHat();
        }
    }

    /// <summary>
    /// Same steps as RemoveBustHat01, driven by bust 2's code.
    /// </summary>
    public void RemoveBustHat02() {
        if (ProgressManager.instance.data.bust02Hat == 1){
            redHat.localPosition = hatStorage;
            redHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust02Hat = 0;
            redHat.GetComponent<ItemIdentity>().StartPickupRedHat();
        }
        
        if (ProgressManager.instance.data.bust02Hat == 2){
            yellowHat.localPosition = hatStorage;
            yellowHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust02Hat = 0;
            yellowHat.GetComponent<ItemIdentity>().StartPickupYellowHat();
        }

        if (ProgressManager.instance.data.bust02Hat == 3){
            greenHat.localPosition = hatStorage;
            greenHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust02Hat = 0;
            greenHat.GetComponent<ItemIdentity>().StartPickupGreenHat();
        }
    }

    /// <summary>
    /// Same steps as RemoveBustHat01, driven by bust 3's code.
    /// </summary>
    public void RemoveBustHat03() {
        if (ProgressManager.instance.data.bust03Hat == 1){
            redHat.localPosition = hatStorage;
            redHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust03Hat = 0;
            redHat.GetComponent<ItemIdentity>().StartPickupRedHat();
        }
        
        if (ProgressManager.instance.data.bust03Hat == 2){
            yellowHat.localPosition = hatStorage;
            yellowHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust03Hat = 0;
            yellowHat.GetComponent<ItemIdentity>().StartPickupYellowHat();
        }

        if (ProgressManager.instance.data.bust03Hat == 3){
            greenHat.localPosition = hatStorage;
            greenHat.GetComponent<MeshRenderer>().enabled = false;
            ProgressManager.instance.data.bust03Hat = 0;
            greenHat.GetComponent<ItemIdentity>().StartPickupGreenHat();
        }
    }

    /// <summary>
    /// The Set methods copy the bust's localPosition into the hat, so a placed hat compares equal
    /// to that bust's position. finished stops a second run. The puzzle flag is saved and the game
    /// paused before Ending starts.
    /// </summary>
    void CheckSolution() {
        if (greenHat.localPosition == bust01Pos.localPosition &&
            redHat.localPosition == bust02Pos.localPosition &&
            yellowHat.localPosition == bust03Pos.localPosition &&
            finished == false) {
                forcePause = true;
                print("Finished the puzzle");

                finished = true;
                ProgressManager.instance.data.backstagePuzzleDone = true;
                pauze.pauzeOn();
                
                StartCoroutine(Ending());
        }
    }

    void MovingWall() {
        if (wallMoving == true) {
            // Moves at 0.04 units per second; a wall 0.2 units from its end takes 5 seconds.
            // MoveTowards returns the target exactly once it is within one step, so the equality
            // check below is reached.
            wallIngame.transform.localPosition = Vector3.MoveTowards(wallIngame.transform.localPosition, wallEndPos, 0.04f * Time.deltaTime);

            // Keeps the game paused for the whole slide, in addition to the forcePause check in
            // Update.
            if (pauze.pauzed == false) {
                pauze.pauzeOn();
            }

            // On arrival the bars fade back, the game unpauses, the dust stops and this object's
            // collider is disabled. forcePause is cleared in the same frame, so Update does not
            // pause the game again.
            if (wallIngame.transform.localPosition == wallEndPos) {
                wallMoving = false;
                blackBars.SetBool("Fade", false);
                pauze.pauzeOff();
                dustParticles01.GetComponent<ParticleSystem>().Stop();
                dustParticles02.GetComponent<ParticleSystem>().Stop();
                this.gameObject.GetComponent<MeshCollider>().enabled = false;
                forcePause = false;
                wallAudio.Stop();
            }
        }
    }

    /// <summary>
    /// Timeline: interaction animation on, sound after 0.2 s, animation off at 0.6 s, then at 1.0 s
    /// unpause. When the solved arrangement is in place, pauzeOff is skipped so the pause set by
    /// CheckSolution lasts into Ending.
    /// </summary>
    IEnumerator EndInteraction() {
        playerAnim.SetBool("isInteracting", true);
        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(placeHatSound);
        yield return new WaitForSeconds(0.4f);
        playerAnim.SetBool("isInteracting", false);
        yield return new WaitForSeconds(0.4f);

        if (greenHat.localPosition == bust01Pos.localPosition &&
            redHat.localPosition == bust02Pos.localPosition &&
            yellowHat.localPosition == bust03Pos.localPosition) {}
        else {
            pauze.pauzeOff();
        }
    }

    /// <summary>
    /// Timeline: black bars fade in at 1.25 s, the scenery swaps at 1.5 s and the wall starts
    /// moving at 1.7 s.
    /// </summary>
    IEnumerator Ending() {
        yield return new WaitForSeconds(1.25f);
        
        blackBars.SetBool("Fade", true);

        yield return new WaitForSeconds(0.25f);
        
        // Done while the bars cover the view: the hats, the statues and this object's renderer are
        // hidden, the moving wall is shown and the backgrounds are changed.
        this.gameObject.GetComponent<Renderer>().enabled = false;
        redHat.gameObject.SetActive(false);
        yellowHat.gameObject.SetActive(false);
        greenHat.gameObject.SetActive(false);
        statue01.SetActive(false);
        statue02.SetActive(false);
        statue03.SetActive(false);
        wallIngame.SetActive(true);
        camera02BG.sprite = BG02;
        camera03BG.sprite = BG03;
        
        yield return new WaitForSeconds(0.2f);
        
        // Setting wallMoving hands the slide over to MovingWall, which Update calls every frame.
        wallMoving = true;
        dustParticles01.SetActive(true);
        dustParticles02.SetActive(true);
        wallAudio.Play();
        playerAnim.SetBool("isInteracting", false);
        
        // Deactivates entries 6, 7 and 8 of the InventoryItems list on the object tagged
        // RenderTextureSet, so that list needs at least nine entries.
        InventoryItems items = GameObject.FindWithTag("RenderTextureSet").GetComponent<InventoryItems>();
        items.itemList[6].SetActive(false);
        items.itemList[7].SetActive(false);
        items.itemList[8].SetActive(false);
    }
}
