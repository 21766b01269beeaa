/*
 * Describes one leaderboard definition row: its type and parameters, a bonus table id, an update
 * time and whether it ranks guilds. Display names come from three localization categories keyed by
 * the row's numeric id. getGainItemByRank joins the row to the reward rows in
 * XopLeaderboardBonusExcelManager through bonusTableId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 排行榜定义表
    /// </summary>
    [ProtoContract]
    public class XopLeaderboardExcelEntity : DateTimeEventDataWithID<int>
    {

        private static string s_LeaderboardNameCategory = "LeaderboardNameCategory";
        private static string s_LeaderboardParam1NameCategory = "LeaderboardParam1NameCategory";
        private static string s_LeaderboardParam2NameCategory = "LeaderboardParam2NameCategory";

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

        /// <summary>
        /// Looked up on every read, using the id as text: id 3 uses the key "3".
        /// </summary>
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardNameCategory, id.ToString(), true);
            }
        }
        public string getParam1Name
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardParam1NameCategory, id.ToString(), true);
            }
        }
        public string getParam2Name
        {
            get
            {
                return Localizer.GetLocalization(s_LeaderboardParam2NameCategory, id.ToString(), true);
            }
        }

        [CSVData("param2Icon")]
        [ProtoMember(12)]
        public string param2Icon { get; set; }

        [CSVData("enableType", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        [ProtoMember(14)]
        public GachaEnableMode enableType { get; set; }

        [CSVData("leaderBoardType", Translator = "StringToEnumObject", EnumType = typeof(LeaderBoardType))]
        [ProtoMember(20)]
        public LeaderBoardType leaderBoardType { get; set; }

        [CSVData("leaderBoardParams", Translator = "StringToStringList")]
        [ProtoMember(30)]
        public List<string> leaderBoardParams { get; set; }

        /// <summary>
        /// Matched against XopLeaderboardBonusExcelEntity.rankBonusId, not against that table's own
        /// id.
        /// </summary>
        [CSVData("bonusTableId", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int bonusTableId { get; set; }

        [CSVData("updateTime", Translator = "StringToTimeSpan")]
        [ProtoMember(50)]
        public TimeSpan updateTime { get; set; }

        [CSVData("isGuild", Translator = "StringToTFBool")]
        [ProtoMember(60)]
        public bool isGuild { get; set; }

        /// <summary>
        /// Rows sharing bonusTableId are tried in GetList order, and the first whose range contains
        /// the rank wins, so overlapping ranges resolve to the earlier row. Null means no reward:
        /// either the table id has no rows or none covers the rank. E.g. rows 1-3 and 4-10 give the
        /// second row for rank 5.
        /// </summary>
        public XopLeaderboardBonusExcelEntity getGainItemByRank(int rank)
        {
            var tList = XopLeaderboardBonusExcelManager.Instance.getListById(bonusTableId);
            if (tList.Count == 0)
            {
                return null;
            }
            foreach (var item in tList)
            {
                if (item.isMatchRank(rank))
                    return item;
            }
            return null;
        }
    }



}
