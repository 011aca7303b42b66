/*
 * Checks game rules through plain calls. It covers talent tier tables and upgrade gating, skill
 * prerequisites and points, and item description text. It also covers writing and reading every
 * save type, joining and splitting inventory lists, clamping player stats, and the probability
 * helper. Much of this state is static, so each test sets what it reads after Game.Start(false).
 * Saved and loaded objects are compared by their JSON, so the comparison is by content rather than
 * by reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using Assets.BinarySerializer.ModelsSave;
using Assets.Characters.Player;
using Assets.RandomHelp;
using Xunit;
using Skill = Assets.Characters.Player.PlayerSkills.SkillType;

/// <summary>The public rules the jobs rest on, through the first commit's classes as the game calls them.</summary>
public class RulesTests
{
    /// <summary>
    /// IncludeFields puts public fields into the JSON, not only properties, so field-only save
    /// models are compared too.
    /// </summary>
    private static string Json(object o) => JsonSerializer.Serialize(o, new JsonSerializerOptions { IncludeFields = true });

    [Fact]
    public void TalantTiersStopAtTheirTopLevelAndUpgradeNeedsTheNextLevel()
    {
        Game.Start(false);
        (int, int, int) Attack(int l) { PlayerTalants.LvlAttack = (l, 0, 0); return PlayerTalants.LvlAttack; }
        (int, float, int) Defence(int l) { PlayerTalants.LvlDefence = (l, 0, 0); return PlayerTalants.LvlDefence; }
        // Setting a talent with only its level fills the other two parts from that level's tier.
        // At attack level 5 they are 1 and 2, at 6 they become 2 and 3, and past the top level 38
        // both are -1.
        Assert.Equal(new[] { (5, 1, 2), (6, 2, 3), (8, 2, 3), (9, 3, 4), (29, 3, 10), (30, 5, 11), (38, 5, 13), (39, -1, -1) },
            new[] { 5, 6, 8, 9, 29, 30, 38, 39 }.Select(Attack));
        // Defence uses fractional steps from 0.01 to 0.04. Its top level is 23, so 24 gives -1.
        Assert.Equal(new[] { (5, 0.01f, 2), (6, 0.02f, 3), (8, 0.02f, 3), (9, 0.03f, 4), (15, 0.03f, 6), (16, 0.04f, 6), (23, 0.04f, 8), (24, -1f, -1) },
            new[] { 5, 6, 8, 9, 15, 16, 23, 24 }.Select(Defence));

        PlayerTalants.LvlManaMax = (8, 0, 0); PlayerTalants.LvlSpeed = (9, 0, 0); PlayerTalants.LvlIntellect = (4, 0, 0); PlayerTalants.LvlLucky = (13, 0, 0);
        // Each of these is the last level with a tier: mana 8, speed 9, intellect 4 and lucky 13.
        Assert.Equal(((8, 5, 3), (9, 0.1f, 4), (4, 1, 4), (13, 5, 14)),
            (PlayerTalants.LvlManaMax, PlayerTalants.LvlSpeed, PlayerTalants.LvlIntellect, PlayerTalants.LvlLucky));
        PlayerTalants.LvlManaMax = (9, 0, 0); PlayerTalants.LvlSpeed = (10, 0, 0); PlayerTalants.LvlIntellect = (5, 0, 0); PlayerTalants.LvlLucky = (14, 0, 0);
        // One level higher, every stat reports -1 for both parts.
        Assert.Equal(((9, -1, -1), (10, -1f, -1), (5, -1, -1), (14, -1, -1)),
            (PlayerTalants.LvlManaMax, PlayerTalants.LvlSpeed, PlayerTalants.LvlIntellect, PlayerTalants.LvlLucky));

        // Each stat at its own level n (Attack 1 ... Lucky 6): the next level n + 1 must be within the count.
        PlayerTalants.LvlAttack = (1, 0, 0); PlayerTalants.LvlDefence = (2, 0, 0); PlayerTalants.LvlManaMax = (3, 0, 0);
        PlayerTalants.LvlSpeed = (4, 0, 0); PlayerTalants.LvlIntellect = (5, 0, 0); PlayerTalants.LvlLucky = (6, 0, 0);
        for (int n = 1; n <= 6; n++)
            Assert.Equal((false, true), (PlayerTalants.IsLevelUpgrade(n, n), PlayerTalants.IsLevelUpgrade(n, n + 1)));
        // Stat numbers outside 1 to 6 never upgrade, however large the target level.
        Assert.False(PlayerTalants.IsLevelUpgrade(0, 100) || PlayerTalants.IsLevelUpgrade(7, 100));
    }

    [Fact]
    public void SkillsNeedEveryPrerequisiteAndThePointsAndUnlockOnce()
    {
        Game.Start(false);
        // Starts from no unlocked skills and 3 points.
        PlayerSkills.SetUnlockedPlayer(new List<Skill>());
        PlayerSkills.SkillsCount = 3;
        var skills = new PlayerSkills();
        var raised = new List<Skill>();
        // Records each skill the event reports, so the unlock order can be compared with the
        // unlocked list.
        skills.OnSkillUnlocked += (s, e) => raised.Add(e.skillType);

        // A root skill returns null rather than an empty list; other skills list every
        // prerequisite.
        Assert.Null(skills.GetSkillRequirement(Skill.MaxHP_1));
        Assert.Equal(new[] { Skill.MaxHP_1 }, skills.GetSkillRequirement(Skill.MaxHP_2));
        Assert.Equal(new[] { Skill.MaxHP_2, Skill.MaxHPAttack_2 }, skills.GetSkillRequirement(Skill.SelfHealing));
        Assert.Equal(new[] { Skill.SelfHealing, Skill.DoubleAttack, Skill.Defense }, skills.GetSkillRequirement(Skill.TripleAttack));

        var group = new List<Skill> { Skill.MaxHP_1, Skill.MaxHP_2 };
        // Group colour goes from can-locked (none unlocked) to can-unlocked (some unlocked) to
        // unlocked (all unlocked).
        Assert.Equal(Color_UI.ColorSkillsCanLocked, skills.GetColorSkills(group));
        // Refused for a missing prerequisite, and for a price of 4 with only 3 points. Refusals
        // spend nothing.
        Assert.False(skills.TryUnlockSkill(Skill.MaxHP_2, 1));
        Assert.False(skills.TryUnlockSkill(Skill.MaxHP_1, 4));
        Assert.Equal(3, PlayerSkills.SkillsCount);
        Assert.True(skills.TryUnlockSkill(Skill.MaxHP_1, 1));
        // A skill unlocks only once; the 3 points go as 1 plus 2.
        Assert.False(skills.TryUnlockSkill(Skill.MaxHP_1, 1));
        Assert.Equal(Color_UI.ColorSkillsCanUnlocked, skills.GetColorSkills(group));
        Assert.True(skills.TryUnlockSkill(Skill.MaxHP_2, 2));
        Assert.Equal(Color_UI.ColorSkillsUnlocked, skills.GetColorSkills(group));
        Assert.Equal(new[] { Skill.MaxHP_1, Skill.MaxHP_2 }, raised);
        Assert.Equal(raised, PlayerSkills.GetUnlockedSkillTypeList());
        Assert.Equal(0, PlayerSkills.SkillsCount);

        Assert.False(skills.CanUnlock(Skill.SelfHealing));
        PlayerSkills.SetUnlockedPlayer(new List<Skill> { Skill.MaxHPAttack_2, Skill.SelfHealing, Skill.DoubleAttack });
        // SelfHealing is refused because MaxHP_2 is missing, not because it is already unlocked.
        Assert.Equal((false, true), (skills.CanUnlock(Skill.SelfHealing), skills.CanUnlock(Skill.MaxHP_1)));
        // TripleAttack still lacks Defense.
        Assert.False(skills.CanUnlock(Skill.TripleAttack));
        // Adding to the returned list changes the unlocked set, so the getter hands out the live
        // list.
        PlayerSkills.GetUnlockedSkillTypeList().AddRange(new[] { Skill.MaxHP_2, Skill.Defense });
        // CanUnlock checks only prerequisites: SelfHealing is already unlocked and still reports
        // true.
        Assert.True(skills.CanUnlock(Skill.SelfHealing) && skills.CanUnlock(Skill.TripleAttack));
    }

    [Fact]
    public void ItemDescriptionFollowsItsKindAndIsEmptyForNone()
    {
        Game.Start(false);
        // Each kind's text is built from help value 7, in enum order; the first kind gives an
        // empty string.
        string Text(ItemInfo.TypeHelps kind) => Kit.Asset<ItemInfo>("Item", ("typeHelp", kind), ("help", 7)).GetTextDescription();
        Assert.Equal(new[]
        {
            "", "Восстанавливает 7 маны", "Восстанавливает 7% маны", "Восстанавливает 7 пунктов здоровья",
            "Восстанавливает 7% здоровья", "Прибавляет 7 пунктов атаки", "Прибавляет 7% защиты",
        }, Enum.GetValues<ItemInfo.TypeHelps>().Select(Text));
    }

    [Fact]
    public void SavesRoundTripGiveDefaultsWithoutFilesAndRestoreResetsSettings()
    {
        Game.Start(false);
        // Before anything is saved, each load returns a default object, except graphics, which
        // returns null.
        Assert.Equal(Json(new GameData()), Json(BinarySerializer.Deserialize()));
        Assert.Equal(Json(new DataPlayerSerializer()), Json(BinarySerializer.DeserializePlayer()));
        Assert.Equal(Json(new DataEnemySerialized()), Json(BinarySerializer.DeserializeEnemy()));
        Assert.Equal(Json(new DataPlayerEquipmentSerialized()), Json(BinarySerializer.DeserializePlayerEquipment()));
        Assert.Equal(Json(new DataInventorySerialized()), Json(BinarySerializer.DeserializePlayerInventory()));
        Assert.Equal(Json(new DataChestSerialized()), Json(BinarySerializer.DeserializeChestList()));
        Assert.Null(BinarySerializer.DeserializeGraphics());

        var item = new DataItemInfoSerialized { Id = 2, Count = 3, ItemInfoId = 4 };
        var settings = new GameData { MusicVolume = 0.5f, MusicPitch = 2, MusicStereo = -1, MusicBlend = 0.3f };
        var player = new DataPlayerSerializer
        {
            PositionX = 1.5f, Level = 4, Money = 12, Ratio = 1.25f, LvlAttack = (4, 1, 2), LvlDefence = (3, 0.01f, 2),
            Slot2 = "Fireball", List = { Skill.MaxHP_1 }, EnemyDefeated = { "Slime1" },
        };
        var enemy = new DataEnemySerialized { EnemiesAll = { new DataEnemySerialized.DataEnemy { Name = "Slime", Health = 4, X = 2, ItemCountData = { (1, 2) } } } };
        var graphics = new DataGraphicsSerializer { QualityIndex = 2, ResolutionIndex = 1, IsFullScreen = false };
        var equipment = new DataPlayerEquipmentSerialized { Attack = 5, ItemInfoAttackId = 3, Defense = 2 };
        var inventory = new DataInventorySerialized { items = { item } };
        var chests = new DataChestSerialized { lists = { new DataListSerialized { Id = 1, items = { item } } } };
        BinarySerializer.Serialize(settings);
        BinarySerializer.SerializePlayer(player);
        BinarySerializer.SerializeEnemy(enemy);
        BinarySerializer.SerializeGraphics(graphics);
        BinarySerializer.SerializePlayerEquipment(equipment);
        BinarySerializer.SerializePlayerInventory(inventory);
        BinarySerializer.SerializeChestList(chests);
        // Every save type read back matches what was written, field for field.
        Assert.Equal(
            new[] { settings, player, enemy, graphics, equipment, inventory, (object)chests }.Select(Json),
            new object[]
            {
                BinarySerializer.Deserialize(), BinarySerializer.DeserializePlayer(), BinarySerializer.DeserializeEnemy(),
                BinarySerializer.DeserializeGraphics(), BinarySerializer.DeserializePlayerEquipment(),
                BinarySerializer.DeserializePlayerInventory(), BinarySerializer.DeserializeChestList(),
            }.Select(Json));

        // Restore returns settings 0.15, 1, 0 and 0 and writes them too, so the next Deserialize
        // gives the same values.
        Assert.Equal((0.15f, 1f, 0f, 0f), Restore(BinarySerializer.Restore()));
        Assert.Equal((0.15f, 1f, 0f, 0f), Restore(BinarySerializer.Deserialize()));

        // A save file holding a type other than the saves' own is refused before it is built.
        using (FileStream f = File.Create(Path.Combine(Game.DataPath, BinarySerializer.SETTING_SERIALIZED + BinarySerializer.END_PATH)))
            new BinaryFormatter().Serialize(f, new Version(1, 2));
        // Deserialize throws instead of falling back to defaults.
        Assert.Throws<SerializationException>(() => BinarySerializer.Deserialize());
        static (float, float, float, float) Restore(GameData d) => (d.MusicVolume, d.MusicPitch, d.MusicStereo, d.MusicBlend);
    }

    [Fact]
    public void InventoryListsJoinAndPartOnlyPastTheirSizesAndKeepSlotsSound()
    {
        Game.Start(false);
        ItemInfo[] items = Enumerable.Range(0, 3).Select(i => Kit.Asset<ItemInfo>("Item" + i, ("id", i))).ToArray();
        List<ItemInventoryInfo> Slots(int n) => Enumerable.Range(0, n).Select(_ => new ItemInventoryInfo { ItemObject = items[0] }).ToList();
        List<ItemInventoryInfo> own = Slots(20);
        // ToList gives the assets their own lists holding the same slot objects, so own and
        // chestSlots keep the first order for comparison.
        var inventory = Kit.Asset<Inventory>("Inventory", ("inventoryList", own.ToList()));
        List<ItemInventoryInfo> chestSlots = Slots(5);
        var chest = Kit.Asset<ItemInventoryList>("Chest", ("inventory", inventory), ("itemInventoryLists", chestSlots.ToList()));

        // Filling(25) puts the inventory's 20 slots in front of the chest's 5. A second call at
        // the same size adds nothing.
        chest.Filling(25);
        chest.Filling(25);
        Assert.Equal(own.Concat(chestSlots), chest.ItemInventoryLists);
        // Remove at the current size 25 does nothing; Remove(20) takes off the 20 slots at the
        // front.
        chest.Remove(25);
        Assert.Equal(25, chest.ItemInventoryLists.Count);
        chest.Remove(20);
        Assert.Equal(chestSlots, chest.ItemInventoryLists);

        // Sets slot 1's id and count, and takes its item from items by that id.
        chest.UpdateValues(1, new ItemInventoryObject { idInventory = 2, count = 3 }, items);
        Assert.Equal((2, 3, items[2]), (chestSlots[1].IdInventory, chestSlots[1].Count, chestSlots[1].ItemObject));
        // A negative value leaves the count at 0, and 6 then gives 6.
        chest.Replace(1, -4);
        Assert.Equal(0, chestSlots[1].Count);
        chest.Replace(1, 6);
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Index 5 is past the five slots. The failure is written to the console with the id and
        // item id rather than thrown, and slot 1 is untouched.
        try { chest.UpdateValues(5, new ItemInventoryObject { idInventory = 1, count = 1 }, items); }
        finally { Console.SetOut(console); }
        Assert.Contains("EXCEPTION:", log.ToString());
        Assert.Contains("id = 5 itemType = 1", log.ToString());
        Assert.Equal(6, chestSlots[1].Count);
        // Clear resets the slot to id 0, count 0 and the empty item items[0].
        chest.Clear(1, items);
        Assert.Equal((0, 0, items[0]), (chestSlots[1].IdInventory, chestSlots[1].Count, chestSlots[1].ItemObject));

        // A loaded list of 19 slots is ignored; one of 20 replaces the inventory's list.
        inventory.FillingInventory(Slots(19));
        Assert.Equal(own, inventory.InventoryList);
        List<ItemInventoryInfo> loaded = Slots(20);
        inventory.FillingInventory(loaded);
        Assert.Equal(loaded, inventory.InventoryList);
    }

    [Fact]
    public void PlayerStatsStopAtZeroAndRatioKeepsTwoDecimals()
    {
        Game.Start(false);
        // Each stat setter clamps negative values to 0.
        PlayerCharacter.Attack = PlayerCharacter.Defense = PlayerCharacter.Health = PlayerCharacter.Speed = PlayerCharacter.Intellect = PlayerCharacter.Lucky = -2.5f;
        PlayerCharacter.Mana = -3;
        Assert.Equal(new[] { 0f, 0, 0, 0, 0, 0, 0 }, new[] { PlayerCharacter.Attack, PlayerCharacter.Defense, PlayerCharacter.Health,
            PlayerCharacter.Speed, PlayerCharacter.Intellect, PlayerCharacter.Lucky, PlayerCharacter.Mana });
        // Ratio is rounded to two decimals: 1.236 becomes 1.24 and -0.8749 becomes -0.87.
        PlayerCharacter.Ratio = 1.236f;
        Assert.Equal(1.24f, PlayerCharacter.Ratio);
        PlayerCharacter.Ratio = -0.8749f;
        Assert.Equal(-0.87f, PlayerCharacter.Ratio);
    }

    [Fact]
    public void ProbabilityAlwaysPassesAt100AndNeverBelow0()
    {
        Game.Start(false);
        // Over 2000 draws, 100 passes every time and a value just below 0 never does.
        Assert.All(Enumerable.Range(0, 2000), _ => Assert.True(Randoms.Probability(100)));
        Assert.All(Enumerable.Range(0, 2000), _ => Assert.False(Randoms.Probability(-0.001f)));
    }
}
