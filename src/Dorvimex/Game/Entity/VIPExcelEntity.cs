/*
 * Describes one VIP level row, keyed by level. It holds the diamond threshold, the per-level
 * limits and toggles read by other features, and a sale pack with prices and items. Text columns
 * become typed values through the translators that the CSVData attributes name. The two
 * translators defined here turn item lists and merchant refresh counts into collections. The
 * description and the sale pack name are looked up by level in two localization categories on each
 * read.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class VIPExcelEntity : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get
            {
                return level;
            }
        }

        [CSVData("level", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int level { get; set; }

        [ProtoMember(20)]
        [CSVData("totalDiamond", Translator = "StringToInt")]
        public int totalDiamond { get; set; }

        private static string s_VIPDescriptionCategory = "VIPDescriptionCategory";
        /// <summary>
        /// Read from Localizer on each access, with the level as key under VIPDescriptionCategory.
        /// </summary>
        public string getDescription
        {
            get { return Localizer.GetLocalization(s_VIPDescriptionCategory, level.ToString(), true); }
        }

        /// <summary>
        /// Protobuf tags here are not evenly spaced; 22 and 24 sit between 20 and 30. A new member
        /// needs a number not yet used, and changing an existing tag stops data written with the
        /// old tag from reading back.
        /// </summary>
        [CSVData("picLarge")]
        [ProtoMember(22)]
        public string picLarge { get; set; }

        [CSVData("picSmall")]
        [ProtoMember(24)]
        public string picSmall { get; set; }

        [CSVData("midasHandCount", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int midasHandCount { get; set; }

        [CSVData("buyEnergyCount", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int buyEnergyCount { get; set; }

        [CSVData("allowDiamondSweep", Translator = "StringToTFBool")]
        [ProtoMember(50)]
        public bool allowDiamondSweep { get; set; }

        [CSVData("multipleSweepTimes", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int multipleSweepTimes { get; set; }

        [CSVData("refreshEliteStageCount", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int refreshEliteStageCount { get; set; }

        [ProtoMember(80)]
        [CSVData("guildMercenaryCount", Translator = "StringToInt")]
        public int guildMercenaryCount { get; set; }

        [CSVData("arenaRelaseCooldown", Translator = "StringToTFBool")]
        [ProtoMember(85)]
        public bool arenaRelaseCooldown { get; set; }

        [CSVData("arenaCooldown", Translator = "StringToTimeSpan")]
        [ProtoMember(90)]
        public TimeSpan arenaCooldown { get; set; }

        [CSVData("arenaBuyCount", Translator = "StringToInt")]
        [ProtoMember(100)]
        public int arenaBuyCount { get; set; }

        [CSVData("maxSkillPoint", Translator = "StringToInt")]
        [ProtoMember(110)]
        public int maxSkillPoint { get; set; }

        [CSVData("skillPointRefreshTime", Translator = "StringToTimeSpan")]
        [ProtoMember(120)]
        public TimeSpan skillPointRefreshTime { get; set; }

        [CSVData("skillPointBuyCount", Translator = "StringToInt")]
        [ProtoMember(130)]
        public int skillPointBuyCount { get; set; }

        private static string s_HeroNameCategory = "VIPGiftNameCategory";
        /// <summary>
        /// Read from Localizer on each access, with the level as key under VIPGiftNameCategory.
        /// </summary>
        public string salePackName
        {
            get { return Localizer.GetLocalization(s_HeroNameCategory, level.ToString(), true); }
        }

        [CSVData("OriginalPrice", Translator = "StringToInt")]
        [ProtoMember(150)]
        public int originalPrice { get; set; }

        [CSVData("OnSalePrice", Translator = "StringToInt")]
        [ProtoMember(160)]
        public int onSalePrice { get; set; }

        /// <summary>
        /// A public field, not a property, filled from the ItemList column by StringToItemList
        /// below.
        /// </summary>
        [ProtoMember(170)]
        [CSVData("ItemList", Translator = "StringToItemList")]
        public List<ItemDBEntity> itemList;
        
        [ProtoMember(180)]
        [CSVData("arenaCount", Translator = "StringToInt")]
        public int arenaCount { get; set; }

        [ProtoMember(190)]
        [CSVData("farquestCount", Translator = "StringToInt")]
        public int farquestCount { get; set; }

        /// <summary>
        /// Maps each key from the column to a count through StringToRefreshCountDic.
        /// </summary>
        [CSVData("merchantRefreshCount", Translator = "StringToRefreshCountDic")]
        [ProtoMember(200)]
        public Dictionary<string, int> merchantRefreshCount { get; set; }

        [CSVData("hyperArenaCount", Translator = "StringToInt")]
        [ProtoMember(210)]
        public int hyperArenaCount { get; set; }

        [CSVData("hyperArenaCd", Translator = "StringToTimeSpan")]
        [ProtoMember(220)]
        public TimeSpan hyperArenaCd { get; set; }

        [CSVData("guardianChestMaxCount", Translator = "StringToInt")]
        [ProtoMember(230)]
        public int guardianChestMaxCount { get; set; }

        [CSVData("guardianChestRechargeRatio", Translator = "StringToFloat")]
        [ProtoMember(240)]
        public float guardianChestRechargeRatio { get; set; }

        [CSVData("routelleMaxCount", Translator = "StringToInt")]
        [ProtoMember(250)]
        public int routelleMaxCount { get; set; }

        [CSVData("routelleResetMaxCount", Translator = "StringToInt")]
        [ProtoMember(260)]
        public int routelleResetMaxCount { get; set; }

        /// <summary>
        /// Empty input or any failed conversion gives an empty table.
        /// </summary>
        public object StringToRefreshCountDic(string str)
        {
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);
            // Line breaks are stripped before the empty check, so a cell holding only line breaks
            // also gives an empty table.
            if (str == string.Empty || str == null)
            {
                return new Dictionary<string, int>();
            }
            Dictionary<string, int> table = new Dictionary<string, int>();
            List<StringList> strLists = (List<StringList>)this.StringToListOfStringList(str);
            foreach (StringList strlist in strLists)
            {
                // Only groups of exactly two entries, key then count, are read. For example, a
                // group of shop and 3 adds shop with count 3, while a group of three entries is
                // skipped.
                if (strlist.List.Count != 2) continue;
                try
                {
                    // When a key repeats, the first count is kept and later ones are ignored.
                    if(!table.ContainsKey(strlist.List[0]))
                    { 
                        table.Add(strlist.List[0] , Convert.ToInt32(strlist.List[1]));
                    }
                }
                catch (Exception)
                {
                    return new Dictionary<string, int>();
                }
            }
            return table;
        }
        /// <summary>
        /// Each two-entry group becomes itemId then quantity, and other group sizes are skipped.
        /// Unlike the item list translators of the other tables, one group that fails to convert
        /// discards the whole list, not just that group.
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
                {
                    return new List<ItemDBEntity>();
                }
            }
            return itemlist;
        }
    }
}
