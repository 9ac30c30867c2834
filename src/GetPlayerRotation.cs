using UnityEngine;

public class GetPlayerRotation : MonoBehaviour {
    EnemyController enemyController;

	// Use this for initialization
	void Start () {
        // Needs an EnemyController on this object or a parent; its playerLookDirection is set when
        // an attack starts.
        enemyController = GetComponentInParent<EnemyController>();
	}
	
	// Update is called once per frame
	void Update () {
        // Holds the player's heading from attack start, not a live value.
        transform.rotation = Quaternion.Euler(0, enemyController.playerLookDirection, 0);

        Debug.DrawRay(transform.position, transform.forward * 2, Color.blue);
    }


}
