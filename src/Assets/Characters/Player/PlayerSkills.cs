/*
 * Skill tree for the player. A static balance of skill points and a static list of unlocked skills
 * are shared by every PlayerSkills instance. GetSkillRequirement defines the prerequisites of each
 * skill, and CanUnlock, GetColorSkills and TryUnlockSkill read them. TryUnlockSkill spends points
 * and adds the skill through UnlockSkill, which raises OnSkillUnlocked. The list must be supplied
 * with SetUnlockedPlayer before any query, since it is null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Characters.Player
{
    public class PlayerSkills
    {
        #region ПОЛЯ

        /// <summary>
        /// Spendable skill points, static and shared; TryUnlockSkill lowers it.
        /// </summary>
        private static int skillsCount;

        /// <summary>
        /// Holds the reference given to SetUnlockedPlayer, so unlocks added here also appear in the
        /// caller's list, and SetUnlockedClear empties that same list.
        /// </summary>
        private static List<SkillType> unlockedSkillTypeList;
        #endregion

        #region СВОЙСТВА 

        public static int SkillsCount { get => skillsCount; set => skillsCount = value; }
        #endregion

        #region  МЕТОДЫ

        public static List<SkillType> GetUnlockedSkillTypeList() => unlockedSkillTypeList;
        public static void SetUnlockedClear() => unlockedSkillTypeList.Clear();
        public static void SetUnlockedPlayer(List<SkillType> list) => unlockedSkillTypeList = list;

        /// <summary>
        /// An instance event over static data: each PlayerSkills object notifies only its own
        /// subscribers, although all of them share the unlocked list.
        /// </summary>
        public event EventHandler<OnSkillUnlockedEventArgs> OnSkillUnlocked;

        /// <summary>
        /// Prerequisites come from GetSkillRequirement, not from the order here; None is the enum
        /// default.
        /// </summary>
        public enum SkillType
        {
            None,

            MaxHP_1,
            MaxHPAttack_1,

            MaxHP_2,
            MaxHPAttack_2,

            SelfHealing,

            Time_1,

            Koef_1,

            Time_2,

            Koef_2,

            DoubleAttack,

            Speed_1,

            Intellect_1,

            Speed_2,

            Intellect_2,

            Defense,

            SelfHealingMax,

            TripleAttack,

            DefenseMax,

            UltiMaximum,

            // Монстры

            MonsterBoost,

            MonsterWeakeningAttack,
            MonsterWeakeningDefense,
            MonsterWeakeningHP,
            MonsterWeakeningLucky,

            MonsterWeakeningHPAttack,
            MonsterWeakeningHPDefense,
            MonsterWeakeningHPMax,
            MonsterWeakeningHPLucky,

            MonsterSlimeAttack,
            MonsterSlimeDefense,
            MonsterSlimeLucky,

            MonsterTrapAttack,
            MonsterTrapDefense,
            MonsterTrapLucky,

            MonsterAutoBoy,

            //base Enemy
            MonsterEnemy1,
            MonsterEnemy2,
            MonsterEnemy3,
            MonsterEnemy4,
            MonsterEnemy5,
            MonsterEnemy6,
            MonsterEnemy7,
            MonsterEnemy8,
            MonsterEnemy9
        }

        public class OnSkillUnlockedEventArgs : EventArgs
        {
            public SkillType skillType;
        }

        /// <summary>
        /// The check keeps the list free of duplicates, and the event fires only for a skill that
        /// is newly added.
        /// </summary>
        void UnlockSkill(SkillType skillType)
        {
            if(!IsSkillUnlocked(skillType))
            {
                unlockedSkillTypeList.Add(skillType);
                OnSkillUnlocked?.Invoke(this, new OnSkillUnlockedEventArgs { skillType = skillType });
            }
        }

        public bool IsSkillUnlocked(SkillType skillType) => unlockedSkillTypeList.Contains(skillType);

        /// <summary>
        /// A null requirement list means no prerequisites. Otherwise every listed skill must be
        /// unlocked; for example, DoubleAttack needs both Time_2 and Koef_2. The single-item and
        /// loop branches give the same result.
        /// </summary>
        public bool CanUnlock(SkillType skillType)
        {
            List<SkillType> skillTypes = GetSkillRequirement(skillType);

            if (skillTypes != null)
            {
                if (skillTypes.Count == 1)
                {
                    return IsSkillUnlocked(skillTypes.First()) ? true : false;
                }
                else
                {
                    foreach (var item in skillTypes)
                    {
                        if(!IsSkillUnlocked(item))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                 
            }
            else
                return true;
        }

        /// <summary>
        /// Returns a fresh list on each call, or null for skills without a case: None, the _1
        /// skills, MonsterBoost and MonsterEnemy1 to MonsterEnemy9.
        /// </summary>
        public List<SkillType> GetSkillRequirement(SkillType skillType)
        {
            List<SkillType> skillTypes = new List<SkillType>();   

            switch (skillType)
            {
                case SkillType.MaxHP_2:
                    skillTypes.Add(SkillType.MaxHP_1);
                    return skillTypes;
                case SkillType.MaxHPAttack_2:
                    skillTypes.Add(SkillType.MaxHPAttack_1);
                    return skillTypes;

                // Регенерация
                case SkillType.SelfHealing:
                    skillTypes.Add(SkillType.MaxHP_2);
                    skillTypes.Add(SkillType.MaxHPAttack_2);
                    return skillTypes;

                case SkillType.Time_2:
                    skillTypes.Add(SkillType.Time_1);
                    return skillTypes;
                case SkillType.Koef_2:
                    skillTypes.Add(SkillType.Koef_1);
                    return skillTypes;
                case SkillType.DoubleAttack:
                    skillTypes.Add(SkillType.Time_2);
                    skillTypes.Add(SkillType.Koef_2);
                    return skillTypes;

                case SkillType.Speed_2:
                    skillTypes.Add(SkillType.Speed_1);
                    return skillTypes;
                case SkillType.Intellect_2:
                    skillTypes.Add(SkillType.Intellect_1);
                    return skillTypes;

                case SkillType.Defense:
                    skillTypes.Add(SkillType.Speed_2);
                    skillTypes.Add(SkillType.Intellect_2);
                    return skillTypes;

                // The three top-tier skills share the same three prerequisites, and UltiMaximum
                // then needs all three of them.
                case SkillType.SelfHealingMax:
                case SkillType.TripleAttack:
                case SkillType.DefenseMax:
                    skillTypes.Add(SkillType.SelfHealing);
                    skillTypes.Add(SkillType.DoubleAttack);
                    skillTypes.Add(SkillType.Defense);
                    return skillTypes;
                case SkillType.UltiMaximum:
                    skillTypes.Add(SkillType.SelfHealingMax);
                    skillTypes.Add(SkillType.TripleAttack);
                    skillTypes.Add(SkillType.DefenseMax);
                    return skillTypes;

                // Навыки монстров 

                case SkillType.MonsterWeakeningAttack:
                case SkillType.MonsterWeakeningDefense:
                case SkillType.MonsterWeakeningHP:
                case SkillType.MonsterWeakeningLucky:

                case SkillType.MonsterWeakeningHPAttack:
                case SkillType.MonsterWeakeningHPDefense:
                case SkillType.MonsterWeakeningHPMax:
                case SkillType.MonsterWeakeningHPLucky:
                    skillTypes.Add(SkillType.MonsterBoost);
                    return skillTypes;

            // Существо слизь
            case SkillType.MonsterSlimeAttack:
                skillTypes.Add(SkillType.MonsterWeakeningHPMax);
				return skillTypes;
			case SkillType.MonsterSlimeDefense:
				skillTypes.Add(SkillType.MonsterSlimeAttack);
                return skillTypes;
            case SkillType.MonsterSlimeLucky:
				skillTypes.Add(SkillType.MonsterSlimeDefense);
                return skillTypes;

            // Существо ловушка 
            case SkillType.MonsterTrapAttack:
                skillTypes.Add(SkillType.MonsterSlimeLucky);
				return skillTypes;
			case SkillType.MonsterTrapDefense:
                skillTypes.Add(SkillType.MonsterTrapAttack);
                return skillTypes;
            case SkillType.MonsterTrapLucky:
                skillTypes.Add(SkillType.MonsterTrapDefense);
                return skillTypes;

			case SkillType.MonsterAutoBoy:
				skillTypes.Add(SkillType.MonsterTrapLucky);
				return skillTypes;

            }
            return null;
        }

        /// <summary>
        /// Picks a color for a group of skills. If any skill's prerequisites are unmet, it returns
        /// ColorSkillsCanLocked; otherwise, if any skill is still locked, it returns
        /// ColorSkillsCanUnlocked; otherwise, including for an empty list, it returns
        /// ColorSkillsUnlocked.
        /// </summary>
        public Color GetColorSkills(List<SkillType> skillTypes)
        {
            foreach (var item in skillTypes)
            {
                if(!CanUnlock(item))
                {
                    return Color_UI.ColorSkillsCanLocked;
                }
            }

            foreach (var item in skillTypes)
            {
                if (!IsSkillUnlocked(item))
                {
                    return Color_UI.ColorSkillsCanUnlocked;
                }
            }

            return Color_UI.ColorSkillsUnlocked;
        }
        /// <summary>
        /// Points are spent only when prerequisites are met, the skill is still locked and the
        /// balance covers the price.
        /// </summary>
        public bool TryUnlockSkill(SkillType skillType, int priceSkills)
        {
            if(CanUnlock(skillType) && !IsSkillUnlocked(skillType))
            {
                if (SkillsCount < priceSkills)
                {
                    // Cannot affort price
                    return false;
                }
                // For example, a balance of 3 and a price of 2 leave 1. The balance drops before
                // UnlockSkill raises the event, so handlers already see the new balance.
                SkillsCount -= priceSkills;
                UnlockSkill(skillType);
                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
