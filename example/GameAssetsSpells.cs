// The start's spell assets: an InfoSpell for each effect under "SpellMagic/DamageMagic" (the
// status icons' descriptions) and an AttributeSpell for each spell under "SpellMagic/Spells", in
// the order the spell tree shows them. The boss spells' effects cover every effect
// GameKeyboards.SpellActivateBonus handles. Art is blank named sprites. No game logic.
using System.Collections.Generic;
using UnityEngine;
using Help = AttributeSpell.InfoSpellHelp.InfoSpellHelps;

public static partial class GameAssets
{
    /// <summary>
    /// Folder that every spell below is registered under, so Fireball is found at
    /// "SpellMagic/Spells/Fireball".
    /// </summary>
    internal const string SpellsPath = "SpellMagic/Spells";

    /// <summary>
    /// One description per effect kind. Each key also names its InfoSpell asset and its icon sprite
    /// ("Effect" + key). A kind left out here gets no InfoSpell, so E throws KeyNotFoundException
    /// for any spell that uses it.
    /// </summary>
    private static readonly Dictionary<Help, string> effectTexts = new Dictionary<Help, string>
    {
        [Help.Attack] = "Урон врагу: атака плюс сила заклинания",
        [Help.DefenseProc] = "Защита врага снижена на столько процентов",
        [Help.Freezing] = "Враг заморожен и пропускает ходы",
        [Help.Health] = "Восстанавливает столько здоровья",
        [Help.HealthProc] = "Восстанавливает столько процентов здоровья",
        [Help.DefenseUpdate] = "Ваша защита выше на столько процентов",
        [Help.DefenseMonsterResult] = "Защита врага становится такой",
        [Help.AttackProc] = "Урон врагу: атака, умноженная на силу заклинания",
        [Help.HealthMax] = "Максимальное здоровье выше",
    };

