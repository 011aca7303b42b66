/*
 * Plays the world from a fresh save through Game.Do scripts and checks experience, level-ups, the
 * skill trees, spell buying and spell casting. It reads the results from the UI texts and images
 * and from static player state such as PlayerCharacter, PlayerSkills, PlayerTalants and
 * PlayerSpell. Each fact starts with Game.Start, or with Game.Restart over a save it wrote, so no
 * state carries over from another fact. The helpers open screens, buy spells and read labels;
 * facts that need a slot call BuyAndEquip before casting.
 */
using Assets.Characters.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Experience, skills, the spell tree and casting in the world, played from the start.</summary>
public class WorldSkillsTests
{
    /// <summary>A new game from the main menu, in the world (a fresh save: level 99, 10000 coins and points, 10 mana).</summary>
    private static void World() => Game.Do("click Play", "wait 1");

    private static string Text(string name) => Game.Find(name).GetComponent<TMP_Text>().text;

    private static Image Img(string name) => Game.Find(name).GetComponent<Image>();

    /// <summary>
    /// Looks the child up under the parent's transform, so a path such as Callback/Text reaches a
    /// nested label.
    /// </summary>
    private static string Label(string parent, string child) => Game.Find(parent).transform.Find(child).GetComponent<TMP_Text>().text;

    /// <summary>Opens the spell tree, buys each spell and equips the last one.</summary>
    private static void BuyAndEquip(params string[] spells)
    {
        // ButtonSkills toggles the skills screen: the first click opens it and the click at the
        // end closes it, so the world is playable again after the call.
        Game.Do("click ButtonSkills", "click ButtonTreeMagic");
        // Each spell is first selected and then bought, because ButtonBuy acts on the selected
        // spell.
        foreach (string spell in spells) Game.Do("click " + spell, "click ButtonBuy");
        // ButtonUse equips only the spell selected last, so with several names the others are
        // bought but not put in a slot.
        Game.Do("click ButtonUse", "click ButtonSkills");
    }

    [Fact]
    public void ExpFloatsUpFillsTheBarAndALevelUpGrantsPointsAfterTheFlash()
    {
        Game.Start();
        World();
        // The level label reads one more than PlayerCharacter.Level: the save's level 99 shows as
        // 100, which matches the later check of Level 100 against the text 101.
        Assert.Equal(("100", "0", "10000"), (Text("TextLevel"), Text("TextExp"), Text("TextExpMax")));

        // Each ButtonExp click gives 3000 exp and spawns a floating TextLvlExp clone; after 1.5 s
        // the exp has been added and the clone is gone.
        Game.Do("click ButtonExp");
        Assert.Equal("+ 3000 exp", Text("TextLvlExp(Clone)"));
        Game.Do("wait 1.5");
        Assert.Equal("3000", Text("TextExp"));
        // The fill is exp over its maximum: 3000 / 10000 = 0.3.
        Assert.Equal(0.3f, Img("ExpBar").fillAmount, 3);
        Assert.Null(GameObject.Find("TextLvlExp(Clone)"));

        int talents = PlayerTalants.CountTalant, points = PlayerSkills.SkillsCount;
        // Three more clicks bring exp to 12000. Past the 10000 maximum the level rises, 2000
        // carries over and the maximum becomes 10100. The last wait is only 0.5 s, so the level-up
        // flash is still playing.
        Game.Do("click ButtonExp", "wait 1.5", "click ButtonExp", "wait 1.5", "click ButtonExp", "wait 0.5");
        Assert.Equal(("101", "2000", "10100"), (Text("TextLevel"), Text("TextExp"), Text("TextExpMax")));
        Assert.Equal((100, 2000), (PlayerCharacter.Level, PlayerCharacter.Exp));
        // Talents are not granted yet while the flash plays.
        Assert.Equal(talents, PlayerTalants.CountTalant);
        Game.Do("wait 1");
        // Once the flash ends, one level has given 3 talents and 1 skill point.
        Assert.Equal((talents + 3, points + 1), (PlayerTalants.CountTalant, PlayerSkills.SkillsCount));

    }

