/*
 * Holds a list of inventory slots that ItemInventoryList.Filling puts in front of its own list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Inventory", menuName = "GamePlay/Only/Inventory")]
public class Inventory : ScriptableObject
{
    [SerializeField] private List<ItemInventoryInfo> inventoryList;

    public List<ItemInventoryInfo> InventoryList { get => inventoryList; set => inventoryList = value; }

    
    public void FillingInventory(List<ItemInventoryInfo> itemInventoryList)
    {
        // Returns without copying when this list is longer than the source list.
        if (inventoryList.Count > itemInventoryList.Count)
            return;

        // Copies exactly the first 20 slots by index, so both lists need at least 20 entries. The
        // slot objects are shared by reference, not cloned.
        for(int i = 0; i < 20; i++)
            inventoryList[i] = itemInventoryList[i];
    }
}
