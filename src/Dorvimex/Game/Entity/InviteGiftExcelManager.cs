/*
 * Splits the invite gift rows, in list order, into runs of neighbouring rows whose first condition
 * gift is the same item in the same quantity.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;


namespace Dorvimex.Game.Entity
{
    public class InviteGiftExcelManager : DataWithIDManager<InviteGiftExcelEntity, int>
    {
        public static InviteGiftExcelManager Instance = new InviteGiftExcelManager();

        /// <summary>
        /// Each row must have at least one conditionGift entry, because index 0 is read. For
        /// example, first condition items A, A, B give [[row1, row2], [row3]]. An empty table still
        /// yields one empty group, because the last run is added unconditionally after the loop.
        /// </summary>
        public List<List<InviteGiftExcelEntity>> getGroup()
        {
            List<InviteGiftExcelEntity> allList = this.GetList;
            List<List<InviteGiftExcelEntity>> result = new List<List<InviteGiftExcelEntity>>();

            List<InviteGiftExcelEntity> subList = new List<InviteGiftExcelEntity>();
            for (int i = 0; i < allList.Count; i++)
            {
                if (i == 0)
                {
                    subList.Add(allList[i]);
                }
                else if (isGiftSame(allList[i - 1].conditionGift[0], allList[i].conditionGift[0]))
                {
                    subList.Add(allList[i]);
                }
                else
                {
                    result.Add(subList);
                    subList = new List<InviteGiftExcelEntity>();
                    subList.Add(allList[i]);
                }
            }

            result.Add(subList);
            return result;
        }
        
        /// <summary>
        /// Two items match only when both itemId and quantity are equal.
        /// </summary>
        private bool isGiftSame(ItemDBEntity previous,ItemDBEntity next)
        {
            if( previous.itemId != next.itemId )
            {
                return false;
            }
            if( previous.quantity != next.quantity )
            {
                return false;
            }
            return true;
        }
    }
}
