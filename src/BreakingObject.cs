/*
 * Hides this object's mesh and disables its own box collider when breakingCol hits it, and emits
 * particleAmount particles.
 */
using UnityEngine;

public class BreakingObject : MonoBehaviour {

    /// <summary>
    /// Only a collision against this exact collider breaks the object; all other contacts are
    /// ignored.
    /// </summary>
    public BoxCollider breakingCol;
    private MeshRenderer render;
    public ParticleSystem particles;
    private BoxCollider boxCollider;

    public int particleAmount;

	// Use this for initialization
	void Start () {
        render = GetComponent<MeshRenderer>();
        boxCollider = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnCollisionEnter(Collision collision)
    {
        // The object is only hidden, not destroyed, so this script stays in the scene.
        if(collision.collider == breakingCol)
        {
            render.enabled = false;
            boxCollider.enabled = false;
            particles.Emit(particleAmount);
        }
    }
}
