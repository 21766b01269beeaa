using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Core.Utilities
{
    public static class ListExtension
    {
        /// <summary>
        /// To get a radomized list.
        /// </summary>
        /// <typeparam name="T">ElementType</typeparam>
        public static void Shuffle<T>(this List<T> list)
        {
            // Each slot is swapped with any slot, not only later ones, so permutations are not
            // equally likely. Lists of 0 or 1 are left unchanged.
            for(int i=0;i < list.Count; i++)
            {
                //Exchanging random slots.
                int randomIndex = RandomGenerator.Instance.Next(0, list.Count);
                T temp = list[i];
                list[i] = list[randomIndex];
                list[randomIndex] = temp;
            }
        }
    }

    public static class MathExtension
    {
        /// <summary>
        /// Clamps c between the lower and the upper of a and b.
        /// </summary>
        public static int MiddleOfThree(int a, int b, int c)
        {
            int lower = Math.Min(a, b);
            int upper = Math.Max(a, b);

            //first priority is is-in-middle only
            if (c <= upper && c >= lower)
            {
                return c;
            }
            else if (c >= upper)
            {
                return upper;
            }
            else
            {
                return lower;
            }
        }
    }
}
