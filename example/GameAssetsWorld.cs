// The start's item and world assets, as the scripts load them through Resources: the items under
// "Item" in Id order (Enemies' drops index them 1 to 5), the player's Inventory, the chest's list,
// the world's monster list, the battle's enemy and the spawn point. Art is blank named sprites.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameAssets
{
    static partial void RegisterItems()
    {
        // Id, path and name, sprite, stack size, price, what it does and by how much.
        var items = new List<ItemInfo>();
        foreach (var (id, path, name, max, price, type, help, info) in new[]
        {
            (0, "Empty", "", 1, 0, ItemInfo.TypeHelps.None, 0, ""),
            (1, "HealthPotion", "Зелье здоровья", 10, 10, ItemInfo.TypeHelps.Health, 20, "Красное зелье"),
            (2, "ManaPotion", "Зелье маны", 10, 15, ItemInfo.TypeHelps.Mana, 10, "Синее зелье"),
            (3, "SoulCrystal", "Кристалл души", 1, 500, ItemInfo.TypeHelps.None, 0, "Редкий трофей призраков"),
            (4, "Sword", "Меч", 1, 100, ItemInfo.TypeHelps.Sword, 5, "Острый меч"),
            (5, "Shield", "Щит", 1, 80, ItemInfo.TypeHelps.Shield, 10, "Крепкий щит"),
        })
        {
            // The empty item's image is the empty sprite: the cells compare sprites by name.
            ItemInfo item = Kit.Asset<ItemInfo>(path, ("id", id), ("nameItem", name),
                ("img", Kit.Sprite(id == 0 ? "FillWhiteRectangle" : path)), ("maxCountObject", max), ("priceKulta", price),
                ("listExchange", ItemInfo.Exchange.None), ("info", info), ("typeHelp", type), ("help", help));
            Engine.AddAsset("Item/" + path, item);
            items.Add(item);
        }

        ItemInventoryInfo Slot(int id, int count) => new ItemInventoryInfo { IdInventory = id, Count = count, ItemObject = items[id] };

        // The player's 20 slots: two health potions and a sword to start with.
        var slots = new List<ItemInventoryInfo> { Slot(1, 2), Slot(4, 1) };
        while (slots.Count < 20) slots.Add(Slot(0, 0));
        Inventory inventory = Kit.Asset<Inventory>("Inventory", ("inventoryList", slots));
        Engine.AddAsset("Inventory/Inventory", inventory);

        // The chest's 10 slots (the window shows them after the player's 20).
        var chest = new List<ItemInventoryInfo> { Slot(5, 1), Slot(2, 3), Slot(1, 2) };
        while (chest.Count < 10) chest.Add(Slot(0, 0));
        ChestInfo chestInfo = Kit.Asset<ChestInfo>("Chest", ("id", "Chest"), ("spriteIcon", Kit.Sprite("Chest")));
        Engine.AddAsset("Item/ItemInventory/Chest", Kit.Asset<ItemInventoryList>("Chest", ("chestInfos", chestInfo),
            ("IdList", 0), ("inventory", inventory), ("itemInventoryLists", chest)));
    }

    static partial void RegisterWorld()
    {
        // LoadingSceneGame fills the monster list with the world's layer 6 objects.
        Engine.AddAsset("Enemies/Enemies_all", Kit.Asset<EnemyInfo>("Enemies_all", ("enemies", new List<GameObject>())));
        Engine.AddAsset("Enemies/Buttle/EnemyButtle", Kit.Asset<EnemyButtle>("EnemyButtle"));
        // Reborn's spawn point: where the world puts the player, until a checkpoint saves another.
        Engine.AddAsset("Player/PlayerPoint", Kit.Asset<SpawnPointInfo>("PlayerPoint", ("x", 2f), ("y", 1f)));
    }
}
