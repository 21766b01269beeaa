using System.Collections.Generic;//List

using Dorvimex.Core.DataStructures;//DorvimexTuple


namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// This class is not multi-thread safe. 
    /// Should we need to use this in a multi-thread environment.
    /// We need to add some thread-safe lock.
    /// </summary>
    public class RandomListGenerator<T>
    {
        public int maxChance;

        /// <summary>
        /// item1: T
        /// item2: chance.
        /// </summary>
        public List<DorvimexTuple<T, int>> oriChanceList = new List<DorvimexTuple<T, int>>();

        public List<DorvimexTuple<T, int>> afterTuneChanceList = new List<DorvimexTuple<T, int>>();

        /// <summary>
        /// item1: T
        /// item2: chance.
        /// </summary>
        public RandomListGenerator(List<DorvimexTuple<T, int>> oriChanceList) {
            // The list is kept by reference, not copied, so later edits to it do not change
            // maxChance or the cumulative list.
            this.oriChanceList = oriChanceList;
            
            afterTuneChanceList = new List<DorvimexTuple<T, int>>();
            maxChance = 0;
            // Builds running totals, skipping entries with chance 0 or below. Example: chances 3,
            // 0, 5 give cumulative bounds 3 and 8 with maxChance 8.
            foreach (var ele in oriChanceList) {
                if(ele.item2 > 0) {
                    maxChance = maxChance + ele.item2;
                    afterTuneChanceList.Add(new DorvimexTuple<T, int>(ele.item1, maxChance));
                }
            }
        }

        //Picks one item, weighted by its chance.
        public T getRandomOne() {
            // An empty list or all non-positive chances give default(T).
            if(maxChance == 0) {
                return default(T);
            }
            // randNum falls in [0, maxChance); the first cumulative bound above it wins, so an
            // item with chance 3 of 8 is picked three times in eight.
            int randNum = RandomGenerator.Instance.Next(0, maxChance);
            foreach (var ele in afterTuneChanceList) {
                if (ele.item2 > randNum) {
                    return ele.item1;
                }
            }
            return default(T);
        }
    }
}
