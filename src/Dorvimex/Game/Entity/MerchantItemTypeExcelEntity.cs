/*
 * Describes one category of goods a merchant can sell: the category name expands into concrete
 * item ids, each built with selectItemCount, at a cost that depends on which merchant sells it.
 * StringToItemCostDict fills the per-merchant cost table from the CSV. getAllAvalibleSellingItems
 * returns the bare items, while getSellingItems pairs each item with that merchant's cost and this
 * row's id. Both return an empty list when the merchant has no entry in selectItemCost.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MerchantItemTypeExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// The integer id is also the third value of every tuple built by getSellingItems, so a
        /// sold entry can be traced back to this row.
        /// </summary>
        public override int ID
        {
            get
            {
                return id;
            }
        }

        private static string s_MerchantDiscountCategory = "MerchantDiscountCategory";
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        /// <summary>
        /// Matched by exact string against the switch cases in both selling methods and against
        /// MerchantItemsExcelEntity.selectItemType. A value that matches no case and does not start
        /// with "Item_" yields no items.
        /// </summary>
        [CSVData("merchantItemType")]
        [ProtoMember(20)]
        public string merchantItemType { get; set; }

        [CSVData("selectItemCount", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int selectItemCount { get; set; }

        [CSVData("discountTagId")]
        [ProtoMember(35)]
        public string discountTagId { get; set; }

        /// <summary>
        /// Localized discount text, looked up with discountTagId as the key under the discount
        /// category.
        /// </summary>
        public string getDiscount
        {
            get
            {
                return Localizer.GetLocalization(s_MerchantDiscountCategory, discountTagId);
            }
        }

        /// <summary>
        /// Maps a merchant id to the item charged for goods of this category at that merchant. The
        /// one cost entry is paired with every item the category expands to.
        /// </summary>
        [CSVData("selectItemCost", Translator = "StringToItemCostDict")]
        [ProtoMember(40)]
        public Dictionary<string, ItemDBEntity> selectItemCost { get; set; }

        /// <summary>
        /// Translator for selectItemCost. After line breaks are stripped, each entry needs three
        /// fields: a merchant id, then two integers passed to the ItemDBEntity constructor along
        /// with a trailing 0. Entries with too few fields, non-integer values or an already-seen
        /// merchant id throw inside the try and are dropped silently, which keeps the first cost
        /// given for a merchant.
        /// </summary>
        public object StringToItemCostDict(string str)
        {
            Dictionary<string, ItemDBEntity> dict = new Dictionary<string, ItemDBEntity>();
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                List<StringList> result = (List<StringList>)StringToListOfStringList(str);
                foreach (StringList sl in result)
                {
                    try
                    {
                        string merchantId = sl.List[0];
                        ItemDBEntity item = new ItemDBEntity(int.Parse(sl.List[1]), int.Parse(sl.List[2]), 0);
                        dict.Add(merchantId, item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return dict;
        }

        /// <summary>
        /// Builds the item list without costs. The merchant check comes first, so a merchant absent
        /// from selectItemCost gets an empty list even for a valid category.
        /// </summary>
        public List<ItemDBEntity> getAllAvalibleSellingItems(PlayerData playerData, string merchantId)
        {
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            if (this.selectItemCost.ContainsKey(merchantId))
            {
                List<int> itemIds = new List<int>();
                switch (this.merchantItemType)
                {
                    case "Equipment":
                        // Six prefixes times twelve suffixes give 72 ids: i * 100 + j runs 40101
                        // to 40112, then 40201 to 40212, up to 40601 to 40612.
                        for (int i = 401; i < 406 + 1; ++i)
                        {
                            for (int j = 1; j < 12 + 1; ++j)
                            {
                                itemIds.Add(i * 100 + j);
                            }
                        }
                        break;
                    case "EquipmentGem":
                        // Five consecutive ids, 4008 through 4012 inclusive.
                        for (int i = 4008; i < 4012 + 1; ++i)
                        {
                            itemIds.Add(i);
                        }
                        break;
                    case "SoulGem_N":
                        // Only heroes of the matching rarity that pass isAbleToShow for this
                        // player add their soul gem id, so the result varies per player and can be
                        // empty.
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.N && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SoulGem_R":
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.R && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SoulGem_SR":
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.SR && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SweepTicket":
                        itemIds.Add(11);
                        break;
                }

                // This check runs after the switch, so a type such as "Item_250" adds item 250.
                // Only the text between the first and second underscore is parsed, and non-numeric
                // text there makes int.Parse throw a FormatException.
                if (this.merchantItemType.StartsWith("Item_"))
                {
                    int itemID = int.Parse(this.merchantItemType.Split('_')[1]);
                    itemIds.Add(itemID);
                }
                

                foreach (int itemId in itemIds)
                {
                    result.Add(new ItemDBEntity(itemId, this.selectItemCount));
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same id expansion as getAllAvalibleSellingItems, so a change to either list of
        /// ids must be made in both. Each tuple holds the item built from the id and
        /// selectItemCount, this merchant's cost entry and the row id.
        /// </summary>
        public List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> getSellingItems(PlayerData playerData, string merchantId)
        {
            List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> result = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>>();
            if (this.selectItemCost.ContainsKey(merchantId))
            {
                List<int> itemIds = new List<int>();
                switch (this.merchantItemType)
                {
                    case "Equipment":
                        for (int i = 401; i < 406 + 1; ++i)
                        {
                            for (int j = 1; j < 12 + 1; ++j)
                            {
                                itemIds.Add(i * 100 + j);
                            }
                        }
                        break;
                    case "EquipmentGem":
                        for (int i = 4008; i < 4012 + 1; ++i)
                        {
                            itemIds.Add(i);
                        }
                        break;
                    case "SoulGem_N":
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.N && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SoulGem_R":
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.R && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SoulGem_SR":
                        foreach (HeroExcelEntity heroSheet in HeroExcelManager.Instance.GetList)
                        {
                            if (heroSheet.heroRarity == HeroRarity.SR && heroSheet.isAbleToShow(playerData))
                            {
                                itemIds.Add(heroSheet.soulGemItemId);
                            }
                        }
                        break;
                    case "SweepTicket":
                        itemIds.Add(11);
                        break;
                }

                if (this.merchantItemType.StartsWith("Item_"))
                {
                    int itemID = int.Parse(this.merchantItemType.Split('_')[1]);
                    itemIds.Add(itemID);
                }

                foreach (int itemId in itemIds)
                {
                    ItemDBEntity item = new ItemDBEntity(itemId, this.selectItemCount);
                    ItemDBEntity cost = selectItemCost[merchantId];
                    result.Add(new DorvimexTuple<ItemDBEntity, ItemDBEntity, int>(item, cost, id));
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Holds every category row keyed by its integer ID. MerchantItemsExcelEntity scans its full
    /// list to find rows by merchantItemType.
    /// </summary>
    public class MerchantItemTypeExcelManager : DataWithIDManager<MerchantItemTypeExcelEntity, int>
    {

    }
}