    [Fact]
    public void LevelsGainedDuringOneFlashAreEachRewarded()
    {
        Game.Start();
        // Writing a level 0 save before the restart starts the run at the lowest level, so one
        // gain of 3000 exp crosses several thresholds at once.
        BinarySerializer.SerializePlayer(new DataPlayerSerializer { Level = 0 });
        Game.Restart();
        World();
        int talents = PlayerTalants.CountTalant, points = PlayerSkills.SkillsCount;
        Game.Do("click ButtonExp", "wait 10");
        // The label 8 means seven levels were gained (0 to 7). At 3 talents and 1 point each that
        // is 21 and 7, so no level is lost while one flash covers them all.
        Assert.Equal("8", Text("TextLevel"));
        Assert.Equal((talents + 21, points + 7), (PlayerTalants.CountTalant, PlayerSkills.SkillsCount));
    }

    [Fact]
    public void SkillTreesShowStateTooltipsAndUnlockForTheirPrice()
    {
        Game.Start();
        World();
        Game.Do("click ButtonSkills", "click ButtonTreeCommon");
        // MaxHP_1 can be unlocked at once; MaxHP_2 depends on it and shows the locked color.
        Assert.Equal(Color_UI.ColorSkillsCanUnlocked, Img("MaxHP_1").color);
        Assert.Equal(Color_UI.ColorSkillsCanLocked, Img("MaxHP_2").color);

        Game.Do("hover MaxHP_1");
        Assert.Equal(("Здоровье I", "1"), (Text("TextName"), Text("TextPrice")));
        int points = PlayerSkills.SkillsCount;
        float health = PlayerCharacter.HealthMax;
        Game.Do("click MaxHP_1");
        Assert.Equal(points - 1, PlayerSkills.SkillsCount);
        Assert.Equal((points - 1).ToString(), Text("TextSkillsPoint"));
        // Unlocking MaxHP_1 for its one point raises both the maximum and the current health by
        // 50.
        Assert.Equal((health + 50, health + 50), (PlayerCharacter.HealthMax, PlayerCharacter.Health));
        Assert.Equal(Color_UI.ColorSkillsUnlocked, Img("MaxHP_1").color);
        // With MaxHP_1 bought, MaxHP_2 turns unlockable.
        Assert.Equal(Color_UI.ColorSkillsCanUnlocked, Img("MaxHP_2").color);
        Assert.Equal(Color_UI.ColorToolTipActive, Game.Find("TextName").GetComponent<TMP_Text>().color);

        // A skill whose requirements are not unlocked takes nothing.
        Game.Do("click SelfHealing", "leave SelfHealing");
        Assert.Equal(points - 1, PlayerSkills.SkillsCount);
        Assert.DoesNotContain(PlayerSkills.SkillType.SelfHealing, PlayerSkills.GetUnlockedSkillTypeList());
        // Leaving the skill removes the tooltip object entirely.
        Assert.Null(GameObject.Find("TextName"));

        // The common tree is left through its own exit button; the monster tree's first skill
        // still shows as locked.
        Game.Do("click ButtonExitCommon", "click ButtonTreeMonster");
        Assert.Equal(Color_UI.ColorSkillsCanLocked, Img("MonsterWeakeningAttack").color);
        Game.Do("click ButtonSkills");
        // ButtonSkills closes whichever tree is open.
        Assert.Null(GameObject.Find("CanvasMonsterTree"));
    }

    [Fact]
    public void SpellsAreBoughtByRequirementLevelAndMoneyAndTheSlotSurvivesASave()
    {
        Game.Start();
        World();
        // Level 5 and 150 coins are chosen so that each refusal below is reached in turn: missing
        // previous spell, then too low a level, then too little money.
        PlayerCharacter.Level = 5;
        PlayerCharacter.Money = 150;
        Game.Do("click ButtonSkills", "click ButtonTreeMagic");
        string Buy(string spell)
        {
            Game.Do("click " + spell, "click ButtonBuy");
            return Text("TextMagicDebug");
        }
        // Each refusal writes its message to TextMagicDebug and leaves the money at 150.
        Assert.Equal("Разблокируйте, предыдущую магию!", Buy("CriticalShot"));
        Assert.Equal("Недостаточный уровень!", Buy("Lighting"));
        Assert.Equal("Недостаточно средств", Buy("AbsoluteZero"));
        Assert.Equal(150, PlayerCharacter.Money);
        // Fireball succeeds with an empty message and costs 100, leaving 50.
        Assert.Equal("", Buy("Fireball"));
        Assert.Equal((50, "Куплено"), (PlayerCharacter.Money, Label("ButtonBuy", "Text")));
        Assert.Equal("EffectAttack", Img("ImageDamageInfo").sprite.name);

        // ButtonUse puts the bought spell into slot 1. The debug text names that slot as taken,
        // and the spell's card shows the slot number.
        Game.Do("click ButtonUse");
        Assert.Equal("Первый слот занят!", Text("TextMagicDebug"));
        Assert.Equal("SpellFireball", Img("ButtonSlot1").sprite.name);
        Assert.Equal("Number1", Game.Find("Fireball").transform.Find("ImageNumberSlot").GetComponent<Image>().sprite.name);

        // Taken off and on again, then saved; the slot comes back with the world.
        Game.Do("click ButtonUse");
        Assert.Null(GameObject.Find("ButtonSlot1"));
        // The spell is equipped again, then saved through the pause menu, and Quit returns to the
        // main menu; World re-enters without a restart.
        Game.Do("click ButtonUse", "click ButtonSkills", "key Escape", "click Save", "key Escape", "click Quit", "wait 0.2");
        World();
        Assert.Equal("SpellFireball", Img("ButtonSlot1").sprite.name);
        Assert.Equal("Fireball", PlayerSpell.Slot1.AttributeSpell.name);
    }

