/*
 * One inventory slot as a plain serializable record: an item id, a count that is never negative,
 * and the ItemInfo it shows. It is embedded in the lists of Inventory and ItemInventoryList.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemInventoryInfo 
{
    [SerializeField] private int idInventory;
    [SerializeField] private int count;
    [SerializeField] private ItemInfo itemObject;

    public int IdInventory { get => idInventory; set => idInventory = value; }

    public int Count
    {
        get => count;

        set
        {
            
            // Zero and negative input both store 0; for example, setting -3 leaves Count at 0.
            if(value > 0)
                count = value;
            else
                count = 0;
        }
    }

    public ItemInfo ItemObject { get => itemObject; set => itemObject = value; }
}
