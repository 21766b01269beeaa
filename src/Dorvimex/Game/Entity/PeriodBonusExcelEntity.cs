/*
 * Describes one period bonus, keyed by string id. It finds the items granted on a given day by
 * reading its day rows from PeriodBonusDaysExcelManager.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PeriodBonusExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get
            {
                return id;
            }
        }
        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [CSVData("rebuyRuleType", Translator = "StringToEnumObject", EnumType = typeof(PeriodRebuyRuleType))]
        [ProtoMember(20)]
        public PeriodRebuyRuleType rebuyRuleType { get; set; }

        [CSVData("maxCount", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int maxCount { get; set; }

        [ProtoMember(60)]
        [CSVData("pictureIcon")]
        public string pictureIcon { get; set; }

        [CSVData("picutreActiveBG")]
        [ProtoMember(70)]
        public string picutreActiveBG { get; set; }
            

        /// <summary>
        /// Fetched from the day manager's table on each read, so it only reflects what that
        /// manager's Init has grouped.
        /// </summary>
        public List<PeriodBonusDaysExcelEntity> getDaysList
        {
            get
            {
                return PeriodBonusDaysExcelManager.Instance.getAllByPeriodId(id);
            }
        }

        /// <summary>
        /// Returns the gainItemList of the first day row, in table order, whose range contains the
        /// day. For example, rows for days 1 to 7 and for day 5 onward both match day 6, and the
        /// row listed first wins. No matching row, or no rows at all, gives a new empty list.
        /// </summary>
        public List<ItemDBEntity> getGainItemsByDay(int day)
        {
            List<PeriodBonusDaysExcelEntity> daysList = getDaysList;
            if (daysList.Count == 0)
            {
                return new List<ItemDBEntity>();
            }

            foreach (PeriodBonusDaysExcelEntity entity in daysList)
            {
                if (entity.isMatchDays(day))
                {
                    return entity.gainItemList;
                }
            }
            return new List<ItemDBEntity>();
        }
    }
}
