/*
 * Copies the current value of fifteen input axes into public fields every frame, where they show
 * in the Inspector and can be read by other components. Each axis name must be defined in Unity's
 * Input Manager, or GetAxis throws an ArgumentException.
 */
using UnityEngine;


public class CheckAxis : MonoBehaviour
{
    public float hor;
    public float vert;
    public float axis01;
    public float axis02;
    public float axis03;
    public float axis04;
    public float axis05;
    public float axis06;
    public float axis07;
    public float axis08;
    public float axis09;
    public float axis10;
    public float axis11;
    public float axis12;
    /// <summary>
    /// Read from the "28thAxis" entry; no fields exist for axes 13 to 27.
    /// </summary>
    public float axis28;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The values are overwritten each frame, so any value set on these fields elsewhere lasts
        // only until the next Update.
        hor = Input.GetAxis("Horizontal");
        vert = Input.GetAxis("Vertical");
        axis01 = Input.GetAxis("1stAxis"); 
        axis02 = Input.GetAxis("2ndAxis");
        axis03 = Input.GetAxis("3rdAxis");
        axis04 = Input.GetAxis("4thAxis");
        axis05 = Input.GetAxis("5thAxis");
        axis06 = Input.GetAxis("6thAxis");
        axis07 = Input.GetAxis("7thAxis");
        axis08 = Input.GetAxis("8thAxis");
        axis09 = Input.GetAxis("9thAxis");
        axis10 = Input.GetAxis("10thAxis");
        axis11 = Input.GetAxis("11thAxis");
        axis12 = Input.GetAxis("12thAxis");
        axis28 = Input.GetAxis("28thAxis");

    }
}
