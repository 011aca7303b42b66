/*
 * Holds one container's slot list together with a chest reference, an id and a shared Inventory.
 * UpdateValues, Clear and Replace each change a single slot by its index. UpdateValues and Clear
 * use the same mapping: a slot's IdInventory is also its index into the ItemInfo array. Filling
 * puts the shared Inventory's slots in front of this list, and Remove drops entries from the
 * front. Calling Filling and then Remove with the Inventory's slot count leaves only this
 * container's own slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemInventoryList", menuName = "GamePlay/New ItemInventoryList")]
public class ItemInventoryList : ScriptableObject
{
    [SerializeField] private ChestInfo chestInfos;
    [SerializeField] private int IdList;

    [SerializeField] private Inventory inventory;

    [SerializeField] private List<ItemInventoryInfo> itemInventoryLists;

    public ChestInfo ChestInfos => chestInfos;
    public int IDLIST => IdList;
    public Inventory Inventorys => inventory;
    public List<ItemInventoryInfo> ItemInventoryLists { get => itemInventoryLists; set => itemInventoryLists = value; }


    /// <summary>
    /// Uses id as an index into the slot list and idInventory as an index into itemInfos. Any
    /// exception is caught and logged with both values. The slot can be left partly updated: if
    /// only the itemInfos lookup fails, IdInventory and Count are already written.
    /// </summary>
    public void UpdateValues(int id, ItemInventoryObject itemInventoryObject, ItemInfo[] itemInfos)
    {
        try
        {
            ItemInventoryLists[id].IdInventory = itemInventoryObject.idInventory;
            ItemInventoryLists[id].Count = itemInventoryObject.count;
            ItemInventoryLists[id].ItemObject = itemInfos[itemInventoryObject.idInventory];
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            Debug.Log($"id = {id} itemType = {itemInventoryObject.idInventory}");
        }

    }

    /// <summary>
    /// Resets the slot to id 0 and itemInfos[0], the pairing UpdateValues would produce for id 0.
    /// This method does not catch exceptions, so an out-of-range id throws.
    /// </summary>
    public void Clear(int id, ItemInfo[] itemInfos)
    {
        ItemInventoryLists[id].IdInventory = 0;
        ItemInventoryLists[id].Count = 0;
        ItemInventoryLists[id].ItemObject = itemInfos[0];

    }

    public void Replace(int id, int count)
    {
        // The Count setter sets any negative value to 0.
        ItemInventoryLists[id].Count = count;
    }

    public void Filling(int maxCell)
    {
        // Concat builds a new list with the Inventory's slots first. For example, 20 shared slots,
        // 10 own slots and maxCell 30 give a list of 30. A second call at 30 does nothing, because
        // 30 is not below 30.
        if(ItemInventoryLists.Count < maxCell)
           ItemInventoryLists = Inventorys.InventoryList.Concat(ItemInventoryLists).ToList();
    }

    public void Remove(int countInventory)
    {
        // Removes only when the list is strictly longer. With 30 entries and countInventory 20,
        // the first 20 go and 10 remain; with exactly 20 entries, nothing is removed.
        if (ItemInventoryLists.Count > countInventory)
        {
            for (int i = 0; i < countInventory; i++)
            {
                ItemInventoryLists.RemoveAt(0);
            }
        }
    }
}
