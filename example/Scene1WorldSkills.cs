// Scene 1, the world's level, skills and spells, as a scene file would build them: the level
// view and its exp button; the skills screen with the common and monster trees, their nodes'
// tooltips and the tooltip panel; the spell tree (PlayerSpell, the spells, the info window, slot
// numbers); the three spell slots; the casting assets (direction anchors, aura canvas, projectile,
// aura, meteor, slow effect).
// Runs right after Scene1World and wires to its objects (Scenes.Player, UiCanvas, SkillsCanvas...).
// No game logic: the scripts in src/ play it.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Characters.Player;
using Assets.Characters.Player.Magic;
using Assets.Characters.Player.Magic.Spell;
using Assets.Characters.Player.Magic.SpellMagic;
using UnityEngine;
using UnityEngine.UI;
using Skill = Assets.Characters.Player.PlayerSkills.SkillType;

public static partial class Scenes
{
    /// <summary>The exp the world's "ButtonExp" gives a click.</summary>
    internal const int ExpButtonAmount = 3000;

    /// <summary>Each spell's script by its AttributeSpell's name.</summary>
    internal static readonly Dictionary<string, Type> SpellScripts = new Dictionary<string, Type>
    {
        ["Fireball"] = typeof(FireballSpell),
        ["CriticalShot"] = typeof(CriticalShotSpell),
        ["AbsoluteZero"] = typeof(AbsoluteZeroSpell),
        ["SwordAsura"] = typeof(SwordAsuraSpell),
        ["FallingMeteor"] = typeof(FallingMeteorSpell),
        ["Lighting"] = typeof(LightingSpell),
        ["DivineLight"] = typeof(DivineLightSpell),
        ["IceDeath"] = typeof(IceDeathSpell),
        ["IceSharpening"] = typeof(IceSharpeningSpell),
        ["UraganIce"] = typeof(UraganIceSpell),
        ["ThePoisonedSword"] = typeof(ThePoisonedSwordSpell),
        ["HealthMinimum"] = typeof(HealthMinimumSpell),
        ["HealthLow"] = typeof(HealthLowSpell),
        ["HealthHight"] = typeof(HealthHightSpell),
        ["FullRecovery"] = typeof(FullRecoverySpell),
    };

    /// <summary>Every AttributeSpell the start registered, in the tree's order.</summary>
    internal static AttributeSpell[] SpellAttributes() => Resources.LoadAll<AttributeSpell>(GameAssets.SpellsPath);

    /// <summary>
    /// One child of magic per spell, named as its AttributeSpell (PlayerSpell finds saved slots by
    /// that name): an Image with the spell's icon, its Spells script holding the AttributeSpell, a
    /// MagicClick opening tree's info window (tree may be null where no tree is shown), and the
    /// "ImageLine" frame.
    /// </summary>
    internal static List<Spells> AddSpells(GameObject magic, TreeMagicSkills tree)
    {
        var list = new List<Spells>();
        AttributeSpell[] all = SpellAttributes();
        for (int i = 0; i < all.Length; i++)
        {
            GameObject node = Kit.Obj(all[i].name, magic);
            node.transform.localPosition = new Vector3(i % 5 * 150, -(i / 5) * 150, 0);
            Kit.Add<Image>(node, ("sprite", all[i].Icon));
            var spell = (Spells)node.AddComponent(SpellScripts[all[i].name]);
            spell.AttributeSpell = all[i];
            Kit.Add<MagicClick>(node, ("treeMagicSkills", tree));
            Kit.Image("ImageLine", node, "SpellFrame");
            list.Add(spell);
        }
        return list;
    }

