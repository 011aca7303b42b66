/*
 * Static talent levels of the player, with talent points kept in CountTalant. Each Lvl property
 * returns the stored level, a step value and a third number, or -1 for both of the last two once
 * the level reaches its cap. The setters store only the first tuple item. IsLevelUpgrade tells
 * whether the next level of talent n fits within a given count.
 */
namespace Assets.Characters.Player
{
    public static class PlayerTalants
    {
        /// <summary>
        /// Not changed by anything in this class; callers read and write it through CountTalant.
        /// </summary>
        private static int talant;
        private static int lvlAttack;
        private static int lvlDefence;
        private static int lvlMana;
        private static int lvlSpeed;
        private static int lvlIntellect;
        private static int lvlLucky;

        public static int CountTalant { get => talant; set => talant = value; }
        /// <summary>
        /// The step is 1 for levels 0 to 5, 2 for 6 to 8, 3 for 9 to 29 and 5 from 30, and the
        /// third item is level / 3 + 1. For example, level 7 gives (7, 2, 3). A negative level
        /// keeps the step at 0.
        /// </summary>
        public static (int, int, int) LvlAttack
        {
            get
            {
                var rangeRounded = 0;
                var index = lvlAttack / 3 + 1;

                switch (lvlAttack)
                {
                    case int n when (n >= 0 && n <= 8):
                        rangeRounded = n <= 5 ? 1 : 2;
                        break;
                    case int n when (n >= 9 && n <= 29):
                        rangeRounded = 3;
                        break;
                    case int n when (n >= 30):
                        rangeRounded = 5;
                        break;
                }

                // Caps at level 39, since 39 + 1 reaches 40.
                if (lvlAttack + 1 >= 40)
                {
                    return (lvlAttack, -1, -1);
                }

                return (lvlAttack, rangeRounded, index);
            }
            set
            {
                lvlAttack = value.Item1;
            }
        }

        /// <summary>
        /// The step is 0.01 for levels 0 to 5, 0.02 for 6 to 8, 0.03 for 9 to 15 and 0.04 from 16,
        /// and the third item is level / 3 + 1. For example, level 10 gives (10, 0.03, 4). It caps
        /// at level 24.
        /// </summary>
        public static (int, float, int) LvlDefence
        {
            get
            {
                float rangeRounded = 0;
                var index = lvlDefence / 3 + 1;

                switch (lvlDefence)
                {
                    case int n when (n >= 0 && n <= 8):
                        rangeRounded = n <= 5 ? 0.01f : 0.02f;
                        break;
                    case int n when (n >= 9 && n <= 15):
                        rangeRounded = 0.03f;
                        break;
                    case int n when (n >= 16):
                        rangeRounded = 0.04f;
                        break;
                }

                if (lvlDefence + 1 >= 25)
                {
                    return (lvlDefence, -1f, -1);
                }

                return (lvlDefence, rangeRounded, index);
            }
            set
            {
                lvlDefence = value.Item1;
            }
        }
        /// <summary>
        /// Fixed values 5 and 3, capped at level 9.
        /// </summary>
        public static (int, int, int) LvlManaMax
        {
            get
            {
                var rangeRounded = 5;
                var lvlMax = 3;

                if (lvlMana + 1 >= 10)
                {
                    return (lvlMana, -1, -1);
                }

                return (lvlMana, rangeRounded, lvlMax);
            }
            set
            {
                lvlMana = value.Item1;
            }
        }

        /// <summary>
        /// Unlike the others, the cap compares the level itself, so level 10 and above return -1.
        /// </summary>
        public static (int, float, int) LvlSpeed
        {
            get
            {
                var rangeRounded = 0.1f;

                if (lvlSpeed >= 10)
                {
                    return (lvlSpeed, -1f, -1);
                }

                return (lvlSpeed, rangeRounded, 4);
            }
            set
            {
                lvlSpeed = value.Item1;
            }
        }
        /// <summary>
        /// Fixed step 1 and third item 4, capped at level 5.
        /// </summary>
        public static (int, int, int) LvlIntellect
        {
            get
            {
                var rangeRounded = 1;

                if (lvlIntellect >= 5)
                {
                    return (lvlIntellect, -1, -1);
                }
                return (lvlIntellect, rangeRounded, 4);
            }
            set
            {
                lvlIntellect = value.Item1;
            }
        }

        /// <summary>
        /// The third item is the next level, so level 3 gives (3, 5, 4); it caps at level 14.
        /// </summary>
        public static (int, int, int) LvlLucky
        {
            get
            {
                var rangeRounded = 5;
                var lvlOpen = lvlLucky + 1;

                if (lvlOpen >= 15)
                {
                    return (lvlLucky, -1, -1);
                }

                return (lvlLucky, rangeRounded, lvlOpen);
            }
            set
            {
                lvlLucky = value.Item1;
            }
        }


        /// <summary>
        /// n selects the talent: 1 attack, 2 defence, 3 mana, 4 speed, 5 intellect, 6 lucky. For
        /// example, attack level 4 with countTalant 5 is true. Any other n returns false.
        /// </summary>
        public static bool IsLevelUpgrade(int n, int countTalant)
        {
            switch (n)
            {
                case 1:
                    if (lvlAttack + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
                case 2:
                    if (lvlDefence + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
                case 3:
                    if (lvlMana + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
                case 4:
                    if (lvlSpeed + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
                case 5:
                    if (lvlIntellect + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
                case 6:
                    if (lvlLucky + 1 <= countTalant)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
