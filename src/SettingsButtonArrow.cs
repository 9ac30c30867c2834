using UnityEngine;

/// <summary>
/// posX needs an entry for each language index 0-3. Update rewrites x only when it differs from the
/// entry for the current language.
/// </summary>
public class SettingsButtonArrow : MonoBehaviour
{
    public float[] posX;

	Settings settings;
	
    // Start is called before the first frame update
    void Start()
    {
		settings = ProgressManager.instance.GetComponent<Settings>();
		transform.localPosition = new Vector3(posX[settings.language],transform.localPosition.y,transform.localPosition.z);
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.localPosition.x != posX[settings.language])
		{
			transform.localPosition = new Vector3(posX[settings.language],transform.localPosition.y,transform.localPosition.z);
		}
    }
}
