/*
 * Tests the battle scene from end to end by driving the game through scripted commands. Each test
 * goes from the menu into the world, touches the boss and presses Fight. It then plays rounds by
 * clicking buttons, typing the six letters a round shows, and running frames until a condition
 * holds. The two hooks of ReachBattle run in the world, before and after the touch, so whatever
 * they set carries into the battle, as the victory and defeat checks rely on. Assertions read
 * shown texts and button states by object name, the boss's Enemies component, the player save and
 * the active build index.
 */
using System;
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Scene 2, the battle, reached from the world as a player reaches it.</summary>
public class BattleTests
{
    /// <summary>
    /// Texts are compared exactly as shown, so numbers must match their display form, such as
    /// "3.06", "15.1%" or "0.0".
    /// </summary>
    private static string Text(string name) => Game.Find(name).GetComponent<TMP_Text>().text;
    private static bool Enabled(string name) => Game.Find(name).GetComponent<Button>().interactable;
    /// <summary>
    /// In these tests, 1 is the world and 2 is the battle.
    /// </summary>
    private static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>Menu Play, the world (beforeTouch runs there), touch the boss (afterTouch), Fight.</summary>
    private static Enemies ReachBattle(Action beforeTouch = null, Action<Enemies> afterTouch = null)
    {
        Game.Start();
        // The ten frames give the scene load requested by Play time to take effect before anything
        // in the world is looked up.
        Game.Do("click Play", "frames 10");
        beforeTouch?.Invoke();
        // The boss's Enemies object is taken before the touch so that the battle's record can
        // later be checked against this same object.
        Enemies boss = Game.Find("BossGhost").GetComponent<Enemies>();
        Game.Do("touch Player BossGhost");
        afterTouch?.Invoke(boss);
        Game.Do("click Fight", "frames 10");
        Assert.Equal(2, Scene);
        // The battle's EnemyButtle asset must name the touched boss. This shows that the touch,
        // not some other enemy, started the fight.
        Assert.Equal(boss.Name, Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle").Enemies.Name);
        return boss;
    }

    /// <summary>Types the six letters the round shows.</summary>
    private static void TypeRound()
    {
        // Each of keyboard1Text to keyboard6Text shows one letter. Pressing all six in order
        // completes one set.
        for (int i = 1; i <= 6; i++) Game.Do("key " + Text("keyboard" + i + "Text"));
    }

    /// <summary>In the world: the skills screen, the spell tree, IceDeath (damage, 2 turns of freezing) bought into slot 1.</summary>
    private static void BuyIceDeath() => Game.Do("click ButtonSkills", "frames 2", "click ButtonTreeMagic",
        "click IceDeath", "click ButtonBuy", "click ButtonUse", "click ButtonExitMagic", "click ButtonSkills", "frames 2");

    /// <summary>Runs frames until the condition holds (at most a minute of game time).</summary>
    private static void Until(Func<bool> done)
    {
        // This allows 3000 frames of 0.02 s each. The assertion after the loop turns a timeout
        // into a failure rather than letting the test go on with stale state.
        for (int i = 0; i < 3000 && !done(); i++) Game.Do("frames 1");
        Assert.True(done());
    }

    [Fact]
    public void ATypedRoundAddsToTheRatio_TheTimersEndAttacksOrDefends_TheEnemyAnswers()
    {
        Enemies boss = ReachBattle();
        Assert.Equal("Джек", Text("NameText"));
        // Before a round the timer shows 15; the run round below shows 10 instead.
        Assert.Equal("15", Text("TimeText"));
        Assert.Equal(boss.HealthMax.ToString(), Text("HPMaxEnemyText"));

        Game.Do("click ButtonAttack");
        // All three action buttons stay locked while a round runs.
        Assert.False(Enabled("ButtonAttack") || Enabled("ButtonDefense+") || Enabled("ButtonRun"));
        Assert.Equal("0", Text("KoefCountText"));
        TypeRound();
        // One completed set counts once and is shown as 2% of ratio.
        Assert.Equal("1", Text("KoefCountText"));
        Assert.Equal("2%", Text("RatioText"));
        Assert.NotEqual("0.0", Text("TimeText"));

        // The timer's end: attack 3 grows by the ratio to 3.06 and hits the boss, or is blocked.
        float health = boss.Health, attack = boss.Attack, defense = boss.Defense;
        // The damage label exists only after the round's timer ends and the hit is resolved.
        Until(() => GameObject.Find("damageHP") != null);
        string hit = Text("damageHP");
        // Either the boss blocked and its health is unchanged, or it lost exactly 3.06. The 1e-3
        // tolerance absorbs float rounding.
        Assert.True(hit == "Блок" ? boss.Health == health : hit == "- 3.06 xp" && Math.Abs(health - 3.06f - boss.Health) < 1e-3);
        // Mana is 10 on entering, as the spell test shows, and 11 after one round.
        Assert.Equal("11", Text("ManaText"));

        // The enemy's turn: it boosts attack or defence, strikes, and the player's buttons return.
        Until(() => Text("NameText") == boss.Name);
        // The buttons come back only after the boss's turn, which is why the boost check below
        // waits for them.
        Until(() => Enabled("ButtonAttack"));
        Assert.True(boss.Attack > attack || boss.Defense > defense);
        Assert.True(Enabled("ButtonDefense+") && Enabled("ButtonRun"));
        Assert.Equal("Джек", Text("NameText"));
        // The attack raised by the ratio stays at 3.06, but the ratio resets to 0% for the next
        // round.
        Assert.Equal("3.06", Text("AttackText"));
        Assert.Equal("0%", Text("RatioText"));

        // A defence round raises defence by the ratio: 15% + 0.1%.
        Game.Do("click ButtonDefense+");
        TypeRound();
        Until(() => Text("NameText") == boss.Name);
        Until(() => Enabled("ButtonAttack"));
        Assert.Equal("15.1%", Text("DefenseText"));
        // Mana is 12 after a second round, one more per round.
        Assert.Equal("12", Text("ManaText"));
    }

    [Fact]
    public void ASetPastTheLimitAddsNothingAndTheTimerStillEndsTheRound()
    {
        // Ratio is set in the world before the touch; the battle later shows it as 25%.
        ReachBattle(() => PlayerCharacter.Ratio = 0.25f);
        Game.Do("click ButtonAttack");
        // Seven sets typed in one round push the ratio to its cap; the extra sets leave the shown
        // 80% unchanged.
        for (int set = 1; set <= 7; set++) TypeRound();
        Assert.Equal("80%", Text("RatioText"));
        Until(() => Enabled("ButtonAttack"));
        // After the timer ends the round, the ratio falls back to the 25% it started from.
        Assert.Equal("25%", Text("RatioText"));
    }

    [Fact]
    public void VictoryGivesExpSavesAndLeavesTheLootInTheWorld_DefeatReturnsToTheWorld()
    {
        // A boss one hit from death, who never blocks.
        Enemies boss = ReachBattle(afterTouch: b => { b.Health = 1; b.Defense = 0; });
        // Exp is read before the fight, since the popup text is compared with it after victory.
        int exp = boss.Exp;
        Game.Do("click ButtonAttack");
        // The return to scene 1 signals the battle's end. The two frames that follow let the world
        // scripts apply the outcome before the checks.
        Until(() => Scene == 1);
        Game.Do("frames 2");
        Assert.Null(GameObject.Find("BossGhost"));
        Assert.Contains("BossGhost", PlayerCharacter.EnemyDefeated);
        // The loot must lie within one unit of (12, 0, 0), where the player stands after victory.
        Assert.True(Vector3.Distance(Game.Find("ItemWorld_1").transform.position, new Vector3(12, 0, 0)) < 1);
        DataPlayerSerializer save = BinarySerializer.DeserializePlayer();
        Assert.Equal((12f, 0f), (save.PositionX, save.PositionY));
        Assert.Equal(new Vector3(12, 0, 0), Game.Find("Player").transform.position);
        // The exp popup is a spawned clone, so the test waits for it to appear.
        Until(() => GameObject.Find("TextLvlExp(Clone)") != null);
        Assert.Equal($"+ {exp} exp", Text("TextLvlExp(Clone)"));

        // One health left, no defence: the boss's answer ends it.
        ReachBattle(afterTouch: _ => { PlayerCharacter.Health = 1; PlayerCharacter.Defense = 0; });
        // The second ReachBattle calls Game.Start again. Health 1 and defence 0, set after the
        // touch, let the boss's first strike end the fight.
        Game.Do("click ButtonAttack");
        Until(() => Scene == 1);
        Game.Do("frames 2");
        Assert.NotNull(GameObject.Find("BossGhost"));
        // On defeat the boss stays in the world, the save holds zero health, and the player is put
        // at (11.5, -0.5).
        Assert.Equal(0, BinarySerializer.DeserializePlayer().Health);
        Assert.Equal(new Vector3(11.5f, -0.5f, 0), Game.Find("Player").transform.position);
    }

    [Fact]
    public void TheRunRoundTypedInTimeEndsTheBattle()
    {
        ReachBattle();
        // The save is read as it stands on entering the battle, so it can be compared with the
        // save after running.
        DataPlayerSerializer fight = BinarySerializer.DeserializePlayer();
        Game.Do("click ButtonRun");
        Assert.Equal("10", Text("TimeText"));
        TypeRound();
        Game.Do("frames 2");
        Assert.Equal(1, Scene);
        DataPlayerSerializer save = BinarySerializer.DeserializePlayer();
        // A successful run costs a fifth of health, for example 10 becomes 8, compared to three
        // decimal places. The saved position stays the same.
        Assert.Equal(fight.Health * 0.8f, save.Health, 3);
        Assert.Equal((fight.PositionX, fight.PositionY), (save.PositionX, save.PositionY));
        Assert.NotNull(GameObject.Find("BossGhost"));
        // The battle's enemy record is cleared after running.
        Assert.Null(Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle").Enemies);
    }

    [Fact]
    public void ABossSpellCostsManaFreezesTheEnemyAndItsIconsCountDown()
    {
        // IceDeath is bought in the world, so slot 1 already holds it on entering the battle.
        Enemies boss = ReachBattle(BuyIceDeath);
        TMP_Text cooldown = Game.Find("ButtonSlot1").transform.Find("Callback/Text").GetComponent<TMP_Text>();
        Assert.Equal("10", Text("ManaText"));
        Game.Do("click ButtonSlot1");
        // The spell costs 5 of the 10 mana, locks its slot and starts a cooldown of 3.
        Assert.Equal("5", Text("ManaText"));
        Assert.False(Enabled("ButtonSlot1"));
        Assert.Equal("3", cooldown.text);
        // The spell deals 8 damage unless it is blocked.
        Assert.Equal(Text("damageHP") == "Блок" ? boss.HealthMax : boss.HealthMax - 8, boss.Health);
        // A frozen enemy's sprite is tinted cyan.
        Assert.Equal(Color.cyan, Game.Find("SpriteEnemy").GetComponent<SpriteRenderer>().color);
        TMP_Text freezing = Game.Find("DamageMagicFreezing").transform.Find("Rollback").GetComponent<TMP_Text>();
        Assert.Equal("2", freezing.text);
        // Two effect icons appear: freezing with 2 turns and the damage effect with 1.
        Assert.Equal("1", Game.Find("DamageMagicAttack").transform.Find("Rollback").GetComponent<TMP_Text>().text);

        // Hovering the icon describes its effect.
        Canvas describe = Game.Find("DamageMagicCanvas").GetComponent<Canvas>();
        // Hovering shows the description canvas, filled from the Freezing InfoSpell asset; leaving
        // hides it.
        Game.Do("hover DamageMagicFreezing");
        Assert.True(describe.enabled);
        InfoSpell info = Resources.Load<InfoSpell>("SpellMagic/DamageMagic/Freezing");
        Assert.Equal((info.Description, "2"), (Text("DamageMagicText"), Text("DamageMagicRollback")));
        Assert.Equal(info.Icon, Game.Find("DamageMagicImage").GetComponent<Image>().sprite);
        Game.Do("leave DamageMagicFreezing");
        Assert.False(describe.enabled);

        // The frozen boss skips its next turn (no boost, no strike); the icons count down.
        float attack = boss.Attack, defense = boss.Defense;
        // HP is read before the round, since the frozen boss must not strike.
        string hp = Text("HPText");
        Game.Do("click ButtonAttack");
        // Waiting for the timer to reach 0.0 makes sure the round really ended. Only then is the
        // return of the buttons taken to mean the skipped turn is over.
        Until(() => Text("TimeText") == "0.0");
        Until(() => Enabled("ButtonAttack"));
        Assert.Equal((attack, defense), (boss.Attack, boss.Defense));
        Assert.Equal(hp, Text("HPText"));
        // After one turn the damage icon is gone, freezing shows 1 and the cooldown shows 2.
        Assert.Null(GameObject.Find("DamageMagicAttack"));
        Assert.Equal("1", freezing.text);
        Assert.Equal("2", cooldown.text);

        // The next turn is the boss's again, and the freezing icon is gone.
        Game.Do("click ButtonAttack");
        // The freeze has run out here, so the boss plays and must boost attack or defence.
        Until(() => Text("NameText") == boss.Name);
        Assert.True(boss.Attack > attack || boss.Defense > defense);
        Assert.Null(GameObject.Find("DamageMagicFreezing"));
    }

    [Fact]
    public void TheFreezeEndsWithItsIcon_TheEnemyPlaysEveryTurnAfter()
    {
        Enemies boss = ReachBattle(BuyIceDeath);
        Game.Do("click ButtonSlot1");
        for (int turn = 1; turn <= 3; turn++)
        {
            float attack = boss.Attack, defense = boss.Defense;
            Game.Do("click ButtonDefense+");
            Until(() => Enabled("ButtonAttack"));
            // The check is false only on turn 1, which the freeze skips; on turns 2 and 3 the boss
            // must have boosted.
            Assert.Equal(turn > 1, boss.Attack > attack || boss.Defense > defense);
        }
    }
}
