/*
 * While the player stays inside this trigger, sets newColor as the ambient colour of every
 * MaterialLight found under the player at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MaterialLightCollider : MonoBehaviour
{

    public Color newColor;
    MaterialLight[] matLights;
    
    void Start ()
    {
        // The list is collected only once, so MaterialLight components added later are not
        // affected.
        matLights = GameObject.FindWithTag("Player").GetComponentsInChildren<MaterialLight>();
    }
	

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            
            for (int i = 0; i < matLights.Length; i++)
            {
                matLights[i].ambientColor = newColor;
            }
        }
    }



}
