/*
 * Links a merchant to a goods category and to how many picks it gets from that category.
 * getRandomSellingItems collects the selling entries of every category row whose merchantItemType
 * equals selectItemType, then draws the chosen number of them at random. MerchantItemsExcelManager
 * groups these rows by merchantId after its base data loads, which is how a merchant finds its own
 * rows.
 */
using System;
using UnityEngine;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using System.Collections.Generic;
using Dorvimex.Core.Libraries.CSV;
using System.Linq;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MerchantItemsExcelEntity : DataWithID<int>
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

        [ProtoMember(20)]
        [CSVData("merchantId")]
        public string merchantId { get; set; }

        /// <summary>
        /// A value below 1 is the chance of a single pick, and 1 or more is a rounded pick count;
        /// see getRandomSellingItems.
        /// </summary>
        [ProtoMember(30)]
        [CSVData("selectItemCount", Translator = "StringToFloat")]
        public float selectItemCount { get; set; }

        [CSVData("selectItemType")]
        [ProtoMember(40)]
        public string selectItemType { get; set; }

        /// <summary>
        /// Every category row with a matching type contributes, not just the first one, so two rows
        /// sharing a type both add their items.
        /// </summary>
        public List<ItemDBEntity> getAllAvalibleSellingItems(PlayerData playerData)
        {
            List<ItemDBEntity> sellingItems = new List<ItemDBEntity>();
            foreach (MerchantItemTypeExcelEntity info in MerchantItemTypeExcelManager.Instance.GetList)
            {
                if (info.merchantItemType == this.selectItemType)
                {
                    List<ItemDBEntity> sellingItem = info.getAllAvalibleSellingItems(playerData, merchantId);
                    if (sellingItem != null)
                    {
                        sellingItems.AddRange(sellingItem);
                    }
                }
            }
            return sellingItems;
        }

        public List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> getRandomSellingItems(PlayerData playerData)
        {
            List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> sellingItems = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>>();

            int count = 0;
            // A fractional count acts as a percentage roll. index is Next(100) + 1 and must be
            // strictly below selectItemCount * 100, so a count of 0.25 needs an index under 25.
            if (this.selectItemCount < 1f)
            {
                int index = RandomGenerator.Instance.Next(100) + 1;
                if (index < this.selectItemCount * 100)
                {
                    count = 1;
                }
            }
            else
            {
                // Math.Round uses banker's rounding by default, so 2.5 gives 2 picks and 3.5 gives
                // 4.
                count = (int)Math.Round(this.selectItemCount);
            }

            List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> itemSheet = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>>();
            foreach (MerchantItemTypeExcelEntity info in MerchantItemTypeExcelManager.Instance.GetList)
            {
                if (info.merchantItemType == this.selectItemType)
                {
                    List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> sellSheet = info.getSellingItems(playerData, merchantId);
                    if (sellSheet.Count > 0)
                    {
                        itemSheet.AddRange(sellSheet);
                    }
                }
            }
            // itemSheet is not reduced between draws, so each draw chooses from the same full
            // sheet. When the sheet is empty, nothing is added.
            for (int i = 0; i < count; ++i)
            {
                if (itemSheet.Count > 0)
                {
                    sellingItems.Add(RandomGenerator.Generate(itemSheet));
                }
            }

            return sellingItems;
        }

        /// <summary>
        /// Parses entries of four integers: the item id and quantity given, then the item id and
        /// quantity received. Short rows or rows with non-integer text throw inside the try and are
        /// skipped.
        /// </summary>
        public object StringToMerchantEntryList(string str)
        {
            List<DorvimexTuple<ItemDBEntity, ItemDBEntity>> orderEntryList = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity>>();
            List<StringList> result = (List<StringList>)StringToListOfStringList(str);
            foreach (StringList sl in result)
            {
                try
                {
                    ItemDBEntity from = new ItemDBEntity();
                    from.itemId = Convert.ToInt32(sl.List[0]);
                    from.quantity = Convert.ToInt32(sl.List[1]);
                    ItemDBEntity to = new ItemDBEntity();
                    to.itemId = Convert.ToInt32(sl.List[2]);
                    to.quantity = Convert.ToInt32(sl.List[3]);
                    orderEntryList.Add(new DorvimexTuple<ItemDBEntity, ItemDBEntity>(from, to));
                }
                catch (Exception)
                {
                }
            }
            return orderEntryList;
        }
    }

    public class MerchantItemsExcelManager : DataWithIDManager<MerchantItemsExcelEntity, int>
    {
        /// <summary>
        /// Static instance read by MerchantExcelEntity.merchantItemData.
        /// </summary>
        public static MerchantItemsExcelManager Instance = new MerchantItemsExcelManager();

        /// <summary>
        /// Empty until Init succeeds, so getMerchantItemList returns null for every merchant before
        /// loading.
        /// </summary>
        private Dictionary<string, List<MerchantItemsExcelEntity>> dictByMerchantName = new Dictionary<string, List<MerchantItemsExcelEntity>>();

        /// <summary>
        /// The grouping is rebuilt from scratch only when base.Init reports success; otherwise the
        /// earlier grouping stays. Rows keep their GetList order within each group.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool retVal = base.Init(forceInit);
            if (retVal)
            {
                this.dictByMerchantName = new Dictionary<string, List<MerchantItemsExcelEntity>>();
                foreach (MerchantItemsExcelEntity entity in GetList)
                {
                    if (!dictByMerchantName.ContainsKey(entity.merchantId))
                    {
                        dictByMerchantName.Add(entity.merchantId, new List<MerchantItemsExcelEntity>());
                    }
                    dictByMerchantName[entity.merchantId].Add(entity);
                }
            }


            return retVal;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, or null when the merchant has no rows.
        /// </summary>
        public List<MerchantItemsExcelEntity> getMerchantItemList(string merchantName)
        {
            if (dictByMerchantName.ContainsKey(merchantName))
            {
                return dictByMerchantName[merchantName];
            }

            return null;
        }
    }
}