    [Fact]
    public void ASpellRestoredIntoItsSlotAtTheNextRunIsBoughtAndInUse()
    {
        Game.Start();
        World();
        BuyAndEquip("Fireball");
        Game.Do("key Escape", "click Save");
        Game.Restart();
        World();
        Game.Do("click ButtonSkills", "click ButtonTreeMagic", "click Fireball");
        // After the restart the spell shows both the bought label and the in-use label.
        Assert.Equal(("Куплено", "Надето"), (Label("ButtonBuy", "Text"), Label("ButtonUse", "Text")));
        // Because the spell counts as in use, ButtonUse takes it off.
        Game.Do("click ButtonUse");
        Assert.Null(GameObject.Find("ButtonSlot1"));
    }

    [Fact]
    public void SlotsCastForManaWithCooldownAndFireballAndMeteorHitMonsters()
    {
        Game.Start();
        World();
        // Fireball goes to slot 1. From the second call only FallingMeteor, the last name, is
        // equipped, into slot 2; AbsoluteZero is only bought.
        BuyAndEquip("Fireball");
        BuyAndEquip("AbsoluteZero", "FallingMeteor");
        Enemies slime = Game.Find("Slime").GetComponent<Enemies>();
        // With defense 0 the damage is exact: the fireball takes 20.
        slime.Defense = 0;
        float health = slime.Health;

        Game.Do("click ButtonSlot1");
        // The cast costs 4 of the 10 mana and locks the slot, whose cooldown label starts at 3.
        Assert.Equal(6, PlayerCharacter.Mana);
        Assert.False(Game.Find("ButtonSlot1").GetComponent<Button>().interactable);
        Assert.Equal("3", Label("ButtonSlot1", "Callback/Text"));
        // The projectile that hits the slime deals its damage and destroys itself.
        Game.Do("enter MagicProjectile(Clone) Slime");
        Assert.Equal(health - 20, slime.Health);
        Assert.Null(GameObject.Find("MagicProjectile(Clone)"));

        // The meteor spends the remaining 6 mana and deals twice the player's attack. Its hit
        // turns off the slime's DetectionZone and adds a slow aura.
        Game.Do("click ButtonSlot2", "enter Meteor(Clone) Slime", "wait 1.5");
        Assert.Equal(0, PlayerCharacter.Mana);
        Assert.Equal(health - 20 - PlayerCharacter.Attack * 2, slime.Health);
        Assert.False(slime.transform.Find("DetectionZone").gameObject.activeSelf);
        Assert.NotNull(slime.transform.Find("EffectAuraSlow"));

        // Three seconds later the detection zone is back and the slot 1 cooldown is over.
        Game.Do("wait 3");
        Assert.True(slime.transform.Find("DetectionZone").gameObject.activeSelf);
        Assert.True(Game.Find("ButtonSlot1").GetComponent<Button>().interactable);
        // With 0 mana the click casts nothing, so the slot is not locked again.
        Game.Do("click ButtonSlot1");
        Assert.True(Game.Find("ButtonSlot1").GetComponent<Button>().interactable);

        // A second fireball cast while the first flies: none is left hanging once they are done.
        PlayerSpell.Slot1.Activate();
        Game.Do("frames 5");
        PlayerSpell.Slot1.Activate();
        Game.Do("wait 2");
        Assert.Null(GameObject.Find("MagicProjectile(Clone)"));
    }
}
