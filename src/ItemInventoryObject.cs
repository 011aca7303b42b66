using System;
using UnityEngine;

/// <summary>
/// One cell of the inventory window: the item's Id (0 the empty item), its count, and the cell's
/// GameObject that shows it.
/// </summary>
[Serializable]
public class ItemInventoryObject
{
    public int idInventory;
    public int count;
    public GameObject itemGameObject;
}
