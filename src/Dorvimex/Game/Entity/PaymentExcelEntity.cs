/*
 * Describes one payment table row, keyed by its string id, and turns its item-list columns into
 * diamond totals. Three item lists are parsed from text by StringToItemList. Each matching
 * read-only property sums the diamond entries of its list through getDimaondCount. The description
 * is not stored; it is looked up by id in a localization category. PaymentExcelManager holds these
 * rows by string id and adds nothing of its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ProtoBuf;


using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PaymentExcelEntity : DateTimeEventDataWithID<string>
    {
        public override string ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        [CSVData("oriCashPaid", Translator = "StringToInt")]
        [ProtoMember(15)]
        public int oriCashPaid { get; set; }

        [CSVData("cashPaid", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int cashPaid { get; set; }

        /// <summary>
        /// The enum value is read from text by StringToEnumObject, using the PaymentType given in
        /// EnumType.
        /// </summary>
        [CSVData("paymentType",  Translator = "StringToEnumObject", EnumType = typeof(PaymentType))]
        [ProtoMember(30)]
        public PaymentType paymentType { get; set; }

        [CSVData("diamonVIPRecord", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int diamonVIPRecord { get; set; }

        [CSVData("basicItemGainList", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> basicItemGainList { get; set; }
        /// <summary>
        /// Recomputed from basicItemGainList on every read; it has no CSV or protobuf attribute, so
        /// it is neither loaded nor serialized.
        /// </summary>
        public int basicDiamondGain
        {
            get
            {
                return getDimaondCount(basicItemGainList);
            }
        }

        [CSVData("basicBonusItemList", Translator = "StringToItemList")]
        [ProtoMember(60)]
        public List<ItemDBEntity> basicBonusItemList { get; set; }
        public int basicBonusDiamond
        {
            get
            {
                return getDimaondCount(basicBonusItemList);
            }
        }

        [CSVData("firstBonusItemList", Translator = "StringToItemList")]
        [ProtoMember(70)]
        public List<ItemDBEntity> firstBonusItemList { get; set; }
        public int firstBonusDiamond
        {
            get
            {
                return getDimaondCount(firstBonusItemList);
            }
        }

        [CSVData("picture")]
        [ProtoMember(80)]
        public string picture { get; set; }
        [ProtoMember(90)]
        [CSVData("description")]
        private static string s_descriptionCategory = "DescriptionCategory";
        /// <summary>
        /// Fetched from Localizer on each read, with the row id as key under DescriptionCategory.
        /// </summary>
        public string description
        {
            get
            {
                return Localizer.GetLocalization(s_descriptionCategory, id.ToString(), true);
            }
        }

        [CSVData("timeAfterRegister", Translator = "StringToTimeSpan")]
        [ProtoMember(100)]
        public TimeSpan timeAfterRegister { get; set; }

        /// <summary>
        /// Adds up the quantities of every item whose itemId equals the configured diamond id, and
        /// a null list gives 0. For example, diamond 100, another item 5 and diamond 20 give 120.
        /// </summary>
        private int getDimaondCount(List<ItemDBEntity> itemList)
        {
            int total = 0;
            if (itemList != null)
            {
                foreach (ItemDBEntity item in itemList)
                {
                    if (item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
                    {
                        total += item.quantity;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Reads only the first two entries of StringToStringList as itemId and quantity and
        /// ignores the rest. Empty input gives null. Fewer than two entries or a non-numeric entry
        /// throws, because nothing here catches the error.
        /// </summary>
        public object StringToItem(string str)
        {
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);
            if (str == string.Empty || str == null)
            {
                return null;
            }

            ItemDBEntity item = new ItemDBEntity();

            List<string> itemlist = (List<string>)this.StringToStringList(str);
            item.itemId = Convert.ToInt32(itemlist[0]);
            item.quantity = Convert.ToInt32(itemlist[1]);

            return item;
        }


        /// <summary>
        /// Groups of exactly two entries become itemId then quantity, and groups of any other size
        /// are skipped. A group that fails to convert is dropped without affecting the others.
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
    /// <summary>
    /// Holds payment rows keyed by their string id, with only inherited behaviour.
    /// </summary>
    public class PaymentExcelManager : DataWithIDManager<PaymentExcelEntity, string>
    {

    }
}
