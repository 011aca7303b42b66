/*
 * Checks that loading a chest restores each saved slot's item by looking up the saved ItemInfoId
 * among the registered item assets. The test writes a chest save first, then builds the IntChest
 * component, which fills the registered Chest asset from that save.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BinarySerializer.ModelsSave;
using UnityEngine;
using Xunit;

/// <summary>A chest's saved slots come back as the items of their ItemInfoId.</summary>
public class ChestSaveTests
{
    /// <summary>
    /// Array index equals item id, so items[i] is the item a saved ItemInfoId of i must resolve to.
    /// </summary>
    private static ItemInfo[] Items() => Enumerable.Range(0, 6).Select(i =>
    {
        var item = Kit.Asset<ItemInfo>("Item" + i, ("id", i), ("img", Kit.Sprite("item" + i)));
        Engine.AddAsset("Item/Item" + i, item);
        return item;
    }).ToArray();

    [Fact]
    public void ChestSlotComesBackAsTheItemOfItsItemInfoId()
    {
        Game.Start(host: false);
        ItemInfo[] items = Items();
        var chest = Kit.Asset<ItemInventoryList>("Chest", ("IdList", 0), ("itemInventoryLists", new List<ItemInventoryInfo>()));
        Engine.AddAsset("Item/ItemInventory/Chest", chest);
        var data = new DataChestSerialized();
        // Slot Id 4 becomes IdInventory, while ItemInfoId 1 must pick items[1], not the item with
        // id 4.
        data.lists.Add(new DataListSerialized { Id = 0, items = { new DataItemInfoSerialized { Id = 4, Count = 2, ItemInfoId = 1 } } });
        BinarySerializer.SerializeChestList(data);

        Engine.Build(() => Kit.Obj("Chest").AddComponent<IntChest>());

        Assert.Same(items[1], chest.ItemInventoryLists[0].ItemObject);
        Assert.Equal(4, chest.ItemInventoryLists[0].IdInventory);
    }
}
