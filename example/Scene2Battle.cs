// Scene 2, the battle, as a scene file would build it: GameKeyboards with its texts, bars, keyboard
// cells and buttons; the player's and the enemy's sprites with their animators' clip events; the
// spell slots; the status icons and their description. No game logic: GameKeyboards plays it.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void Battle()
    {
        Kit.Add<Camera>(Kit.Obj("Main Camera", tag: "MainCamera"));
        GameObject root = Kit.Obj("GameKeyboards");
        GameKeyboards game = root.AddComponent<GameKeyboards>();

        // The fighters: the player's sprite on the left, the enemy's on the right.
        GameObject player = Kit.Obj("SpritePlayer");
        player.transform.position = new Vector3(-3, 0, 0);
        Kit.Add<SpriteRenderer>(player, ("sprite", Kit.Sprite("PlayerBattle")));
        Kit.Add<PlayerClass>(player, ("gameKeyboards", game));
        player.AddComponent<Animator>().AddClipEvent("IsAttack", true, "AttackMonster", "AttackMonsterEnd", "PerehodNaEnemy");

        GameObject enemy = Kit.Obj("SpriteEnemy");
        enemy.transform.position = new Vector3(3, 0, 0);
        enemy.AddComponent<SpriteRenderer>();
        Kit.Add<EnemyClass>(enemy, ("gameKeyboards", game));
        enemy.AddComponent<Animator>().AddClipEvent("IsAttack", true, "AttackPlayer", "AttackPlayerEnd", "PerehodNaPlayer");

        // Bars of each side; damage texts are placed on these canvases.
        GameObject ip = Kit.Canvas("Interface_Player").gameObject;
        GameObject ie = Kit.Canvas("Interface_Enemy").gameObject;

        // Whose turn it is: name, attack, defence, ratio and the round's timer.
        GameObject info = Kit.Canvas("Interface_Info").gameObject;

        // A round's progress: sets typed of the most allowed (Intellect).
        GameObject koef = Kit.Canvas("Canvas_Koef").gameObject;

        // The six letters of a round.
        GameObject keys = Kit.Canvas("Keyboards").gameObject;
        for (int i = 1; i <= 6; i++) Kit.Text("keyboard" + i + "Text", Kit.Image("keyboard" + i + "Image", keys, "Keyboard").gameObject, " ");

        GameObject buttons = Kit.Canvas("Buttons").gameObject;
        Kit.Text("AttackLabel", Kit.Button("ButtonAttack", buttons, () => game.ButtonAttack()).gameObject, "Атака");
        Kit.Text("DefenseLabel", Kit.Button("ButtonDefense+", buttons, () => game.ButtonDefence()).gameObject, "Защита+");
        Kit.Text("RunLabel", Kit.Button("ButtonRun", buttons, () => game.ButtonRun()).gameObject, "Бежать");

        // The spell slots "ButtonSlot1..3" (each with "Callback" / "Text"), and the spells the saved
        // slots name, found again here by PlayerSpell: Scene1WorldSkills builds both.
        MagicSlot magicSlot = AddMagicSlot(Kit.Canvas("MagicSlots").gameObject, game);
        Canvas magicCanvas = Kit.Canvas("MagicCanvas", active: false);
        GameObject magic = Kit.Obj("Magic", magicCanvas.gameObject);
        AddSpells(magic, null);
        Kit.Add<PlayerSpell>(Kit.Obj("PlayerSpell"), ("magicCanvas", magicCanvas), ("magic", magic));

        // The description shown while a status icon is hovered: its effect, icon and turns left.
        Canvas describe = Kit.Canvas("DamageMagicCanvas", tag: "DamageMagicCanvas");
        describe.enabled = false;
        Image describeIcon = Kit.Image("DamageMagicImage", describe.gameObject);
        Kit.Text("DamageMagicText", describe.gameObject, "Какой-то текст").gameObject.tag = "DamageMagicText";
        TextMeshProUGUI describeTurns = Kit.Text("DamageMagicRollback", describe.gameObject);

        // Status icons of the boss spells: under "Content", made from the prefab below (an Image
        // with its "Rollback" turns text and the hover description).
        GameObject status = Kit.Canvas("StatusMagic").gameObject;
        Kit.Obj("Content", status);
        GameObject icon = Kit.Obj("DamageMagic");
        icon.AddComponent<Image>();
        Kit.Text("Rollback", icon);
        Kit.Add<DamageMagicEnter>(icon, ("textRollback", describeTurns), ("imageMagic", describeIcon));
        Engine.MakePrefab(icon);
        Kit.Add<AssetsPFImageMagic>(status, ("pfImageMagic", icon.transform));

        Kit.Set(game, "txtName", Kit.Text("NameText", info));
        Kit.Set(game, "txtAttack", Kit.Text("AttackText", info));
        Kit.Set(game, "txtAttackEquipment", Kit.Text("AttackEquipmentText", info));
        Kit.Set(game, "txtDefense", Kit.Text("DefenseText", info));
        Kit.Set(game, "txtDefenseEquipment", Kit.Text("DefenseEquipmentText", info));
        Kit.Set(game, "txtRatio", Kit.Text("RatioText", info));
        Kit.Set(game, "txtTime", Kit.Text("TimeText", info));
        Kit.Set(game, "canvasKoef", koef.GetComponent<Canvas>());
        Kit.Set(game, "txtKoefCount", Kit.Text("KoefCountText", koef));
        Kit.Set(game, "txtKoefCountMax", Kit.Text("KoefCountMaxText", koef));
        Kit.Set(game, "txtHP", Kit.Text("HPText", ip));
        Kit.Set(game, "txtHPMax", Kit.Text("HPMaxText", ip));
        Kit.Set(game, "hp_strip", Kit.Image("HPStrip", ip, "FillWhiteRectangle"));
        Kit.Set(game, "txtMana", Kit.Text("ManaText", ip));
        Kit.Set(game, "txtManaMax", Kit.Text("ManaMaxText", ip));
        Kit.Set(game, "mana_strip", Kit.Image("ManaStrip", ip, "FillWhiteRectangle"));
        Kit.Set(game, "spritePlayer", player);
        Kit.Set(game, "txtHPEnemy", Kit.Text("HPEnemyText", ie));
        Kit.Set(game, "txtHPMaxEnemy", Kit.Text("HPMaxEnemyText", ie));
        Kit.Set(game, "hp_stripEnemy", Kit.Image("HPEnemyStrip", ie, "FillWhiteRectangle"));
        Kit.Set(game, "spriteEnemy", enemy);
        Kit.Set(game, "magicSlot", magicSlot);
    }
}
