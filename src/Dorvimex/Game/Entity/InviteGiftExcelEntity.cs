/*
 * Describes one row of the invite gift table, keyed by level. Its three item lists are parsed from
 * text by the StringToItemList translator that the CSVData attributes name.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class InviteGiftExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return level;
            }
        }
        [ProtoMember(10)]
        [CSVData("level", Translator = "StringToInt")]
        public int level { get; set; }

        [CSVData("initGift", Translator = "StringToItemList")]
        [ProtoMember(20)]
        public List<ItemDBEntity> initGift { get; set; }

        [CSVData("conditionGift", Translator = "StringToItemList")]
        [ProtoMember(30)]
        public List<ItemDBEntity> conditionGift { get; set; }

        [CSVData("coopGift", Translator = "StringToItemList")]
        [ProtoMember(40)]
        public List<ItemDBEntity> coopGift { get; set; }
        /// <summary>
        /// Strips line breaks, then turns each group from StringToListOfStringList that has exactly
        /// two entries into an item made of an id and a quantity. For example, a group of 1001 and
        /// 5 gives itemId 1001 with quantity 5. Groups of any other size are skipped, and a group
        /// whose numbers fail to convert is dropped while the other groups are kept.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            List<ItemDBEntity> itemlist = new List<ItemDBEntity>();
            List<StringList> strLists = (List<StringList>)this.StringToListOfStringList(str);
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