    /// <summary>
    /// The effect infos must be built first, because E looks each effect entry's InfoSpell up in
    /// infos, and that table is only filled by the first loop.
    /// </summary>
    static partial void RegisterSpells()
    {
        var infos = new Dictionary<Help, InfoSpell>();
        foreach (var pair in effectTexts)
        {
            InfoSpell info = Kit.Asset<InfoSpell>(pair.Key.ToString(),
                ("icon", Kit.Sprite("Effect" + pair.Key)), ("description", pair.Value));
            infos[pair.Key] = info;
            // Registered under "SpellMagic/DamageMagic/" plus the asset's own name, so Resources
            // can load the infos as one folder.
            Engine.AddAsset("SpellMagic/DamageMagic/" + info.name, info);
        }
        // Builds one effect entry and passes Effect and Duration through unchanged. For example,
        // E(Help.Freezing, 0, 3) is a freeze of strength 0 with duration 3, linked to the Freezing
        // info.
        AttributeSpell.InfoSpellHelp E(Help help, int effect, int duration) => new AttributeSpell.InfoSpellHelp
        { Help = help, HelpFullInfo = infos[help], Effect = effect, Duration = duration };

        // The spells made so far, by name, so that a later spell's requirements can point at the
        // earlier assets.
        var spells = new Dictionary<string, AttributeSpell>();
        // Every name in requirements must belong to a spell declared earlier in this method,
        // otherwise spells[r] throws KeyNotFoundException. So prerequisites always come before the
        // spells that need them.
        void Spell(string name, string title, string description, int level, int price, int mana, int rollback,
            int step, bool boss, string[] requirements, params AttributeSpell.InfoSpellHelp[] effects)
        {
            var requires = new List<AttributeSpell>();
            foreach (string r in requirements) requires.Add(spells[r]);
            AttributeSpell a = Kit.Asset<AttributeSpell>(name, ("title", title), ("description", description),
                ("icon", Kit.Sprite("Spell" + name)), ("conditionLevel", level), ("price", price),
                ("requirementMana", mana), ("rollback", rollback), ("step", step), ("isBoss", boss),
                ("requirements", requires), ("infoSpellHelps", new List<AttributeSpell.InfoSpellHelp>(effects)),
                ("activateRight", Kit.Sprite(name + "Right")), ("activateLeft", Kit.Sprite(name + "Left")),
                ("activateUp", Kit.Sprite(name + "Up")), ("activateDown", Kit.Sprite(name + "Down")));
            // A name used twice would replace the entry here but add a second asset under the same
            // path, because AddAsset only appends.
            spells[name] = a;
            Engine.AddAsset(SpellsPath + "/" + name, a);
        }
        // A shared empty requirement list for the spells that need no other spell.
        string[] none = new string[0];

        // The world's spells: cast from a slot in scene 1.
        Spell("Fireball", "Огненный шар", "Шар огня летит вперёд и бьёт первого монстра", 1, 100, 4, 3, 1, false, none, E(Help.Attack, 20, 0));
        // Arguments run name, title, description, level, price, mana, rollback, step, boss,
        // requirements, effects. So CriticalShot needs level 5, costs 300, takes 8 mana, has
        // rollback 5 and step 1, needs Fireball, and deals AttackProc 10.
        Spell("CriticalShot", "Критический выстрел", "Быстрый дальний выстрел силой десяти атак", 5, 300, 8, 5, 1, false, new[] { "Fireball" }, E(Help.AttackProc, 10, 0));
        Spell("AbsoluteZero", "Абсолютный ноль", "Аура холода замедляет первого коснувшегося монстра", 3, 200, 6, 6, 3, false, none, E(Help.Freezing, 0, 3));
        // No effects are passed, so this spell's infoSpellHelps list is empty; Lighting and
        // DivineLight are the same.
        Spell("SwordAsura", "Меч Асуры", "Красная аура меча на 25 секунд", 10, 500, 10, 10, 1, false, new[] { "CriticalShot" });
        // Two effects on one spell: AttackProc 2 with duration 0, then Freezing 0 for 3.
        Spell("FallingMeteor", "Падающий метеорит", "Метеорит падает, замедляет и бьёт монстров в зоне", 15, 800, 6, 8, 3, false, new[] { "AbsoluteZero" }, E(Help.AttackProc, 2, 0), E(Help.Freezing, 0, 3));
        Spell("Lighting", "Молния", "Разряд молнии", 8, 400, 7, 5, 1, false, none);
        // Both prerequisites must already be registered above, and each must name a spell exactly.
        Spell("DivineLight", "Божественный свет", "Свет, доступный лишь опытным", 20, 1000, 10, 10, 1, false, new[] { "SwordAsura", "FallingMeteor" });

        // The boss spells: cast in the battle, scene 2.
        Spell("IceDeath", "Ледяная смерть", "Урон и заморозка врага", 1, 150, 5, 3, 1, true, none,
            E(Help.Attack, 5, 1), E(Help.Freezing, 0, 2));
        // boss is true for this spell and every spell after it in this method.
        Spell("IceSharpening", "Ледяная заточка", "Ваша защита выше на 10%", 1, 150, 4, 3, 1, true, none,
            E(Help.DefenseUpdate, 10, 3));
        Spell("UraganIce", "Ледяной ураган", "Урон и снижение защиты врага", 5, 300, 6, 3, 1, true, new[] { "IceDeath" },
            E(Help.Attack, 3, 1), E(Help.DefenseProc, 10, 3));
        // DefenseMonsterResult with Effect 0 sets the enemy's defence to that value, 0, for
        // duration 2.
        Spell("ThePoisonedSword", "Отравленный меч", "Двойной урон, защита врага падает до нуля", 10, 500, 8, 4, 1, true, new[] { "UraganIce" },
            E(Help.AttackProc, 2, 1), E(Help.DefenseMonsterResult, 0, 2));
        Spell("HealthMinimum", "Малое лечение", "Восстанавливает 5 здоровья", 1, 50, 2, 2, 1, true, none,
            E(Help.Health, 5, 1));
        Spell("HealthLow", "Лечение", "Восстанавливает 15 здоровья", 3, 100, 3, 2, 1, true, new[] { "HealthMinimum" },
            E(Help.Health, 15, 1));
        // The healing chain switches from fixed amounts (Health 5, then 15) to percentages:
        // HealthProc 50 here, then 100.
        Spell("HealthHight", "Сильное лечение", "Восстанавливает половину здоровья", 6, 300, 5, 3, 1, true, new[] { "HealthLow" },
            E(Help.HealthProc, 50, 1));
        Spell("FullRecovery", "Полное восстановление", "Восстанавливает всё здоровье", 12, 700, 10, 5, 1, true, new[] { "HealthHight" },
            E(Help.HealthProc, 100, 1));
    }
}
