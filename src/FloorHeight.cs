/*
 * Stores one public Height value, set per object in the Inspector.
 */
using UnityEngine;

public class FloorHeight : MonoBehaviour {

    public float Height;
}