    /// <summary>
    /// The three slot buttons "ButtonSlot1..3" under parent, each with a "Callback" cooldown image
    /// (inactive) holding a "Text", wired to MagicSlot1-3 of the MagicSlot put on parent.
    /// </summary>
    internal static MagicSlot AddMagicSlot(GameObject parent, GameKeyboards keyboards = null)
    {
        MagicSlot slot = parent.AddComponent<MagicSlot>();
        Action[] casts = { slot.MagicSlot1, slot.MagicSlot2, slot.MagicSlot3 };
        for (int n = 1; n <= 3; n++)
        {
            GameObject button = Kit.Button("ButtonSlot" + n, parent, casts[n - 1]).gameObject;
            button.transform.localPosition = new Vector3(n * 100, 0, 0);
            Kit.Text("Text", Kit.Image("Callback", button, active: false).gameObject);
            Kit.Set(slot, "buttonSlot" + n, button);
        }
        Kit.Set(slot, "gameKeyboards", keyboards);
        return slot;
    }

    // Each skill's tooltip: title, description, price in skill points.
    private static readonly Dictionary<Skill, (string title, string text, int price)> skillTips = new Dictionary<Skill, (string, string, int)>
    {
        [Skill.MaxHP_1] = ("Здоровье I", "+50 к максимальному здоровью", 1),
        [Skill.MaxHPAttack_1] = ("Натиск I", "Сила удара растёт со здоровьем", 1),
        [Skill.MaxHP_2] = ("Здоровье II", "+100 к максимальному здоровью", 2),
        [Skill.MaxHPAttack_2] = ("Натиск II", "Сила удара растёт со здоровьем ещё больше", 2),
        [Skill.SelfHealing] = ("Регенерация", "Здоровье понемногу восстанавливается", 3),
        [Skill.Time_1] = ("Время I", "Больше времени на раунд", 1),
        [Skill.Koef_1] = ("Точность I", "Выше коэффициент раунда", 1),
        [Skill.Time_2] = ("Время II", "Ещё больше времени на раунд", 2),
        [Skill.Koef_2] = ("Точность II", "Ещё выше коэффициент раунда", 2),
        [Skill.DoubleAttack] = ("Двойной удар", "Иногда бьёт дважды", 3),
        [Skill.Speed_1] = ("Скорость I", "Быстрее ходьба", 1),
        [Skill.Intellect_1] = ("Интеллект I", "Больше клавиш засчитывается", 1),
        [Skill.Speed_2] = ("Скорость II", "Ещё быстрее ходьба", 2),
        [Skill.Intellect_2] = ("Интеллект II", "Ещё больше клавиш засчитывается", 2),
        [Skill.Defense] = ("Защита", "Чаще промахи по вам", 3),
        [Skill.SelfHealingMax] = ("Регенерация+", "Быстрое восстановление здоровья", 5),
        [Skill.TripleAttack] = ("Тройной удар", "Иногда бьёт трижды", 5),
        [Skill.DefenseMax] = ("Защита+", "Намного чаще промахи по вам", 5),
        [Skill.UltiMaximum] = ("Максимум", "Вершина древа", 10),
        [Skill.MonsterBoost] = ("Охотник", "Знание монстров", 1),
        [Skill.MonsterWeakeningAttack] = ("Ослабление атаки", "Монстры бьют слабее", 2),
        [Skill.MonsterWeakeningDefense] = ("Ослабление защиты", "Монстры чаще пропускают удары", 2),
        [Skill.MonsterWeakeningHP] = ("Ослабление здоровья", "У монстров меньше здоровья", 2),
        [Skill.MonsterWeakeningLucky] = ("Ослабление удачи", "Монстрам меньше везёт", 2),
        [Skill.MonsterWeakeningHPAttack] = ("Ослабление натиска", "Раненые монстры бьют слабее", 2),
        [Skill.MonsterWeakeningHPDefense] = ("Ослабление стойкости", "Раненые монстры хуже защищаются", 2),
        [Skill.MonsterWeakeningHPMax] = ("Ослабление предела", "Меньше максимум здоровья монстров", 2),
        [Skill.MonsterWeakeningHPLucky] = ("Ослабление везения", "Раненым монстрам меньше везёт", 2),
        [Skill.MonsterSlimeAttack] = ("Слизь: атака", "Слизни бьют слабее", 3),
        [Skill.MonsterSlimeDefense] = ("Слизь: защита", "Слизни хуже защищаются", 3),
        [Skill.MonsterSlimeLucky] = ("Слизь: удача", "Слизням меньше везёт", 3),
        [Skill.MonsterTrapAttack] = ("Ловушка: атака", "Ловушки бьют слабее", 4),
        [Skill.MonsterTrapDefense] = ("Ловушка: защита", "Ловушки хуже защищаются", 4),
        [Skill.MonsterTrapLucky] = ("Ловушка: удача", "Ловушкам меньше везёт", 4),
        [Skill.MonsterAutoBoy] = ("Автобой", "Слабые монстры побеждаются сами", 5),
    };

