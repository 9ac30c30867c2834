using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss01EndingCollider : MonoBehaviour
{
    public EdmistonBossIntroCutscene cutsceneManager;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the Player tag triggers the scene change; other colliders are ignored.
        if(other.tag == "Player")
        {
            GameObject.FindWithTag("FadeEffect").GetComponent<Animator>().SetBool("Fade", true);
            cutsceneManager.falling = false;
            // OnSceneUnload runs before LoadScene, which replaces this scene and its objects.
            GameObject.Find("SceneContent").GetComponent<SceneContent>().OnSceneUnload();

            SceneManager.LoadScene("LowerCorridor"); 
        }
    }
}
