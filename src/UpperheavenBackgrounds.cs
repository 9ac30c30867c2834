/*
 * Sets up the look of Upper Heaven at scene load, switching to a darker variant when the save
 * marks boss05Ready, and enables the statue dialogue collider once the warrior disc object is
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpperheavenBackgrounds : MonoBehaviour
{
    public Image[] bgCamImages;   
    public Sprite[] bgSprites;
    int current;
    public GameObject[] benches;
    public AmbientLight lightManager;
    public GameObject lights, lights2;
    public GameObject warriorDisc, statueDialogueCollider;

    // Use this for initialization
    void Awake ()
    {
        if (ProgressManager.instance.data.boss05Ready)
        {
            lightManager.materialColor = new Color32(72, 72, 72, 255);
            RenderSettings.ambientSkyColor = new Color32(9, 9, 9, 255);
            lights.SetActive(false);
            lights2.SetActive(true);
            // Images get their sprites in order, so bgSprites needs at least as many entries as
            // bgCamImages.
            foreach (Image image in bgCamImages)
            {
                image.sprite = bgSprites[current];
                current++;
            }
            foreach (GameObject bench in benches)
                bench.SetActive(false);      
        }
        else
            RenderSettings.fog = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (!warriorDisc.activeSelf)
        {
            if (!statueDialogueCollider.activeSelf)
                statueDialogueCollider.SetActive(true);
        }
	}
}
