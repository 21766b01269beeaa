/*
 * Describes one day range of a period bonus: rows sharing a periodId form one period, and each row
 * grants gainItemList on the days from fromDay to toDay. isMatchDays tests a day against that
 * range and treats -1 as an open end.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PeriodBonusDaysExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return id;
            }
        }
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [CSVData("periodId")]
        [ProtoMember(20)]
        public string periodId { get; set; }

        [CSVData("fromDay", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int fromDay { get; set; }

        [CSVData("toDay", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int toDay { get; set; }

        [ProtoMember(50)]
        [CSVData("gainItemList", Translator = "StringToItemList")]
        public List<ItemDBEntity> gainItemList { get; set; }

        /// <summary>
        /// Both bounds are inclusive, and -1 removes a bound. For example, fromDay 3 with toDay -1
        /// matches day 3 and day 10 but not day 2. With -1 on both ends, any day matches.
        /// </summary>
        public bool isMatchDays(int day)
        {
            bool greaterThanFromDay = false;
            if(fromDay == -1 || day >= fromDay)
            {
                greaterThanFromDay = true;
            }

            bool lessThanToDay = false;
            if (toDay == -1 || day <= toDay)
            {
                lessThanToDay = true;
            }

            return greaterThanFromDay && lessThanToDay;
        }
        /// <summary>
        /// Calls StringToListOfStringList on a fresh DataBase instance rather than on this row.
        /// Groups of exactly two entries become itemId then quantity, and other sizes are skipped.
        /// A failed conversion drops only its own group.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            DataBase _data = new DataBase();
            List<ItemDBEntity> itemlist = new List<ItemDBEntity>();
            List<StringList> strLists = (List<StringList>)_data.StringToListOfStringList(str);
            foreach (StringList strlist in strLists)
            {
                if (strlist.List.Count != 2) continue;
                try
                {
                    ItemDBEntity entity = new ItemDBEntity();
                    entity.itemId = Convert.ToInt32(strlist.List[0]);
                    entity.quantity = Convert.ToInt32(strlist.List[1]);
                    itemlist.Add(entity);
                }
                catch (Exception)
                { }
            }
            return itemlist;
        }

    }
}
