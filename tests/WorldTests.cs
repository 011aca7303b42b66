/*
 * Plays scene 1 from the main menu and checks loading, walking, sword fights, monster blows, death
 * and rebirth, pickups, the chest, the trader, equipment, the stats panel, pause, checkpoints, the
 * boss panel and the hotkeys. Input is scripted through Game.Do. Results are read from scene
 * objects, UI texts and sprites, and static player state; inventory and chest contents come from
 * assets loaded by Resources. To check that something persists, a fact saves through the pause
 * menu and then calls NewStart, which restarts the program on the saves written so far. Loop
 * helpers retry touches and swings, because defence makes some blows miss.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The world, scene 1: load, walk, fight, items, chest, trader, equipment, pause, checkpoint, boss and F12, played from the start.</summary>
public class WorldTests
{
    // The main menu's Play, then the loading screen's frames: the world is up.
    private static void Play() => Game.Do("click Play", "frames 10");

    private static void NewWorld()
    {
        Game.Start();
        Play();
    }

    // The program started anew (fresh statics and assets) on the saves written so far, then Play.
    private static void NewStart()
    {
        Game.Restart();
        Play();
    }

    /// <summary>
    /// Gets the Enemies component of the named monster in the scene.
    /// </summary>
    private static Enemies Monster(string name) => Game.Find(name).GetComponent<Enemies>();
    /// <summary>
    /// Reads an entry of the player inventory asset. In these checks an IdInventory of 0 marks an
    /// empty entry.
    /// </summary>
    private static ItemInventoryInfo Slot(int i) => Resources.Load<Inventory>("Inventory/Inventory").InventoryList[i];
    /// <summary>
    /// Reads an entry of the chest's item list asset, indexed the same way as the chest cells.
    /// </summary>
    private static ItemInventoryInfo ChestSlot(int i) => Resources.Load<ItemInventoryList>("Item/ItemInventory/Chest").ItemInventoryLists[i];
    private static string Text(string name) => Game.Find(name).GetComponent<TMP_Text>().text;
    private static string Sprite(string name) => Game.Find(name).GetComponent<Image>().sprite.name;
    private static Vector3 PlayerAt => Game.Find("Player").transform.position;

    // Touches the monster until its blow lands (the player's defence makes some miss); the player
    // is then invincible for a moment.
    private static void HurtBy(string monster)
    {
        // Success is judged by a drop in Health, so a missed blow is retried 16 frames later;
        // after 50 tries the fact fails.
        float before = PlayerCharacter.Health;
        for (int i = 0; i < 50; i++)
        {
            Game.Do("touch Player " + monster);
            if (PlayerCharacter.Health < before) return;
            Game.Do("frames 16");
        }
        Assert.Fail("no blow landed");
    }

    // Lets the monster's blows land until the player falls.
    private static void FallBy(string monster)
    {
        // Stops after 200 touches even if the player still stands.
        for (int i = 0; i < 200 && PlayerCharacter.Health > 0; i++) Game.Do("touch Player " + monster, "frames 16");
    }

    // Swings at the monster until it dies (its defence makes some blows miss).
    private static void Kill(string monster)
    {
        // GameObject.Find returns null once the monster is destroyed, which ends the loop. Each
        // swing is a mouse click followed by the right sword entering the monster.
        for (int i = 0; i < 200 && GameObject.Find(monster); i++) Game.Do("mouse", "enter SwordRight " + monster);
    }

    [Fact]
    public void Load_SavedPlayerAndMonstersComeBack()
    {
        NewWorld();
        // Walking diagonally for one second moves the player off the start point, so the restored
        // position shows that the save worked.
        Game.Do("axis 1 1", "wait 1", "axis 0 0");
        Vector3 at = PlayerAt;
        // The stats of all three monsters are captured as tuples in a fixed order, so the reload
        // is compared field by field.
        var stats = new[] { "Slime", "Ghost", "BossGhost" }.Select(n => Monster(n))
            .Select(m => (m.Name, m.Attack, m.Defense, m.Health, m.Speed, m.Intellect)).ToList();
        Game.Do("key Escape", "click Save");

        NewStart();
        Assert.Equal(at, PlayerAt);
        Assert.Equal(stats, new[] { "Slime", "Ghost", "BossGhost" }.Select(n => Monster(n))
            .Select(m => (m.Name, m.Attack, m.Defense, m.Health, m.Speed, m.Intellect)).ToList());
    }

    [Fact]
    public void Walk_MovesFacesAndTheFollowerCopiesThePose()
    {
        NewWorld();
        GameObject player = Game.Find("Player");
        float x = player.transform.position.x;
        Game.Do("axis 1 0", "wait 1");
        // At speed 1, one second of walking covers about one unit; the range allows for frame
        // timing.
        Assert.InRange(player.transform.position.x - x, 0.95f, 1.1f);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("Speed"));

        // Turning left flips the player, and the follower copies the flip.
        Game.Do("axis -1 0");
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Game.Find("Follower").GetComponent<SpriteRenderer>().flipX);
        Game.Do("axis 0 1");
        // Walking up selects position animation 1.
        Assert.Equal(1, player.GetComponent<PlayerController>().GetPositionAnimation());
        Game.Do("axis 0 0");
        Assert.Equal(0f, player.GetComponent<Animator>().GetFloat("Speed"));
    }

    [Fact]
    public void Sword_HitsLowerTheBarAndAKilledSlimeDropsItsLootAndStaysDead()
    {
        NewWorld();
        // A click enables the right sword's collider for exactly one frame; on the next frame it
        // is off, so a hit must land in that window.
        Game.Do("mouse", "frames 1");
        Assert.True(Game.Find("SwordRight").GetComponent<Collider2D>().enabled);
        Game.Do("frames 1");
        Assert.False(Game.Find("SwordRight").GetComponent<Collider2D>().enabled);

        Enemies slime = Monster("Slime");
        Image bar = slime.transform.Find("Canvas/Strip").GetComponent<Image>();
        // The loot is counted before the kill, from the items the slime will spawn.
        int loot = slime.GetItemCountWorldSpawn().Sum(l => l.ItemWorld.Count);
        for (int i = 0; i < 100 && slime; i++)
        {
            Game.Do("mouse", "enter SwordRight Slime");
            if (!slime) break;
            // Between blows the health strip shows Health / HealthMax.
            Assert.Equal(slime.Health / slime.HealthMax, bar.fillAmount, 4);
            // The sword leaves and two frames pass, so the next enter counts as a new hit.
            Game.Do("exit SwordRight Slime", "frames 2");
        }
        Assert.False(slime);
        // The kill is recorded by name in EnemyDefeated.
        Assert.Contains("Slime", PlayerCharacter.EnemyDefeated);
        // The ground's two mana potions, and the slime's loot.
        Assert.Equal(1 + loot, Object.FindObjectsOfType<ItemWorld>().Length);

        Game.Do("key Escape", "click Save");
        NewStart();
        // After a save and restart the defeated slime is not spawned again, while the ghost is.
        Assert.Null(GameObject.Find("Slime"));
        Assert.NotNull(GameObject.Find("Ghost"));
    }

    [Fact]
    public void Sword_AGhostRestoredAfterTwoSavesDropsTheLootItRolled()
    {
        NewWorld();
        // The ghost's loot is counted once. It must survive two save-and-restart cycles, so
        // killing the ghost afterwards drops the same number of items.
        int loot = Monster("Ghost").GetItemCountWorldSpawn().Sum(l => l.ItemWorld.Count);
        Game.Do("key Escape", "click Save");
        NewStart();
        Game.Do("key Escape", "click Save");
        NewStart();
        Kill("Ghost");
        Assert.Equal(1 + loot, Object.FindObjectsOfType<ItemWorld>().Length);
    }

    [Fact]
    public void Monsters_ChaseAndHurtUntilThePlayerFalls()
    {
        NewWorld();
        // Entering the slime's detection zone starts its move animation and flips its sprite.
        Game.Do("enter Player DetectionZone", "frames 1");
        Assert.True(Game.Find("Slime").GetComponent<Animator>().GetBool("IsMoving"));
        Assert.True(Game.Find("Slime").GetComponent<SpriteRenderer>().flipX);

        HurtBy("Ghost");
        // Right after a blow the player is invincible, so an immediate touch takes nothing.
        float health = PlayerCharacter.Health;
        Game.Do("touch Player Ghost");
        Assert.Equal(health, PlayerCharacter.Health);

        FallBy("Ghost");
        GameObject player = Game.Find("Player");
        // A fallen player plays the death animation, loses his collider and ignores movement
        // input.
        Assert.True(player.GetComponent<Animator>().GetBool("IsDead"));
        Assert.False(player.GetComponent<BoxCollider2D>().enabled);
        Vector3 at = player.transform.position;
        Game.Do("axis 1 0", "frames 10");
        Assert.Equal(at, player.transform.position);

        // Reborn restores full health, places the player at (2, 1, 0) and leaves a non-empty
        // inventory save.
        Game.Do("axis 0 0", "click RebornButton");
        Assert.Equal(PlayerCharacter.HealthMax, PlayerCharacter.Health);
        Assert.False(player.GetComponent<Animator>().GetBool("IsDead"));
        Assert.Equal(new Vector3(2, 1, 0), player.transform.position);
        Assert.NotEmpty(BinarySerializer.DeserializePlayerInventory().items);
    }

    [Fact]
    public void Monsters_TheRebornPlayerWalksAndIsHurtAgain()
    {
        NewWorld();
        FallBy("Ghost");
        // From x = 2, one second of walking right must pass 2.9, so movement input works again
        // after the rebirth.
        Game.Do("click RebornButton", "axis 1 0", "wait 1", "axis 0 0");
        Assert.True(PlayerAt.x > 2.9f);
        HurtBy("Ghost");
    }

    [Fact]
    public void PickUp_FTakesTheGroundItemIntoTheFirstFreeSlot()
    {
        NewWorld();
        // F picks the item up while the player is in its ZoneItem. The two mana potions, id 2,
        // land in slot 2, the first free one.
        Game.Do("enter ZoneItem ItemWorld_2", "key F");
        Assert.Null(GameObject.Find("ItemWorld_2"));
        Assert.Equal((2, 2), (Slot(2).IdInventory, Slot(2).Count));
        Game.Do("click InventoryButton");
        Assert.Equal("ManaPotion", Sprite("Cell2"));
        Assert.Equal("2", Game.Find("Cell2").transform.Find("Count").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void Chest_ItemMovedToThePlayerStaysAfterClosingAndReload()
    {
        NewWorld();
        Game.Do("enter Player Chest");
        // Entering the chest shows a hint clone under it; E opens the chest and stops time.
        Assert.NotNull(Game.Find("Chest").transform.Find("ChestHint(Clone)"));
        Game.Do("key E", "frames 2");
        Assert.Equal(0, Time.timeScale);
        Game.Do("key I");
        Assert.Equal("Shield", Sprite("ChestCell0"));
        Game.Do("click ChestCell0", "click Cell5", "key I");
        Assert.Null(GameObject.Find("InventoryWindow"));
        Assert.Equal(5, Slot(5).IdInventory);
        Assert.Equal(0, ChestSlot(0).IdInventory);
        // E closes the chest, and after the player leaves, time runs again.
        Game.Do("key E", "frames 2", "exit Player Chest");
        Assert.Null(GameObject.Find("ChestPanel"));
        Assert.Equal(1, Time.timeScale);
        Game.Do("key Escape", "click Save");

        NewStart();
        Assert.Equal((5, 1), (Slot(5).IdInventory, Slot(5).Count));
        // After the restart the chest still has all 10 entries: the moved one stays empty and the
        // next one keeps its three items of id 2.
        Assert.Equal(10, Resources.Load<ItemInventoryList>("Item/ItemInventory/Chest").ItemInventoryLists.Count);
        Assert.Equal(0, ChestSlot(0).IdInventory);
        Assert.Equal((2, 3), (ChestSlot(1).IdInventory, ChestSlot(1).Count));
    }

    [Fact]
    public void Chest_ItKeepsItsItemsAndAnItemTakenOutStaysOut()
    {
        NewWorld();
        Game.Do("click InventoryButton", "enter Player Chest", "key E", "frames 2", "key I", "key I");
        Assert.Equal("Shield", Sprite("ChestCell0"));
        // Using the item from Cell0 empties that cell, while the chest's second entry keeps its
        // items.
        Game.Do("click Cell0", "click ItemCell", "click UseItem", "key I", "key I");
        Assert.Equal("FillWhiteRectangle", Sprite("Cell0"));
        Game.Do("click InventoryClose");
        Assert.Equal((2, 3), (ChestSlot(1).IdInventory, ChestSlot(1).Count));
    }

    [Fact]
    public void TraderAndItemCells_ItemsGoAndComeBackAPotionHealsAndAnItemDrops()
    {
        NewWorld();
        // G next to the trader opens the trader window together with the inventory.
        Game.Do("enter Player Trader", "key G");
        Assert.NotNull(GameObject.Find("TraderCanvas"));
        Assert.NotNull(GameObject.Find("InventoryWindow"));
        // A click on a player cell and then on a trader cell moves the item across and empties
        // slot 0. Clicking the trader cell again brings it back as id 1 with count 2.
        Game.Do("click Cell0", "click TraderCell0");
        Assert.Equal("HealthPotion", Sprite("TraderCell0"));
        Assert.Equal(0, Slot(0).IdInventory);
        Game.Do("click TraderCell0");
        Assert.Equal((1, 2), (Slot(0).IdInventory, Slot(0).Count));
        // Slot 1 still holds item 4 after these clicks. G closes the trade, and time runs once the
        // player leaves.
        Game.Do("click Cell1", "click TraderCell1", "key G", "exit Player Trader");
        Assert.Null(GameObject.Find("TraderCanvas"));
        Assert.Equal(4, Slot(1).IdInventory);
        Assert.Equal(1, Time.timeScale);

        // After one landed blow the potion heals to full; the cell still shows a potion after one
        // use and is empty after the second.
        HurtBy("Slime");
        Game.Do("click InventoryButton", "click Cell0", "click ItemCell", "click UseItem");
        Assert.Equal(PlayerCharacter.HealthMax, PlayerCharacter.Health);
        Assert.Equal("HealthPotion", Sprite("ItemCell"));
        Game.Do("click UseItem");
        Assert.Equal("FillWhiteRectangle", Sprite("ItemCell"));

        // Drop spawns the sword as ItemWorld_4 within 0.3 of the player.
        Game.Do("click Cell1", "click ItemCell", "click DropItem");
        ItemWorld sword = Game.Find("ItemWorld_4").GetComponent<ItemWorld>();
        Assert.Equal("Меч", sword.GetItem().Name);
        Assert.True(Vector3.Distance(sword.transform.position, PlayerAt) < 0.3f);
    }

    [Fact]
    public void Equipment_ASwordInTheWeaponCellGivesItsBonusAndComesBack()
    {
        NewWorld();
        // The equipment window opens from the trader screen, and the weapon state starts as not in
        // use.
        Game.Do("enter Player Trader", "key G", "click EquipmentButton");
        Assert.NotNull(GameObject.Find("EquipmentCanvas"));
        Assert.Equal("Не используется!", Text("WeaponState"));
        // Moving the sword from slot 1 into the weapon cell adds 5 attack, shows +5 and empties
        // slot 1.
        Game.Do("click Cell1", "click WeaponCell");
        Assert.Equal("Sword", Sprite("WeaponCell"));
        Assert.Equal(("+5", "Используется!"), (Text("WeaponBonus"), Text("WeaponState")));
        Assert.Equal(5, PlayerEquipment.Attack);
        Assert.Equal(0, Slot(1).IdInventory);
        Game.Do("key G", "exit Player Trader", "key Escape", "click Save");

        // The bonus and the weapon cell come back after save and restart.
        NewStart();
        Assert.Equal(5, PlayerEquipment.Attack);
        Game.Do("click EquipmentButton");
        Assert.Equal("Sword", Sprite("WeaponCell"));
        Assert.Equal("+5", Text("WeaponBonus"));
    }

    [Fact]
    public void Equipment_AnotherKindSwappedIntoTheWeaponCellClearsTheSwordsBonus()
    {
        NewWorld();
        // A health potion placed in the weapon cell after the sword replaces it: the bonus text
        // goes empty, attack falls to 0 and itemAttack to null.
        Game.Do("enter Player Trader", "key G", "click EquipmentButton", "click Cell1", "click WeaponCell", "click Cell0", "click WeaponCell");
        Assert.Equal(("HealthPotion", ""), (Sprite("WeaponCell"), Text("WeaponBonus")));
        Assert.Equal((0, null), (PlayerEquipment.Attack, PlayerEquipment.itemAttack));
    }

    [Fact]
    public void StatsPanel_ShowsTheStatsAndFillsTheBars()
    {
        NewWorld();
        // These are the fresh save's values as the panel shows them; defence and luck carry a
        // percent sign.
        Assert.Equal(new[] { "30", "30", "10", "30", "3", "15%", "1", "5", "15%", "10000" },
            new[] { "HealthText", "HealthMaxText", "ManaText", "ManaMaxText", "AttackText", "DefenseText", "SpeedText",
                "IntellectText", "LuckyText", "MoneyText" }.Select(Text));
        // The mana bar shows 10 / 30.
        Assert.Equal(1 / 3f, Game.Find("ManaBar").GetComponent<Image>().fillAmount, 4);
        HurtBy("Ghost");
        // The health bar divides the current health by the maximum of 30.
        Assert.Equal(PlayerCharacter.Health / 30f, Game.Find("HealthBar").GetComponent<Image>().fillAmount, 4);
    }

    [Fact]
    public void PauseMenu_PausesResumesSavesAndQuits()
    {
        NewWorld();
        // Escape opens the pause menu and stops time; Resume closes it and restarts time.
        Game.Do("key Escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        Game.Do("click Resume");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);

        // Save resumes time and writes five .dll2 files into DataPath.
        Game.Do("key Escape", "click Save");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, Directory.GetFiles(Game.DataPath, "*.dll2").Length);
        EnemyInfo all = Resources.Load<EnemyInfo>("Enemies/Enemies_all");
        // Enemies_all is split into its first enemy and the rest, and SaveChanges over both lists
        // must still hold every enemy.
        EnemyInfo first = ScriptableObject.CreateInstance<EnemyInfo>(), rest = ScriptableObject.CreateInstance<EnemyInfo>();
        (first.Enemies, rest.Enemies) = (all.Enemies.Take(1).ToList(), all.Enemies.Skip(1).ToList());
        var enemies = new DataEnemySerialized();
        enemies.SaveChanges(new[] { first, rest });
        Assert.Equal(all.Enemies.Count, enemies.EnemiesAll.Count);
        // Quit returns to scene 0, where the play label now shows the continue text.
        Game.Do("key Escape", "click Quit", "frames 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Продолжить", Text("PlayText"));
        // After playing again, Escape still opens the pause menu.
        Play();
        Game.Do("key Escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
    }

    [Fact]
    public void Checkpoint_SavesThePlayerWhereHeStandsAndShowsItsMessage()
    {
        NewWorld();
        HurtBy("Slime");
        float health = PlayerCharacter.Health;
        // One second of walking up reaches the checkpoint, which stores the position in the
        // PlayerPoint asset and shows its saving message.
        Game.Do("axis 0 1", "wait 1", "axis 0 0", "enter Player SpawnPoint");
        Vector3 at = PlayerAt;
        Assert.Equal("Сохранение...", Text("SpawnMessageText"));
        SpawnPointInfo point = Resources.Load<SpawnPointInfo>("Player/PlayerPoint");
        Assert.Equal((at.x, at.y), (point.X, point.Y));
        // Leaving the checkpoint switches the message, and 6 s later the message object is gone.
        Game.Do("exit Player SpawnPoint");
        Assert.Equal("Удачи тебе мой друг!", Text("SpawnMessageText"));
        Game.Do("wait 6");
        Assert.Null(GameObject.Find("SpawnMessage"));

        // The restart places the player at the checkpoint, with the health lowered by the earlier
        // blow.
        NewStart();
        Assert.Equal(at, PlayerAt);
        Assert.Equal(health, PlayerCharacter.Health);
    }

    [Fact]
    public void Boss_TouchShowsItsStatsRunCostsFivePercentFightLoadsTheBattle()
    {
        NewWorld();
        Enemies boss = Monster("BossGhost");
        // Touching the boss pauses time and opens its panel with its name and health.
        Game.Do("touch Player BossGhost");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(boss.Name, Text("BossName"));
        Assert.Equal("100", Text("BossHealth"));
        float health = PlayerCharacter.Health, x = PlayerAt.x;
        // Run costs 1.5 health, five percent of the 30 maximum, and moves the player 0.7 to the
        // left; the panel closes and time resumes.
        Game.Do("click Run");
        Assert.Equal(health - 1.5f, PlayerCharacter.Health, 4);
        Assert.Equal(x - 0.7f, PlayerAt.x, 4);
        Assert.Null(GameObject.Find("BossPanel"));
        Assert.Equal(1, Time.timeScale);

        // After a second the boss is touched again and Fight loads scene 2. The boss object
        // survives the load and is the one stored in the EnemyButtle asset.
        Game.Do("wait 1", "touch Player BossGhost", "click Fight", "frames 10");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(boss);
        Assert.Same(boss, Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle").Enemies);
    }

    [Fact]
    public void MinimapInventoryButtonAndF12()
    {
        NewWorld();
        // M toggles the minimap on and off.
        Game.Do("key M");
        Assert.NotNull(GameObject.Find("MiniMap"));
        Game.Do("key M");
        Assert.Null(GameObject.Find("MiniMap"));
        // The inventory button opens the window and stops time.
        Game.Do("click InventoryButton");
        Assert.NotNull(GameObject.Find("InventoryWindow"));
        Assert.Equal("HealthPotion", Sprite("Cell0"));
        Assert.Equal(0, Time.timeScale);
        // F12 requests the quit through Engine.QuitRequested.
        Game.Do("key F12");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void InventoryCloseClosesTheWindowAndTimeRuns()
    {
        NewWorld();
        // InventoryClose closes the window and restores time, and a following Escape still opens
        // the pause menu.
        Game.Do("click InventoryButton", "click InventoryClose");
        Assert.Null(GameObject.Find("InventoryWindow"));
        Assert.Equal(1, Time.timeScale);
        Game.Do("key Escape");
        Assert.NotNull(GameObject.Find("PauseMenu"));
    }
}