    /// <summary>
    /// A tree canvas (inactive) with its points text, "ImageTree/Skills" holding a node per skill
    /// named like the SkillType (Image, ToolTip, tag "SkillCommon") with a line per requirement,
    /// the lines of a three-requirement skill under "CanvasImage", and the exit button.
    /// </summary>
    private static GameObject SkillTree(string name, GameObject parent, IEnumerable<Skill> skills, ToolTipManager tips)
    {
        GameObject tree = Kit.Canvas(name, parent, active: false).gameObject;
        GameObject nodes = Kit.Obj("Skills", Kit.Image("ImageTree", tree, "SkillTree").gameObject);
        var rules = new PlayerSkills();
        int i = 0;
        foreach (Skill skill in skills)
        {
            Image node = Kit.Image(skill.ToString(), nodes, "Skill" + skill);
            node.gameObject.tag = "SkillCommon";
            node.transform.localPosition = new Vector3(i % 5 * 120, -(i / 5) * 120, 0);
            var tip = skillTips.TryGetValue(skill, out var t) ? t : ("Враг " + skill.ToString().Substring(12), "Знание этого врага", 1);
            Kit.Add<ToolTip>(node.gameObject, ("toolTipManager", tips), ("min", new Vector2(i % 5 < 3 ? 0 : 1, 1)),
                ("max", new Vector2(i % 5 < 3 ? 0 : 1, 1)), ("nameSkill", tip.Item1), ("descriptionSkills", tip.Item2), ("priceSkills", tip.Item3));
            List<Skill> requires = rules.GetSkillRequirement(skill) ?? new List<Skill>();
            GameObject lines = requires.Count >= 3 ? Kit.Obj("CanvasImage", node.gameObject) : node.gameObject;
            for (int j = 0; j < requires.Count; j++) Kit.Image("ImageLine" + j, lines, "SkillLine");
            i++;
        }
        return tree;
    }

