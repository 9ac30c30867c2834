/*
 * Places the player's water effect at a fixed height and, while stayAtHeight is set, keeps it
 * under the player horizontally, clamped for each room.
 */
using UnityEngine;

public class WaterEffectHeight : MonoBehaviour {
    Transform waterEffect;
    public float height;
    public bool stayAtHeight;
    Transform player;
    float zPos, xPos;
    public bool bossRoom, ignorePos;

	// Use this for initialization
	void Start () {
        waterEffect = GameObject.Find("/AlisaController/WaterEffects").transform;
        player = GameObject.FindWithTag("Player").transform;

        waterEffect.localPosition = new Vector3(0, height, 0);
	}
	
	// Update is called once per frame
	void Update () {
        if (stayAtHeight)
        {
            if (!ignorePos)
            {
                if (!bossRoom)
                {
                    // z follows the player inside (-11.622, -4.694) and (-0.65, 4). Below the
                    // first band it pins to -11.622, between -4.694 and -2 to -4.694, and between
                    // -2 and -0.65 to -0.65. For example, z = -3 gives -4.694; above 4, zPos keeps
                    // its last value.
                    if (player.position.z > -11.622f && player.position.z < -4.694 || player.position.z > -0.65f && player.position.z < 4f)
                        zPos = player.position.z;
                    else if (player.position.z < -11.622f)
                        zPos = -11.622f;
                    else if (player.position.z > -4.694f && player.position.z < -2f)
                        zPos = -4.694f;
                    else if (player.position.z > -2f && player.position.z < -0.65f)
                        zPos = -0.65f;
                    waterEffect.position = new Vector3(player.position.x, height, zPos);
                }
                else
                {
                    // x follows the player only while x is above -14.65; past that, it stays at
                    // its last value.
                    if (player.position.x > -14.65f)
                        xPos = player.position.x;             
                    waterEffect.position = new Vector3(xPos, height, player.position.z);
                }
            }
            else
                waterEffect.position = new Vector3(player.position.x, height, player.position.z);
        }
	}
}
