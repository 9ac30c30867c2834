/*
 * Holds an inspector-assigned array of item GameObjects and has no logic of its own.
 */
using UnityEngine;

public class InventoryItems : MonoBehaviour
{
    public GameObject[] itemList;
}
