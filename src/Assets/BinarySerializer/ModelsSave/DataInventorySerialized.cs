/*
 * Copies an Inventory's entries into serializable id, count and item-info id records. Save clears
 * items first, so each call leaves a fresh snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataInventorySerialized
  {
    public List<DataItemInfoSerialized> items = new List<DataItemInfoSerialized>();
    public void Save(Inventory inventory)
    {
      items.Clear();
      foreach (var item in (inventory.InventoryList.ToList()))
      {
        DataItemInfoSerialized dataItemInfo = new DataItemInfoSerialized();
        dataItemInfo.Id = item.IdInventory;
        dataItemInfo.Count = item.Count;
        // Stores only the Id of the referenced item, so ItemObject must be non-null for every
        // entry.
        dataItemInfo.ItemInfoId = item.ItemObject.Id;
        items.Add(dataItemInfo);
      }
    }
  }
}
