/*
 * Groups the period bonus day rows by periodId after each successful load, so all day ranges of a
 * period can be fetched in one lookup.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class PeriodBonusDaysExcelManager : DataWithIDManager<PeriodBonusDaysExcelEntity, int>
    {
        public static PeriodBonusDaysExcelManager Instance = new PeriodBonusDaysExcelManager();

        public Dictionary<string, List<PeriodBonusDaysExcelEntity>> table = new Dictionary<string, List<PeriodBonusDaysExcelEntity>>();
        /// <summary>
        /// The table is cleared first, so a forced reload does not add rows twice. Within each
        /// period, rows keep their m_list order.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if(result)
            {
                table.Clear();
                foreach(PeriodBonusDaysExcelEntity item in m_list)
                {
                    if(!table.ContainsKey(item.periodId))
                    {
                        table.Add(item.periodId, new List<PeriodBonusDaysExcelEntity>());
                    }

                    table[item.periodId].Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// An unknown periodId gives a new empty list rather than null, so callers can iterate
        /// without a check.
        /// </summary>
        public List<PeriodBonusDaysExcelEntity> getAllByPeriodId(string periodId)
        {
            if(table.ContainsKey(periodId))
            {
                return table[periodId];
            }
            return new List<PeriodBonusDaysExcelEntity>();
        }
    }
}
