/*
 * Pressing O prints the names of the objects that the assigned Button's navigation selects on up
 * and on down.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckTest : MonoBehaviour {
    public Button button;
    void Start()
    {

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            print(button.navigation.selectOnUp.gameObject.name);
            print(button.navigation.selectOnDown.gameObject.name);
        }
    }
}
