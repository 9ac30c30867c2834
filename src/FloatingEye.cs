/*
 * A floating eye companion, shown only while the save's slot03Dress equals 6, that follows
 * posTarget and looks toward the nearest enemy, or else the nearest active item, drawing a
 * coloured laser to it. Update picks the search by scene, and LookAtTarget then reads targetLook
 * and target to drive the look point, shine, particle colour and line. In any other state it hides
 * its mesh, particles, line and shine. Awake registers the first instance in a static field and
 * keeps it across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FloatingEye : MonoBehaviour
{
    //variables
    #region variables
    public Transform posTarget;
    public Transform lookTarget;
    /// <summary>
    /// Local position the look point rests at when nothing is targeted.
    /// </summary>
    Vector3 lookRestPos = new Vector3(0,0.08f,1.4f);
    Vector3 target;
    /// <summary>
    /// 0 means none, 1 an enemy (orange), 2 an item (blue); the searches set it and LookAtTarget
    /// reads it.
    /// </summary>
    int targetLook;
    static public GameObject myObject;
    public MeshRenderer mesh;
    MeshRenderer shineRender;
    SceneContent sceneContent;
    SpawnedEnemyList enemyList;
    int counter;
    public GameObject shine;
    public ParticleSystem particles;
    public Material blueShine, orangeShine;
    LineRenderer lineRender;
    /// <summary>
    /// Laser reuses this array for the line's two ends, so it needs at least two entries.
    /// </summary>
    public Vector3[] positions;
    /// <summary>
    /// Particle colours for no target, an enemy and an item, as RGBA in 0 to 1.
    /// </summary>
    Color normalColor = new Color(0.815f, 0.815f, 0.815f, 1);
    Color orangeColor = new Color(0.906f, 0.388f, 0.000f, 1);
    Color blueColor = new Color(0.000f, 0.6705f, 0.890f, 1);

    #endregion

    //start Methods
    #region start Methods
    void Awake()
    {
        // The first instance persists across loads; if one is already registered, this object is
        // destroyed.
        if (myObject == null)
        {
            DontDestroyOnLoad(gameObject);
            myObject = gameObject;
        }
        else if (myObject != this)
        {
            Destroy(gameObject);
        }

        shineRender = shine.GetComponent<MeshRenderer>();
        lineRender = GetComponent<LineRenderer>();
    }

    #endregion

    //update methods
    #region update methods
    void Update()
    {
        // Removes itself in these scenes; this is checked every frame before anything else.
        if (SceneManager.GetActiveScene().name == "InfoSplashScreen" || SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "EndingCredits")
            Destroy(gameObject);

        // posTarget comes from the Inspector; without it the eye does nothing.
        if (posTarget == null)
            return;

        // Active only for this dress value; otherwise each visual part is switched off every
        // frame, and the checks avoid repeating calls.
        if (ProgressManager.instance.data.slot03Dress == 6)
        {
            if (!mesh.enabled)
                mesh.enabled = true;
            if (!particles.isPlaying)
                particles.Play();
            ChasePos();

            if (SceneManager.GetActiveScene().name != "EliseRoom" && SceneManager.GetActiveScene().name != "UpperHeaven")
                LookForTarget();
            else
                LookForTargetSpecial();

            LookAtTarget();
        }
        else
        {
            if (mesh.enabled)
                mesh.enabled = false;
            if (particles.isPlaying)
                particles.Stop();
            if (lineRender.enabled)   lineRender.enabled = false;
            if (shine.activeSelf)
                shine.SetActive(false);
        }
    }

    void ChasePos()
    {
        transform.position = Vector3.Lerp(transform.position, posTarget.position, 3 * Time.deltaTime);
    }
  
    void LookAtTarget()
    {
        transform.LookAt(lookTarget);

        // No target: the look point eases home, the shine goes off, the particles turn grey and
        // the laser is hidden.
        if (targetLook == 0)
        {
            lookTarget.localPosition = Vector3.Lerp(lookTarget.localPosition, lookRestPos, 2 * Time.deltaTime);
            if (shine.activeSelf)
                shine.SetActive(false);
            var main = particles.main;
            main.startColor = normalColor;
            if (lineRender.enabled) lineRender.enabled = false;
        }
        else
        {
            lookTarget.position = Vector3.Lerp(lookTarget.position, target, 6 * Time.deltaTime);
            if (!shine.activeSelf)
                shine.SetActive(true);
            var main = particles.main;
            // The target kind picks the colour shared by the particles, the shine material and the
            // line's _Tint.
            if (targetLook == 1)
            {
                main.startColor = orangeColor;
                shineRender.material = orangeShine;
                lineRender.materials[0].SetColor("_Tint", orangeColor);
            }
            else if (targetLook == 2)
            {
                main.startColor = blueColor;
                shineRender.material = blueShine;
                lineRender.materials[0].SetColor("_Tint", blueColor);
            }
            // The laser shows only once the look point is within 0.3 units of the target. For a
            // still target 10 units away, at 60 fps each frame closes 10% of the gap, so it takes
            // about 33 frames, roughly 0.55 s.
            if (Vector3.Distance(lookTarget.position, target) < 0.3f)
            {
                if (!lineRender.enabled)
                    lineRender.enabled = true;
            }
            else
            {
                lineRender.enabled = false;
            }
            
            Laser();
        }
    }

    /// <summary>
    /// Distances are measured from posTarget to the enemy's transform, within 10 units, with no
    /// line-of-sight ray; the nearest enemy sets target to its centre point. Active items in
    /// SceneContent.items are checked only when no enemy is chosen, and the nearest one gives
    /// targetLook 2.
    /// </summary>
    void LookForTarget()
    {
        float minDistance = 10f;
        counter = 0;
        // Reset up front so that a frame with nothing in range ends with no target.
        targetLook = 0;

        // The first call only caches SceneContent; scanning starts on the next call.
        if (sceneContent == null)
        {
            sceneContent = GameObject.Find("SceneContent").GetComponent<SceneContent>();
        }
        else
        {
            if(sceneContent.enemies.Length > 0)
            {
                foreach (EnemyController enemy in sceneContent.enemies)
                {
                    if (!enemy.enemyIsDead && Vector3.Distance(posTarget.position, enemy.transform.position) < 10)                    
                    {
                        if (Vector3.Distance(posTarget.position, enemy.transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(posTarget.position, enemy.transform.position);
                            target = enemy.centerPoint;
                            targetLook = 1;
                        }
                        counter++;
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
            // Items are searched only if no enemy was chosen, so minDistance is still 10 here; it
            // shrinks only when something is picked.
            if (targetLook == 0)
            {
                foreach (GameObject item in sceneContent.items)
                {
                    if (item.activeSelf && Vector3.Distance(posTarget.position, item.transform.position) < 10)
                    {
                        if (Vector3.Distance(posTarget.position, item.transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(posTarget.position, item.transform.position);
                            target = item.transform.position;
                            targetLook = 2;
                        }
                        counter++;
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
        }
        if (counter == 0)
            targetLook = 0;
    }


    /// <summary>
    /// Variant for EliseRoom and UpperHeaven: enemies come from SpawnedEnemyList and must also be
    /// active, while items still come from SceneContent. Both components are looked up on the first
    /// call, and scanning starts once enemyList is set.
    /// </summary>
    void LookForTargetSpecial()
    {
        float minDistance = 10f;
        counter = 0;
        targetLook = 0;

        if (sceneContent == null)
            sceneContent = GameObject.Find("SceneContent").GetComponent<SceneContent>();

        if (enemyList == null)
        {
            enemyList = GameObject.Find("SceneContent").GetComponent<SpawnedEnemyList>();
        }
        else
        {
            if (enemyList.enemies.Count > 0)
            {
                foreach (EnemyController enemy in enemyList.enemies)
                {
                    if (!enemy.enemyIsDead && enemy.gameObject.activeSelf && Vector3.Distance(posTarget.position, enemy.transform.position) < 10)                    
                    {
                        if (Vector3.Distance(posTarget.position, enemy.transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(posTarget.position, enemy.transform.position);
                            target = enemy.centerPoint;
                            targetLook = 1;
                        }
                        counter++;                    
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
            if (targetLook == 0)
            {
                foreach (GameObject item in sceneContent.items)
                {
                    if (item.activeSelf && Vector3.Distance(posTarget.position, item.transform.position) < 10)
                    {
                        if (Vector3.Distance(posTarget.position, item.transform.position) < minDistance)
                        {
                            minDistance = Vector3.Distance(posTarget.position, item.transform.position);
                            target = item.transform.position;
                            targetLook = 2;
                        }
                        counter++;
                    }
                }
                //default
                if (counter == 0)
                    targetLook = 0;
            }
        }
        if (counter == 0)
            targetLook = 0;
    }

    /// <summary>
    /// Runs every frame while there is a target, even while the line is hidden, so the ends are
    /// already current when it appears.
    /// </summary>
    void Laser()
    {
        positions[0] = transform.position;
        positions[1] = target;

        lineRender.SetPositions(positions);
    }
    #endregion
}
