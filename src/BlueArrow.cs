/*
 * Moves a projectile forward each frame and probes 0.5 units ahead of it. A hit on the collider
 * named "Gunner" deals damage and has the boss emit a hit effect at the arrow's position. A hit on
 * any other collider except "Root" goes to the boss as either a bomb drop (for "Ceiling") or an
 * arrow hit. In each of these cases the arrow then disables itself.
 */
using UnityEngine;

public class BlueArrow : MonoBehaviour {

	public int arrowType;

	private Transform player;
	private Rigidbody rb;
	private RaycastHit hit;

	private float damage = 10;

	void Start () {
		player = GameObject.Find("/Gunner").transform;
		rb = GetComponent<Rigidbody>();
	}
	
	void Update () {
		// At 10 units per second, a 60 fps frame advances about 0.17, shorter than the 0.5 probe
		// below, so the ray reaches a surface before the arrow passes it.
		transform.Translate(Vector3.forward * 10 * Time.deltaTime);
		// Movement comes only from Translate, so physics velocity is cleared each frame.
		rb.velocity = Vector3.zero;
		if(Physics.Raycast(transform.transform.position, transform.transform.forward, out hit, 0.5f))
		{
			
			if(hit.collider.name == "Gunner"){
				
				hit.collider.GetComponent<PlayerGunner>().playerHealth -= damage;
				hit.collider.GetComponent<PlayerGunner>().GetHit();
				GameObject.Find("/Criminal_Boss").GetComponent<CriminalBoss>().arrowHitPos = transform.position;
				GameObject.Find("/Criminal_Boss").GetComponent<CriminalBoss>().arrowHit.Emit(1);
				gameObject.SetActive(false);
			}
			else if(hit.collider.name != "Root" && hit.collider.name != "Gunner"){
				if (hit.collider.name == "Ceiling") {
					GameObject.Find ("/Criminal_Boss").GetComponent<CriminalBoss> ().DropTheBomb ();
				} else {
					GameObject.Find ("/Criminal_Boss").GetComponent<CriminalBoss> ().arrowHitPos = transform.position;
					GameObject.Find ("/Criminal_Boss").GetComponent<CriminalBoss> ().ArrowHits (); 
				}
				gameObject.SetActive(false);

			}
		} 
	}
}
