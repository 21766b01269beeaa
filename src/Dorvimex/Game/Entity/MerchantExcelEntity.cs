/*
 * Holds one merchant's configuration row, read from CSV columns through CSVData attributes and
 * serialized with protobuf-net by ProtoMember tag. On first use the row fetches its item rows from
 * MerchantItemsExcelManager. It gathers each item row's random picks and trims the combined list
 * to the game-wide item limit. It also decides whether a player can use the merchant and whether
 * it refreshes automatically, and prices manual refreshes.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MerchantExcelEntity : DateTimeEventDataWithID<string>
    {
        /// <summary>
        /// merchantItemData looks up item rows by this same id, so it must match the merchantId
        /// column of those rows.
        /// </summary>
        public override string ID
        {
            get
            {
                return id;
            }
        }
        
        private static string s_MerchantNameCategory = "MerchantNameCategory";

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        public string getName
        {
            get
            {
                // The localized name is keyed by id, so a new or renamed id needs a matching entry
                // in the merchant-name category.
                return Localizer.GetLocalization(s_MerchantNameCategory, id.ToString());
            }
        }

        [CSVData("displayCurrentcy", Translator = "StringToIntList")]
        [ProtoMember(15)]
        public List<int> displayCurrentcy { get; set; }

        [CSVData("refreshCurrency", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int refreshCurrency { get; set; }

        [CSVData("refreshBasePrice", Translator = "StringToInt")]
        [ProtoMember(33)]
        public int refreshBasePrice { get; set; }

        [CSVData("refreshDiffPrice", Translator = "StringToInt")]
        [ProtoMember(35)]
        public int refreshDiffPrice { get; set; }

        [CSVData("autoRefreshTime", Translator = "StringToDateTimeEventList")]
        [ProtoMember(40)]
        public DateTimeEventList autoRefreshTime { get; set; }

        /// <summary>
        /// Unlike the other columns this is a field with an initializer, so it is an empty
        /// dictionary rather than null before translation. Tags, not declaration order, identify
        /// fields in serialized data, so 55 and requireLevel's 50 must not be renumbered.
        /// </summary>
        [CSVData("randomAppearChance", Translator = "StringToEpisodeFloatDict")]
        [ProtoMember(55)]
        public Dictionary<string, float> randomAppearChance = new Dictionary<string, float>();

        [CSVData("requireLevel", Translator = "StringToInt")]
        [ProtoMember(50)]
        public int requireLevel { get; set; }

        [CSVData("autoRefreshVIPLevel", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int autoRefreshVIPLevel { get; set; }

        [CSVData("OpenTime", Translator = "StringToTimeSpan")]
        [ProtoMember(70)]
        public TimeSpan OpenTime { get; set; }

        [CSVData("ShopModelPictureName")]
        [ProtoMember(80)]
        public string ShopModelPictureName { get; set; }

        [CSVData("TitleImage")]
        [ProtoMember(90)]
        public string TitleImage { get; set; }


        /// <summary>
        /// Level is checked first: below requireLevel the result is DisableDueToLevel whatever the
        /// VIP level. Example: requireLevel 10, autoRefreshVIPLevel 3, player level 12 with VIP 2
        /// gives EnableAndNotAutoRefresh.
        /// </summary>
        public MerchantEnableStatus isAutoRefresh(PlayerDBEntity player)
        {
            if (requireLevel > player.levelData.level)
            {
                return MerchantEnableStatus.DisableDueToLevel;
            }

            if (autoRefreshVIPLevel > player.VIPLevelData.level)
            {
                return MerchantEnableStatus.EnableAndNotAutoRefresh;
            }

            return MerchantEnableStatus.EnableAndAutoRefresh;
        }

        /// <summary>
        /// Cache for merchantItemData. If the manager returns null for a merchant with no item
        /// rows, the cache stays null and the lookup repeats on every access.
        /// </summary>
        private List<MerchantItemsExcelEntity> _merchantItemData;
        public List<MerchantItemsExcelEntity> merchantItemData
        {
            get
            {
                if (_merchantItemData == null)
                {
                    _merchantItemData = MerchantItemsExcelManager.Instance.getMerchantItemList(this.id);
                }

                return _merchantItemData;
            }
        }

        /// <summary>
        /// Item rows add their picks in row order. The cap then removes random entries rather than
        /// trailing ones until MERCHANT_ITEM_COUNT_LIMIT is met. With no item rows the result is
        /// empty.
        /// </summary>
        public List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> getRandomSoldItems(PlayerData playerData)
        {
            List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> sellingItems = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>>();
            if (this.merchantItemData != null)
            {
                foreach (MerchantItemsExcelEntity merchantItem in this.merchantItemData)
                {
                    sellingItems.AddRange(merchantItem.getRandomSellingItems(playerData));
                }
            }

            // cap item selling amount
            while (sellingItems.Count > GameDefinitions.Instance.MERCHANT_ITEM_COUNT_LIMIT)
            {
                int index = RandomGenerator.Instance.Next(sellingItems.Count);
                sellingItems.RemoveAt(index);
            }

            return sellingItems;
        }

        /// <summary>
        /// Price grows linearly with refreshes already made: base 20, diff 10 and refreshCount 3
        /// give 20 + 3 * 10 = 50.
        /// </summary>
        public int GetRefreshPrice(int refreshCount)
        {
            return refreshBasePrice + refreshCount * refreshDiffPrice;
        }

        /// <summary>
        /// Translator named by randomAppearChance. Each entry's first field is the key and its
        /// second is converted to float. Entries that are too short, fail conversion or repeat a
        /// key throw and are skipped silently, so the first occurrence of a key wins.
        /// </summary>
        public object StringToEpisodeFloatDict(string str)
        {
            Dictionary<string, float> dict = new Dictionary<string, float>();
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                List<StringList> result = (List<StringList>)StringToListOfStringList(str);
                foreach (StringList sl in result)
                {
                    try
                    {
                        string a = sl.List[0];
                        float b = Convert.ToSingle(sl.List[1]);
                        dict.Add(a, b);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return dict;
        }
    }

    /// <summary>
    /// Holds every merchant row keyed by its string ID, with nothing added to the base manager.
    /// </summary>
    public class MerchantExcelManager : DataWithIDManager<MerchantExcelEntity, string>
    {
    }
}
