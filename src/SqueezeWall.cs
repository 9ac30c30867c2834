using UnityEngine;

/// <summary>
/// Moves a wall along z until it reaches squishPos. At that point the inner wall (isRight false)
/// kills the player, and both walls then move on to endPos.
/// </summary>
public class SqueezeWall : MonoBehaviour
{
    //meer waarbles
    public float speed;
    public float squishPos;
    public float endPos;
    public bool isRight;
    private bool squish;
    private bool done;

    public GameObject puzzleCamera;
    public GameObject gameCamera;
    public SlideLockPuzzle puzzle;
    private GameObject player;
    public UnityEngine.UI.Image redScreen;
    private bool activateRedScreen;
    private float opacity;
    public bool activated;
    private PauzeGame pauze;
    public ParticleSystem particles;
    public AudioSource ambientAudio;
    public AudioClip wallsCloseSound;

    void Start()
    {
        //de speler en het pauze-script opzoeken
        player = GameObject.FindWithTag("Player");
        pauze = GameObject.FindWithTag("PersistenceManager").GetComponent<PauzeGame>();
    }

    void Update()
    {
        //dit deel van het script beheerst de stappen die het programma moet nemen
        //de 1ste if-statement is zonder inhoud: als de puzzel klaar is, de muur niet actief is of het spel gepauzeerd is gebeurt er niets
        if (puzzle.finished == true || activated == false || pauze.pauzed == true)
        {
        }
        
        else
        {
            //blaast rook uit de muren
            if (activated == true && squish == false && done == false && particles.isPlaying == false)
            {
                particles.Play();
            }

            FillRedScreen();

            if (squish == false && done == false && pauze.pauzed == false)
            {
                // speed has to carry the right sign: the right wall is checked for moving past
                // squishPos in +z, the other wall in -z.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + speed * Time.deltaTime);
            }
            //als een externe muur tegen de 'squishPos' komt, dan activeert die zichzelf
            if (isRight == true)
            {
                if (transform.position.z > squishPos && squish == false)
                {
                    squish = true;
                }

            }
            //als een interne muur tegen de 'squishPos' komt, dan activeert die zichzelf en doodt die ook de speler
            if (isRight == false)
            {
                if (transform.position.z < squishPos && squish == false)
                {
                    squish = true;
                    if (ambientAudio != null)
                    {
                        ambientAudio.Stop();
                    }
                    if (ambientAudio != null)
                    {
                        ambientAudio.PlayOneShot(wallsCloseSound, 1.3f);
                    }
                    // Making the capsule a trigger lets the walls pass through the player instead
                    // of pushing against them.
                    player.GetComponent<CapsuleCollider>().isTrigger = true;
                    ProgressManager.instance.data.PlayerHealth = 0;

                    // Switches back from the puzzle view so the player sees the death.
                    if (gameCamera.activeSelf == false)
                    {
                        gameCamera.SetActive(true);
                        puzzleCamera.SetActive(false);
                    }
                    puzzle.dead = true;
                    activateRedScreen = true;
                }
            }
            //wanneer de muur actief is en nog niet af is beweegt die naar zijn eindpositie
            if (squish == true && done == false)
            {
                // After the squish point the wall ends at a fixed 1.4 units per second toward
                // endPos, whatever speed is set to.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, transform.position.y, endPos), 1.4f * Time.deltaTime);
                if (transform.position == new Vector3(transform.position.x, transform.position.y, endPos))
                {
                    done = true;
                }
            }

            //code voor interne muur zodat als de speler nog leeft, die alsnog gedood wordt
            if (isRight == false)
            {
                if (transform.position.z < squishPos && squish == true && ProgressManager.instance.data.PlayerHealth > 0)
                {
                    ProgressManager.instance.data.PlayerHealth = 0;
                    player.GetComponent<CapsuleCollider>().isTrigger = true;
                    gameCamera.SetActive(true);
                    puzzleCamera.SetActive(false);
                    puzzle.dead = true;
                    activateRedScreen = true;
                }
            }
        }
    }

    void FillRedScreen()
    {
        //het scherm langzaam rood laten kleuren
        if (activateRedScreen == true)
        {
            opacity += 0.5f * Time.deltaTime;
            // Color takes 0 to 1, so 180 is clamped to full red. The alpha rises at 0.5 per second
            // up to a cap of 0.3, which takes about 0.6 seconds.
            redScreen.color = new Color(180, 0, 0, opacity);
            if(opacity > 0.3f)
            {
                activateRedScreen = false;
                redScreen.color = new Color(180, 0, 0, 0.3f);
            }
            //stopt de rook uit de muur
            if (particles.isPlaying == true)
            {
                particles.Stop();
            }
        }
    }
}
