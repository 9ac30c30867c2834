using UnityEngine;

public class TrackingEye : MonoBehaviour {

    //Dit deel is bepaalt voor de eye prop waarbij de ogen het karakter volgen
    private Transform player;

    void Start()
    {
        //het hebt alleen betrekking op het karakter dat de eyes willen gaan volgen
        player = GameObject.FindWithTag("Player").transform;
    }

    /// <summary>
    /// Roll is zeroed after LookAt so the eye turns but never tilts sideways.
    /// </summary>
    void Update()
    {
        //het oog kijkt naar de speler zonder om de z-as te kantelen
        transform.LookAt(player);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
    }
}
