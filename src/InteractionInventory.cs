/*
 * Pairs items to hand over with the object that receives them; a null Destination means the player
 * inventory.
 */
using UnityEngine;

[System.Serializable]
public class InteractionInventory
{
    public Inventory Local;
    public GameObject Destination;
}
