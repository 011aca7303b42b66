using System;

namespace Assets.RandomHelp
{
    public static class Randoms
    {
        // Один генератор на все вызовы: новый, посеянный от часов, повторял бы числа подряд
        private static readonly Random random = new Random();

        /// <summary>
        /// chance is a percentage and the draw lies in [0, 100). So 100 or more always passes,
        /// below 0 never does, and 25 passes about one time in four.
        /// </summary>
        public static bool Probability(float chance)
        {
            return random.NextDouble() * 100 <= chance;
        }
    }
}
