/*
 * Snapshots every ItemInventoryList asset loaded from the "Item/ItemInventory" Resources path into
 * serializable form. Save builds one DataListSerialized per asset, and GetItems turns that list's
 * entries into records holding the entry id, its count and its item-info id.
 */
using Assets.BinarySerializer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BinarySerializer.ModelsSave
{
  [Serializable]
  public class DataChestSerialized
  {
    public List<DataListSerialized> lists = new List<DataListSerialized>();
    public void Save()
    {
      // Cleared first so that a repeated Save replaces the earlier snapshot instead of appending
      // to it.
      lists.Clear();
      var listInventory = Resources.LoadAll<ItemInventoryList>("Item/ItemInventory");
      foreach (var list in listInventory)
      {
        DataListSerialized dataList = new DataListSerialized
        {
          Id = list.IDLIST,
          items = GetItems(list.ItemInventoryLists)
        };
        lists.Add(dataList);
      }
    }
    private List<DataItemInfoSerialized> GetItems(List<ItemInventoryInfo> itemInventoryList)
    {
      List<DataItemInfoSerialized> itemInfoSerializeds = new List<DataItemInfoSerialized>();
      foreach (var item in (itemInventoryList.ToList()))
      {
        DataItemInfoSerialized dataItemInfo = new DataItemInfoSerialized();
        dataItemInfo.Id = item.IdInventory;
        dataItemInfo.Count = item.Count;
        // Only the referenced item's Id is kept, so each entry needs a non-null ItemObject.
        dataItemInfo.ItemInfoId = item.ItemObject.Id;
        itemInfoSerializeds.Add(dataItemInfo);
      }
      return itemInfoSerializeds;
    }
  }
}
