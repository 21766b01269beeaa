/*
 * Defines leaderboard reward rows, each tying a rank interval to a list of items, grouped by
 * rankBonusId. The CSV attribute on gainItemList names StringToItemList as its translator, which
 * turns pairs of item id and quantity into ItemDBEntity objects.
 * XopLeaderboardBonusExcelManager.getListById gathers all rows sharing one rankBonusId, and
 * isMatchRank then decides which of them covers a given rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core;
using static Dorvimex.Core.Data.DataBase;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 排行榜奖励表
    /// </summary>
    [ProtoContract]
    public class XopLeaderboardBonusExcelEntity : DataWithID<int>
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


        [CSVData("rankBonusId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int rankBonusId { get; set; }

        [CSVData("fromRank", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int fromRank { get; set; }

        [CSVData("toRank", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int toRank { get; set; }

        [CSVData("gainItemList", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> gainItemList { get; set; }


        /// <summary>
        /// Both bounds are inclusive, and -1 leaves a side open. fromRank 4 with toRank 10 matches
        /// ranks 4 through 10; fromRank 11 with toRank -1 matches 11 and every rank after it; -1 on
        /// both matches any rank.
        /// </summary>
        public bool isMatchRank(int rank)
        {
            bool fromRankMatched = false;
            bool toRankMatched = false;
            if (fromRank == -1)
            {
                fromRankMatched = true;
            }
            else
            {
                if (rank >= fromRank)
                {
                    fromRankMatched = true;
                }
            }
            if (toRank == -1)
            {
                toRankMatched = true;
            }
            else
            {
                if (rank <= toRank)
                {
                    toRankMatched = true;
                }
            }
            return fromRankMatched && toRankMatched;
        }

        /// <summary>
        /// Newlines are stripped before splitting, and only groups of exactly two values become
        /// items. A group with another count is ignored, and one whose values Convert.ToInt32
        /// rejects is skipped, so bad entries shrink the list instead of failing the load. Null or
        /// empty input gives an empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            if (str == null)
            {
                return new List<ItemDBEntity>();
            }
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            DataBase database = new DataBase();
            List<ItemDBEntity> returnList = new List<ItemDBEntity>();
            // The grouping format is decided by DataBase.StringToListOfStringList; this method
            // only interprets each group.
            var tList = database.StringToListOfStringList(str) as List<StringList>;
            foreach (var item in tList)
            {
                if (item.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity itemDBEntity = new ItemDBEntity();
                        itemDBEntity.itemId = Convert.ToInt32(item.List[0]);
                        itemDBEntity.quantity = Convert.ToInt32(item.List[1]);
                        returnList.Add(itemDBEntity);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            return returnList;
        }
    }

    public class XopLeaderboardBonusExcelManager : DataWithIDManager<XopLeaderboardBonusExcelEntity, int>
    {
        public static XopLeaderboardBonusExcelManager Instance = new XopLeaderboardBonusExcelManager();

        /// <summary>
        /// Linear scan over every loaded row, keeping GetList's order. An unknown id yields an
        /// empty list, never null.
        /// </summary>
        public List<XopLeaderboardBonusExcelEntity> getListById(int rankBonusId)
        {
            List<XopLeaderboardBonusExcelEntity> returnList = new List<XopLeaderboardBonusExcelEntity>();
            foreach (var item in GetList)
            {
                if (item.rankBonusId == rankBonusId)
                {
                    returnList.Add(item);
                }
            }
            return returnList;
        }
    }


}
