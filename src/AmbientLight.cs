using UnityEngine;

/// <summary>
/// Hands the scene's ambient sky colour to the equipment menu when the scene loads.
/// </summary>
public class AmbientLight : MonoBehaviour {

    //returns the color of the ambient light in the scene
    private EquipmentMenu equipMenu;
    public Color materialColor;

	void Awake () {
        equipMenu= GameObject.FindWithTag("PlayerUI").GetComponent<EquipmentMenu>();
       equipMenu.sceneAmbientColor = RenderSettings.ambientSkyColor;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