    static partial void WorldSkills()
    {
        GameObject ui = UiCanvas;

        // Level: texts, bar, the floating "+N exp" text's canvas and prefab, the exp button.
        GameObject levelObj = Kit.Obj("LevelView", ui);
        var floating = Kit.Text("TextLvlExp", null);
        Engine.MakePrefab(floating.gameObject);
        LevelView levelView = Kit.Add<LevelView>(levelObj, ("levelText", Kit.Text("TextLevel", levelObj)),
            ("txtExp", Kit.Text("TextExp", levelObj)), ("txtExpMax", Kit.Text("TextExpMax", levelObj)),
            ("expBarImg", Kit.Image("ExpBar", levelObj, "FillWhiteRectangle")),
            ("canvasTextExp", Kit.Canvas("CanvasTextExp", levelObj).gameObject), ("objTextLvlExp", floating));
        Kit.Add<StartLevelView>(levelObj, ("levelView", levelView), ("playerController", PlayerController));
        Kit.Button("ButtonExp", ui, () => levelView.ClickButtonExp(ExpButtonAmount));

        // The skill tooltip panel (Scene1World's, inactive) gets its manager and texts.
        GameObject panel = ToolTipPanelSkills;
        ToolTipManager tips = Kit.Add<ToolTipManager>(panel, ("textName", Kit.Text("TextName", panel)),
            ("textDescription", Kit.Text("TextDescription", panel)), ("textPrice", Kit.Text("TextPrice", panel)));

        // The skills screen inside Scene1World's skills canvas: the trees and the buttons opening them.
        GameObject screen = SkillsCanvas;
        Skill[] all = ((Skill[])Enum.GetValues(typeof(Skill))).Skip(1).ToArray();
        GameObject common = SkillTree("CanvasCommonTree", screen, all.TakeWhile(s => s != Skill.MonsterBoost), tips);
        GameObject monster = SkillTree("CanvasMonsterTree", screen, all.SkipWhile(s => s != Skill.MonsterBoost), tips);
        TreeCommonSkills commonTree = Kit.Add<TreeCommonSkills>(common, ("skillsPoint", Kit.Text("TextSkillsPoint", common)));
        TreeMonsterSkills monsterTree = Kit.Add<TreeMonsterSkills>(monster, ("skillsPoint", Kit.Text("TextSkillsPoint", monster)));
        Kit.Button("ButtonExitCommon", common, commonTree.ExitCommonTree);
        Kit.Button("ButtonExitMonster", monster, monsterTree.ExitMonsterTree);

        // The spell tree: its spells, the info window, buy and equip.
        GameObject magicTree = Kit.Canvas("CanvasMagicTree", screen, active: false).gameObject;
        GameObject magic = Kit.Obj("Magic", magicTree);
        GameObject info = Kit.Canvas("CanvasMagicInfo", magicTree, active: false).gameObject;
        Image spellImage = Kit.Image("ImageMagic", info);
        Kit.Image("IsBoss", spellImage.gameObject, "Crown");
        GameObject effects = Kit.Obj("DamageMagicPosition", info);
        var spellOwner = Kit.Obj("PlayerSpell", ui);
        TreeMagicSkills tree = magicTree.AddComponent<TreeMagicSkills>();
        PlayerSpell playerSpell = Kit.Add<PlayerSpell>(spellOwner, ("magicCanvas", magicTree.GetComponent<Canvas>()), ("magic", magic));
        AddSpells(magic, tree);
        GameObject buy = Kit.Button("ButtonBuy", info, tree.ByMagic).gameObject;
        Kit.Text("Text", buy, "Купить");
        GameObject use = Kit.Button("ButtonUse", info, tree.UseSlotMagic).gameObject;
        Kit.Text("Text", use, "Надеть");
        foreach (var (field, textName) in new[] { ("magicName", "TextMagicName"), ("magicLevel", "TextMagicLevel"),
            ("magicDescription", "TextMagicDescription"), ("magicReqirement", "TextMagicMana"), ("magicRollback", "TextMagicRollback"),
            ("magicPrice", "TextMagicPrice"), ("magicDebug", "TextMagicDebug") })
            Kit.Set(tree, field, Kit.Text(textName, info));
        Kit.Set(tree, "canvasMagicInfo", info.GetComponent<Canvas>());
        Kit.Set(tree, "imageMagic", spellImage);
        Kit.Set(tree, "buttonPrice", buy);
        Kit.Set(tree, "buttonUse", use);
        Kit.Set(tree, "playerSpell", playerSpell);
        Kit.Button("ButtonExitMagic", magicTree, tree.ExitMagicTree);

        // Effect icons of the info window, and the slot numbers on the tree.
        GameObject effectIcon = Kit.Obj("ImageDamageInfo", tag: "DamagaMagicTag");
        effectIcon.AddComponent<Image>();
        Engine.MakePrefab(effectIcon);
        Kit.Add<DamageAssets>(Kit.Obj("DamageAssets", ui), ("pfDamageMagic", effectIcon.transform),
            ("damageMagicPosition", effects.transform), ("emptySprite", Kit.Sprite("FillWhiteRectangle")));
        GameObject number = Kit.Image("ImageNumberSlot", null).gameObject;
        Engine.MakePrefab(number);
        Kit.Add<SpellAssets>(Kit.Obj("SpellAssets", ui), ("number1", Kit.Sprite("Number1")), ("number2", Kit.Sprite("Number2")),
            ("number3", Kit.Sprite("Number3")), ("pfNumberSlot", number.transform));

        // The skills screen's controller and the buttons of its trees.
        ScillsInterface scills = Kit.Add<ScillsInterface>(Kit.Obj("ScillsInterface", ui), ("toolTipManager", tips),
            ("canvasScills", screen.GetComponent<Canvas>()), ("canvasCommonTree", common.GetComponent<Canvas>()),
            ("canvasMagicTree", magicTree.GetComponent<Canvas>()), ("canvasMonsterTree", monster.GetComponent<Canvas>()),
            ("controller", PlayerController), ("treeCommonSkills", commonTree), ("treeMonsterSkills", monsterTree));
        Kit.Button("ButtonSkills", ui, scills.CanvasActivate);
        Kit.Button("ButtonTreeCommon", screen, scills.TreeCommon);
        Kit.Button("ButtonTreeMonster", screen, scills.TreeMonster);
        Kit.Button("ButtonTreeMagic", screen, scills.TreeMagic);

        // The spell slots of the world.
        AddMagicSlot(Kit.Obj("MagicSlot", ui));

        // Casting: direction anchors and the aura canvas on the player; the effects' prefabs. The
        // anchors' small scale makes the meteor's fall from (-1200, 1300) take about a second.
        Transform Anchor(string name, float x, float y)
        {
            GameObject a = Kit.Obj(name, Player);
            a.transform.localPosition = new Vector3(x, y, 0);
            a.transform.localScale = new Vector3(0.002f, 0.002f, 1);
            return a.transform;
        }
        GameObject projectile = Kit.Obj("MagicProjectile");
        projectile.AddComponent<Image>();
        Kit.Add<BoxCollider2D>(projectile, ("isTrigger", true));
        GameObject aura = Kit.Obj("MagicAura", tag: "SpellActivate");
        Kit.Add<SpriteRenderer>(aura, ("sprite", Kit.Sprite("Aura")));
        Kit.Add<CircleCollider2D>(aura, ("isTrigger", true));
        GameObject meteor = Kit.Obj("Meteor");
        meteor.AddComponent<Image>();
        Kit.Add<BoxCollider2D>(meteor, ("isTrigger", true));
        meteor.AddComponent<DetectionZonePlayer>();
        GameObject slow = Kit.Obj("EffectSlow");
        Kit.Add<SpriteRenderer>(slow, ("sprite", Kit.Sprite("Slow")));
        slow.AddComponent<EffectSlow>();
        foreach (GameObject prefab in new[] { projectile, aura, meteor, slow }) Engine.MakePrefab(prefab);
        Kit.Add<MagicActivateAssets>(Kit.Obj("MagicActivateAssets"),
            ("pfMagicActivateRight", Anchor("MagicRight", 0.5f, 0)), ("pfMagicActivateLeft", Anchor("MagicLeft", -0.5f, 0)),
            ("pfMagicActivateUp", Anchor("MagicUp", 0, 0.5f)), ("pfMagicActivateDown", Anchor("MagicDown", 0, -0.5f)),
            ("CanvasAura", Kit.Canvas("CanvasAura", Player).transform), ("pfMagicActivate", projectile.transform),
            ("pfMagicAuraActivate", aura.transform), ("pfMagicActivateMeteor", meteor.transform), ("pfMagicAuraEffect", slow.transform));
    }
}
