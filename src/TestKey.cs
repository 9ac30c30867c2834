using UnityEngine;

public class TestKey : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

	/// <summary>
	/// OnGUI can run several times per frame while GetKeyDown stays true for that frame, so one
	/// press may print more than once.
	/// </summary>
	void OnGUI(){
        System.Array allkeys = System.Enum.GetValues(typeof(KeyCode));

        foreach (KeyCode element in allkeys){
            if (Input.GetKeyDown(element)){
                print(System.Enum.GetName(typeof(KeyCode), element));
            }
        }
    }
}
