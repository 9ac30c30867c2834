/*
 * SpawnShellDrop emits a single particle from the assigned shellDrop system.
 */
using UnityEngine;

public class ShellDrop : MonoBehaviour
{


    public ParticleSystem shellDrop;
	
    public void SpawnShellDrop()
    {

        shellDrop.Emit(1);
    }
	
}
