using System.Collections.Generic;
using System.Linq;
using Assets.BinarySerializer.ModelsSave;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The mended slips: chest items by ItemInfoId, the boss bonus once, a checkpoint keeping progress.</summary>
public class SlipsTests
{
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
        data.lists.Add(new DataListSerialized { Id = 0, items = { new DataItemInfoSerialized { Id = 4, Count = 2, ItemInfoId = 1 } } });
        BinarySerializer.SerializeChestList(data);

        Engine.Build(() => Kit.Obj("Chest").AddComponent<IntChest>());

        Assert.Same(items[1], chest.ItemInventoryLists[0].ItemObject);
        Assert.Equal(4, chest.ItemInventoryLists[0].IdInventory);
    }

    [Fact]
    public void BossStatsAreTheSameAfterSaveAndLoad()
    {
        Game.Start(host: false);
        Items();
        Enemies Boss() => Kit.Add<Enemies>(Kit.Obj("Boss", tag: "Enemy|Ghost", layer: 6), ("isBoss", true));
        Enemies first = null;
        Engine.Build(() => { first = Boss(); first.gameObject.AddComponent<Animator>(); });
        var info = Kit.Asset<EnemyInfo>("Enemies_all", ("enemies", new List<GameObject> { first.gameObject }));
        var data = new DataEnemySerialized();
        data.SaveChanges(new[] { info });
        BinarySerializer.SerializeEnemy(data);

        Enemies second = null;
        Engine.Build(() => { second = Boss(); second.gameObject.AddComponent<Animator>(); });

        Assert.Equal(first.Attack, second.Attack);
        Assert.Equal(first.Speed, second.Speed);
        Assert.Equal(first.Intellect, second.Intellect);
    }

    [Fact]
    public void CheckpointKeepsLevelMoneyAndDefeatedMonsters()
    {
        Game.Start(host: false);
        PlayerCharacter.Level = 4;
        PlayerCharacter.Money = 70;
        PlayerCharacter.EnemyDefeated = new List<string> { "Slime1" };
        GameObject player = null;
        SpawnPoint point = null;
        Engine.Build(() =>
        {
            player = Kit.Obj("Player", tag: "Player");
            player.AddComponent<BoxCollider2D>();
            GameObject spawn = Kit.Obj("SpawnPoint");
            spawn.AddComponent<BoxCollider2D>().isTrigger = true;
            point = Kit.Add<SpawnPoint>(spawn, ("imageMessage", Kit.Obj("Message", spawn).transform),
                ("textMessage", Kit.Text("MessageText", spawn)));
        });
        player.transform.position = new Vector3(3, 2, 0);

        point.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());

        DataPlayerSerializer save = BinarySerializer.DeserializePlayer();
        Assert.Equal((4, 70, 3f), (save.Level, save.Money, save.PositionX));
        Assert.Equal(new[] { "Slime1" }, save.EnemyDefeated);
    }
}
