// Stand-in for the maker's XNALib (written from the game's calls, not from the original).
using System;

namespace XNALib
{
    public static class Maths
    {
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// A random whole number from min to max, both included: RandomNr(2, 3) gives 2 or 3, and
        /// RandomNr(0, list.Count - 1) any index of the list.
        /// </summary>
        public static int RandomNr(int min, int max)
        {
            if (max < min)
                throw new ArgumentOutOfRangeException("max", string.Format("RandomNr({0}, {1}): max is below min.", min, max));
            return (int)(min + (long)(Rnd.NextDouble() * ((long)max - min + 1)));
        }

        public static bool RandomBool()
        {
            return Rnd.Next(2) == 0;
        }

        /// <summary>True with the given chance in percent: Chance(70) is true 70 times in 100.</summary>
        public static bool Chance(int percent)
        {
            return Rnd.Next(100) < percent;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }
    }
}
