/*
 * Destroys its GameObject DestroyTime seconds after Start, through a coroutine started by name.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

public class DestroyScript : MonoBehaviour {
    public float DestroyTime;

    private void Start()
    {
        StartCoroutine("DestroyMe");
    }


    IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(DestroyTime);
        Destroy(gameObject);
    }
}
