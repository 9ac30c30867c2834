/*
 * Only holds an inspector flag, off by default, with no logic of its own.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour {

	public bool generateLightmapUV = false;
}
