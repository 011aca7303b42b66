// Scene 1, the world, as a scene file would build it: the camera; the player with his sword,
// pick-up zone and follower sprite; the UI canvas (stats, inventory window with the chest's panel and
// the item cell, trader window, equipment, pause menu, checkpoint message, boss panel, battle loading
// screen, minimap, the skills canvas and tooltip panel that Scene1WorldSkills fills); the trader, the chest, the
// checkpoint, a potion on the ground, the monsters, Keyboard and LoadingSceneGame. Objects, names,
// tags, layers and serialized fields as the scripts look them up; no game logic.
using Assets.Characters.Enemy.Slime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void World()
    {
        Sprite empty = Kit.Sprite("FillWhiteRectangle");

        // The player (not on the monsters' layer 6), his body, the animator's attack clip, the
        // camera that follows him and the follower sprite that copies his pose.
        GameObject player = Kit.Obj("Player", tag: "Player");
        player.transform.position = new Vector3(2, 1, 0);
        player.AddComponent<Rigidbody2D>();
        Material material = new Material { name = "PlayerBase" };
        Kit.Add<SpriteRenderer>(player, ("sprite", Kit.Sprite("Player")), ("material", material));
        BoxCollider2D body = player.AddComponent<BoxCollider2D>();
        Animator animator = player.AddComponent<Animator>();
        animator.AddClipEvent("Attack", true, "SwordAttack", "EndSwordAttack");
        Kit.Obj("MainCamera", player, "MainCamera").AddComponent<Camera>();
        Kit.Add<SpriteRenderer>(Kit.Obj("Follower", player)).gameObject.AddComponent<SpriteRenderImageParent>();

        // The sword: four direction triggers, off until a swing, each passing its hits on.
        GameObject sword = Kit.Obj("SwordAttack", player);
        Collider2D Blade(string name)
        {
            GameObject blade = Kit.Obj(name, sword);
            blade.AddComponent<TriggerAttack>();
            return Kit.Add<BoxCollider2D>(blade, ("isTrigger", true), ("enabled", false));
        }
        SwordAttack swordAttack = Kit.Add<SwordAttack>(sword, ("swordColliderRight", Blade("SwordRight")),
            ("swordColliderLeft", Blade("SwordLeft")), ("swordColliderUp", Blade("SwordUp")), ("swordColliderDown", Blade("SwordDown")));
        PlayerController controller = Kit.Add<PlayerController>(player, ("animator", animator), ("swordAttack", swordAttack),
            ("materialBase", material), ("materialLevelUp", new Material { name = "PlayerLevelUp" }));
        DamageCharacter damage = Kit.Add<DamageCharacter>(player, ("physicCollider", body));
        InventoryPlayer inv = player.AddComponent<InventoryPlayer>();
        GameObject zone = Kit.Obj("ZoneItem", player);
        Kit.Add<CircleCollider2D>(zone, ("isTrigger", true));
        ZoneItem zoneItem = zone.AddComponent<ZoneItem>();

        // The UI canvas and its stats panel.
        GameObject ui = Kit.Canvas("CanvasUI").gameObject;
        GameObject stats = Kit.Obj("StatsPanel", ui);
        Kit.Add<InterfaceInventory>(stats, ("strip", Kit.Image("HealthBar", stats, "FillWhiteRectangle")),
            ("txtHP", Kit.Text("HealthText", stats)), ("txtHPMax", Kit.Text("HealthMaxText", stats)),
            ("stripMana", Kit.Image("ManaBar", stats, "FillWhiteRectangle")),
            ("txtStripMana", Kit.Text("ManaText", stats)), ("txtStripManaMax", Kit.Text("ManaMaxText", stats)),
            ("txtAttack", Kit.Text("AttackText", stats)), ("txtDefense", Kit.Text("DefenseText", stats)),
            ("txtMana", Kit.Text("ManaMaxStatText", stats)), ("txtSpeed", Kit.Text("SpeedText", stats)),
            ("txtIntellect", Kit.Text("IntellectText", stats)), ("txtLucky", Kit.Text("LuckyText", stats)),
            ("txtMoney", Kit.Text("MoneyText", stats)));

        // The fallen player's way back: Reborn, at the checkpoint.
        Kit.Button("RebornButton", ui, () => damage.Reborn());

        // A cell: an Image showing the item, its count text as a child (shown above one).
        GameObject Cell(string name, GameObject parent)
        {
            GameObject cell = Kit.Image(name, parent, "FillWhiteRectangle").gameObject;
            Kit.Text("Count", cell).gameObject.SetActive(false);
            return cell;
        }
        GameObject moving = Kit.Image("MovingItem", ui, "FillWhiteRectangle").gameObject;
        // An item cell (trader's, equipment's, the use/drop cell): a held item goes in, a click takes it back.
        TriggerDropTrader ItemCell(string name, GameObject parent)
        {
            GameObject cell = Cell(name, parent);
            return Kit.Add<TriggerDropTrader>(cell, ("movingObject", moving), ("textCell", cell.GetComponentInChildren<TextMeshProUGUI>(true)),
                ("cellEmpty", empty), ("inventoryPlayer", inv));
        }

        // The inventory window: the player's 20 cells, the chest's panel with its 10 (shown once E
        // opened the chest), and the item cell with its use and drop buttons.
        GameObject window = Kit.Image("InventoryWindow", ui, "InventoryWindow", active: false).gameObject;
        var cells = new GameObject[30];
        for (int i = 0; i < 20; i++) cells[i] = Cell("Cell" + i, window);
        GameObject chestPanel = Kit.Image("ChestPanel", window, "ChestPanel", active: false).gameObject;
        Kit.Text("ChestTitle", chestPanel, "Сундук");
        for (int i = 0; i < 10; i++) cells[20 + i] = Cell("ChestCell" + i, chestPanel);
        Kit.Set(inv, "backGroundChest", chestPanel);
        Kit.Set(inv, "IDLIST", 0);
        Kit.Set(inv, "cells", cells);
        Kit.Set(inv, "movingObject", moving);
        TriggerDropTrader itemCell = ItemCell("ItemCell", window);
        Kit.Text("UseItemText", Kit.Button("UseItem", window, () => itemCell.InventoryEnterItem()).gameObject, "Использовать");
        Kit.Text("DropItemText", Kit.Button("DropItem", window, () => itemCell.InventoryExitItem()).gameObject, "Выбросить");

        // The trader's window and its three cells.
        Canvas traderCanvas = Kit.Canvas("TraderCanvas", ui, active: false);
        Kit.Text("TraderTitle", traderCanvas.gameObject, "Торговец");
        var traderCells = new TriggerDropTrader[3];
        for (int i = 0; i < traderCells.Length; i++) traderCells[i] = ItemCell("TraderCell" + i, traderCanvas.gameObject);

        // Equipment: its canvas (TabsSkills opens it for 2) with the weapon and shield cells, their
        // state and bonus texts; the script stays on an active object, so the saved items count at once.
        Canvas equipmentCanvas = Kit.Canvas("EquipmentCanvas", ui, active: false);
        GameObject eq = equipmentCanvas.gameObject;
        EquipmentInterface equipment = Kit.Add<EquipmentInterface>(Kit.Obj("Equipment", ui), ("canvasEquipment", equipmentCanvas),
            ("cellItemRight", ItemCell("WeaponCell", eq).gameObject), ("cellItemRightText", Kit.Text("WeaponState", eq)),
            ("textAttackEquipment", Kit.Text("WeaponBonus", eq)),
            ("cellItemLeft", ItemCell("ShieldCell", eq).gameObject), ("cellItemLeftText", Kit.Text("ShieldState", eq)),
            ("textDefenseEquipment", Kit.Text("ShieldBonus", eq)));
        Kit.Text("EquipmentButtonText", Kit.Button("EquipmentButton", ui, () => equipment.ActivateCanvas()).gameObject, "Снаряжение");

        // The skills canvas and the skills tooltip panel, both inactive: Scene1WorldSkills fills them.
        Canvas skillsCanvas = Kit.Canvas("SkillsCanvas", ui, active: false);
        GameObject toolTipPanel = Kit.Image("ToolTipPanelSkills", ui, "ToolTipPanel", active: false).gameObject;
        Kit.Add<TabsSkills>(Kit.Obj("TabsSkills", ui), ("canvasSkills", skillsCanvas), ("canvasEquipment", equipmentCanvas));

        // The pause menu: Resume, Save, Quit to the main menu.
        GameObject pause = Kit.Image("PauseMenu", ui, "PauseMenu", active: false).gameObject;
        Menu menu = Kit.Add<Menu>(Kit.Obj("Menu", ui), ("pauseMenuUI", pause));
        Kit.Text("ResumeText", Kit.Button("Resume", pause, () => menu.MenuClick()).gameObject, "Продолжить");
        Kit.Text("SaveText", Kit.Button("Save", pause, () => menu.Save()).gameObject, "Сохранить");
        Kit.Text("QuitText", Kit.Button("Quit", pause, () => menu.QuitScene()).gameObject, "Выйти в меню");

        // The checkpoint's message (SpawnPoint hides it at start).
        Image spawnMessage = Kit.Image("SpawnMessage", ui, "Message");
        TextMeshProUGUI spawnText = Kit.Text("SpawnMessageText", spawnMessage.gameObject);

        // The boss panel: his image and stats, Run and Fight; Fight shows the battle's loading screen.
        Canvas battleLoading = Kit.Canvas("BattleLoading", ui, active: false);
        Kit.Add<SceneLoading>(battleLoading.gameObject, ("sceneID", 2),
            ("loadingtImg", Kit.Image("BattleLoadingBar", battleLoading.gameObject, "FillWhiteRectangle")),
            ("progressText", Kit.Text("BattleProgressText", battleLoading.gameObject, "0%")));
        DataHolder dataHolder = Kit.Add<DataHolder>(Kit.Obj("DataHolder", ui), ("canvas", battleLoading));
        Canvas bossPanel = Kit.Canvas("BossPanel", ui, active: false);
        GameObject bp = bossPanel.gameObject;
        TriggerEnemy bossTrigger = null;
        Button run = Kit.Button("Run", bp, () => bossTrigger.RunPlayer());
        Kit.Text("RunText", run.gameObject, "Бежать");
        Kit.Text("FightText", Kit.Button("Fight", bp, () => dataHolder.AttackMonster()).gameObject, "Сражаться");
        (string, object)[] bossFields =
        {
            ("ButtleArena", bossPanel), ("image", Kit.Image("BossImage", bp)), ("txtName", Kit.Text("BossName", bp)),
            ("txtAttack", Kit.Text("BossAttack", bp)), ("txtDefense", Kit.Text("BossDefense", bp)),
            ("txtHealth", Kit.Text("BossHealth", bp)), ("txtSpeed", Kit.Text("BossSpeed", bp)),
            ("txtIntellect", Kit.Text("BossIntellect", bp)), ("txtLucky", Kit.Text("BossLucky", bp)),
            ("playerController", controller), ("RunButton", run),
        };

        // The minimap (M) and the inventory button.
        Canvas miniMap = Kit.Canvas("MiniMap", ui, active: false);
        Kit.Image("MiniMapImage", miniMap.gameObject, "MiniMap");
        Button inventoryButton = Kit.Button("InventoryButton", ui, null);
        Kit.Text("InventoryButtonText", inventoryButton.gameObject, "Инвентарь");

        // The trader: G by him opens his window and the inventory.
        GameObject trader = Kit.Obj("Trader");
        trader.transform.position = new Vector3(-3, -2, 0);
        Kit.Add<SpriteRenderer>(trader, ("sprite", Kit.Sprite("Trader")));
        Kit.Add<BoxCollider2D>(trader, ("isTrigger", true));
        TraderCenterExchange exchange = Kit.Add<TraderCenterExchange>(trader, ("traderCells", traderCells));

        // The chest: E by it plays the opening clip, which shows the chest's panel; E again closes it.
        GameObject hint = Kit.Obj("ChestHint");
        Kit.Add<TextMeshPro>(hint, ("text", "E — открыть"));
        Engine.MakePrefab(hint);
        Kit.Add<ToolTipAssets>(Kit.Obj("ToolTipAssets"), ("pfUpToolTip", hint.transform));
        GameObject chest = Kit.Obj("Chest");
        chest.transform.position = new Vector3(-3, 2, 0);
        Kit.Add<SpriteRenderer>(chest, ("sprite", Kit.Sprite("Chest")));
        Kit.Add<BoxCollider2D>(chest, ("isTrigger", true));
        Animator chestAnimator = chest.AddComponent<Animator>();
        chestAnimator.AddClipEvent("Chest", 1, "OpenChestInventory");
        chestAnimator.AddClipEvent("Chest", 3, "CloseChestInventory");
        Kit.Add<IntChest>(chest, ("Inventory", chestPanel));
        chest.AddComponent<UpToolTip>();

        // The checkpoint.
        GameObject spawn = Kit.Obj("SpawnPoint");
        spawn.transform.position = new Vector3(0, 3, 0);
        Kit.Add<BoxCollider2D>(spawn, ("isTrigger", true));
        Kit.Add<SpawnPoint>(spawn, ("imageMessage", spawnMessage.transform), ("textMessage", spawnText));

        // Two mana potions lying near the start.
        ItemWorld.SpawnItemWorld(new Vector3(3, 1, 0), Resources.Load<ItemInfo>("Item/ManaPotion"), 2);

        // The monsters, on layer 6 with unique names (saves find them by name): a body, an animator
        // whose death clip sends Dead, the "Canvas"/"Strip" health bar, the "DetectionZone" and the
        // boss panel's trigger.
        void Monster(string name, string kind, float x, float y, bool boss = false)
        {
            GameObject m = Kit.Obj(name, tag: "Enemy|" + kind, layer: 6);
            m.transform.position = new Vector3(x, y, 0);
            m.AddComponent<Rigidbody2D>();
            Kit.Add<SpriteRenderer>(m, ("sprite", Kit.Sprite(name)));
            m.AddComponent<BoxCollider2D>();
            m.AddComponent<Animator>().AddClipEvent("IsDead", true, "Dead");
            Kit.Add<Enemies>(m, ("isBoss", boss));
            if (kind == "Slime") m.AddComponent<FuncMonster>();
            Kit.Image("Strip", Kit.Canvas("Canvas", m).gameObject, "HealthStrip");
            GameObject detection = Kit.Obj("DetectionZone", m);
            Kit.Add<DetectionZoneMonster>(detection, ("col", Kit.Add<CircleCollider2D>(detection, ("isTrigger", true))));
            TriggerEnemy trigger = Kit.Add<TriggerEnemy>(m, bossFields);
            if (boss) bossTrigger = trigger;
        }
        Monster("Slime", "Slime", 5, 1);
        Monster("Ghost", "Ghost", 8, 3);
        Monster("BossGhost", "Ghost", 12, 0, boss: true);

        // Keyboard: the world's keys, the inventory button and the window's close button.
        Keyboard keyboard = Kit.Add<Keyboard>(Kit.Obj("Keyboard"), ("menu", menu), ("inventory", window),
            ("canvasEnterTrader", traderCanvas), ("traderCenterExchange", exchange), ("inv", inv), ("player", controller),
            ("zoneItemPlayer", zoneItem), ("miniMap", miniMap), ("toolTipPanelSkills", toolTipPanel));
        inventoryButton.onClick.AddListener(() => keyboard.MouseOnInventory(true));
        Kit.Text("InventoryCloseText", Kit.Button("InventoryClose", window, () => keyboard.MouseOnInventory(false)).gameObject, "Закрыть");

        // Wakes after the monsters: it restores the player and removes the defeated ones.
        Kit.Obj("LoadingSceneGame").AddComponent<LoadingSceneGame>();

        Player = player;
        PlayerController = controller;
        UiCanvas = ui;
        SkillsCanvas = skillsCanvas.gameObject;
        ToolTipPanelSkills = toolTipPanel;
    }
}
