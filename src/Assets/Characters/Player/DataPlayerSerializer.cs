/*
 * Serializable snapshot of the player: position, stats, talent levels, spell slot names, unlocked
 * skills and defeated enemies. The field initializers supply the values that hold until a snapshot
 * is taken. SaveChanges copies current values from the static PlayerCharacter, PlayerTalants,
 * PlayerSpell and PlayerSkills members. It never touches position, which InitPositionPlayer sets
 * on its own, so a complete record needs both calls.
 */
using System;
using System.Collections.Generic;

namespace Assets.Characters.Player
{
    [Serializable]
    public class DataPlayerSerializer
    {
        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public float PositionZ { get; set; }

        public float Attack { get; set; } = 3f;
        public float Defense { get; set; } = 0.15f;
        public float Health { get; set; } = 30f;
        public float HealthMax { get; set; } = 30f;
        public int Mana { get; set; } = 10;
        public int ManaMax { get; set; } = 30;
        public float Ratio { get; set; }
        public float Speed { get; set; } = 1f;
        public float Intellect { get; set; } = 5f;
        public float Lucky { get; set; } = 15f;

        /// <summary>
        /// These defaults (level 99, 10000 money, talent and skill points) last only until
        /// SaveChanges overwrites them.
        /// </summary>
        public int Level { get; set; } = 99;
        public int Exp { get; set; }
        public int ExpAll { get; set; }

        public int Money { get; set; } = 10000;

        public int CountTalant { get; set; } = 10000;
        /// <summary>
        /// Each talent level is a three-value tuple copied whole from PlayerTalants; the middle
        /// value is a float for defence and speed.
        /// </summary>
        public (int, int, int) LvlAttack { get; set; } = (0, 0, 0);
        public (int, float, int) LvlDefence { get; set; } = (0, 0f, 0);
        public (int, float, int) LvlSpeed { get; set; } = (0, 0f, 0);
        public (int, int, int) LvlMana { get; set; } = (0, 0, 0);
        public (int, int, int) LvlIntellect { get; set; } = (0, 0, 0);
        public (int, int, int) LvlLucky { get; set; } = (0, 0, 0);

        public string Slot1 { get; set; }
        public string Slot2 { get; set; }
        public string Slot3 { get; set; }

        public int SkillsCount { get; set; } = 10000;
        public List<PlayerSkills.SkillType> List { get; set; } = new List<PlayerSkills.SkillType>();

        public List<string> EnemyDefeated { get; set; } = new List<string>();

        public void SaveChanges()
        {
            Attack = PlayerCharacter.Attack;
            Defense = PlayerCharacter.Defense;
            Health = PlayerCharacter.Health;
            HealthMax = PlayerCharacter.HealthMax;
            Mana = PlayerCharacter.Mana;
            ManaMax = PlayerCharacter.ManaMax;
            Speed = PlayerCharacter.Speed;
            Intellect = PlayerCharacter.Intellect;
            Lucky = PlayerCharacter.Lucky;
            Ratio = PlayerCharacter.Ratio;
            Level = PlayerCharacter.Level;
            Exp = PlayerCharacter.Exp;
            Money = PlayerCharacter.Money;

            CountTalant = PlayerTalants.CountTalant;
            LvlAttack = PlayerTalants.LvlAttack;
            LvlDefence = PlayerTalants.LvlDefence;
            LvlSpeed = PlayerTalants.LvlSpeed;
            LvlMana = PlayerTalants.LvlManaMax;
            // The stored mana talent is filled from the LvlManaMax member.
            LvlIntellect = PlayerTalants.LvlIntellect;
            LvlLucky = PlayerTalants.LvlLucky;

            // A spell is stored by the name of its AttributeSpell object; an empty slot gives null
            // through the ?. operator.
            Slot1 = PlayerSpell.Slot1?.AttributeSpell.name;
            Slot2 = PlayerSpell.Slot2?.AttributeSpell.name;
            Slot3 = PlayerSpell.Slot3?.AttributeSpell.name;
            SkillsCount = PlayerSkills.SkillsCount;
            List = PlayerSkills.GetUnlockedSkillTypeList();
            // Assigning the list stores a reference to the same object PlayerCharacter holds, not
            // a copy.
            EnemyDefeated = PlayerCharacter.EnemyDefeated;
        }

        /// <summary>
        /// Sets the stored world position from three coordinates, apart from the stats.
        /// </summary>
        public void InitPositionPlayer(float x, float y, float z)
        {
            PositionX = x;
            PositionY = y;
            PositionZ = z;
        }
    }
}
