/*
 * A raid boss activity row loaded from CSV and carried by protobuf. It holds an id, an open
 * schedule, the first stage, the escape time, the encounter chance, two reward tables, a
 * background, a minimum reward damage and a boss level step. The display name, time text and
 * description are localized by id. Reward rows are lists of strings whose first value is a level.
 * They are grouped into level-keyed dictionaries on first read and cached. The two
 * Get…RewardItemList methods return the rewards for the exact level, or else for the highest
 * listed level below it. isActivityInTime checks an Open/Close pair of events.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class RaidBossActivityExcelEntity : DateTimeEventDataWithID<string>
    {
        public RaidBossActivityExcelEntity()
        {
            
        }

        /// <summary>
        /// These are shared category names. Each is passed to Localizer together with this row's id
        /// to fetch one kind of text.
        /// </summary>
        private static string s_ActivityNameCategory = "ActivityDisplayNameCategory";
        private static string s_ActivityTimeCategory = "ActivityTimeCategory";
        private static string s_ActivityDescCategory = "ActivityDescCategory";

        public override string ID { get { return this.id; } }

        /// <summary>
        /// 活動關卡編號
        /// </summary>
        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        /// <summary>
        /// Each read performs a fresh localization lookup. A null id would throw on ToString.
        /// </summary>
        public string getName { get { return Localizer.GetLocalization(s_ActivityNameCategory, this.id.ToString(), true); } }
        public string getTimeDesc { get { return Localizer.GetLocalization(s_ActivityTimeCategory, this.id.ToString(), true); } }
        public string getDesc { get { return Localizer.GetLocalization(s_ActivityDescCategory, this.id.ToString(), true); } }

        

        /// <summary>
        /// 活动开放时间
        /// </summary>
        [ProtoMember(20)]
        [CSVData("functionTime", Translator = "StringToDateTimeEventList")]
        public DateTimeEventList functionTime { get; set; }
        /// <summary>
        /// 进入活动后的第一个关卡编号
        /// </summary>
        [CSVData("stageId")]
        [ProtoMember(30)]
        public string stageId { get; set; }
        /// <summary>
        /// The stage is resolved through CampaignStageExcelManager on every access and is not
        /// cached.
        /// </summary>
        public CampaignStageExcelEntity stageExcel { get { return CampaignStageExcelManager.Instance.GetDataByID(this.stageId); } }

        [CSVData("escapeTime", Translator = "StringToTimeSpan")]
        [ProtoMember(40)]
        public TimeSpan escapeTime { get; set; }

        [ProtoMember(50)]
        [CSVData("baseEncounterChance", Translator = "StringToFloat")]
        public float baseEncounterChance { get; set; }

        /// <summary>
        /// 对应等级的具体奖励dic 有缓存 第一次调用该值时运算dic内容
        /// </summary>
        public Dictionary<int, List<ItemDBEntity>> rewardItemDicByLevel
        {
            get
            {
                // The dictionary is built only once. Later reads return the same instance even if
                // rewardItemList is replaced afterwards. Each row's List[0] is parsed as the level
                // key, and List[1] and List[2] go to ItemDBEntity. A non-numeric value makes
                // int.Parse throw. For example, rows 10,501,3 / 10,502,1 / 20,501,5 give {10: two
                // items, 20: one item}.
                if (this._rewardItemDicByLevel == null)
                {
                    this._rewardItemDicByLevel = new Dictionary<int, List<ItemDBEntity>>();
                    foreach (var itemList in this.rewardItemList)
                    {
                        var itemIdAmount = new ItemDBEntity(int.Parse(itemList.List[1]), int.Parse(itemList.List[2]), 0f);
                        var restricLv = int.Parse(itemList.List[0]);
                        // Rows that share a level are appended to one list in row order.
                        if (!this._rewardItemDicByLevel.ContainsKey(restricLv))
                        {
                            this._rewardItemDicByLevel.Add(restricLv, new List<ItemDBEntity>());
                        }
                        this._rewardItemDicByLevel[restricLv].Add(itemIdAmount);
                    }
                }
                return this._rewardItemDicByLevel;
            }
        }
        /// <summary>
        /// This cache has no ProtoMember, so it is rebuilt after deserialization. Null means it has
        /// not been built yet.
        /// </summary>
        private Dictionary<int, List<ItemDBEntity>> _rewardItemDicByLevel;

        /// <summary>
        /// 对应等级的具体奖励dic
        /// </summary>
        [ProtoMember(60)]
        [CSVData("rewardItemList", Translator = "StringToListOfStringList")]
        public List<StringList> rewardItemList;

        /// <summary>
        /// 對應等級的最終boss獎勵
        /// </summary>
        [ProtoMember(65)]
        [CSVData("ownerRewardItemList", Translator = "StringToListOfStringList")]
        public List<StringList> ownerRewardItemList;

        /// <summary>
        /// It is built the same way as rewardItemDicByLevel but from ownerRewardItemList, with the
        /// same parsing rules and caching.
        /// </summary>
        public Dictionary<int, List<ItemDBEntity>> ownerRewardItemDicByLevel
        {
            get
            {
                if (this._ownerRewardItemDicByLevel == null)
                {
                    this._ownerRewardItemDicByLevel = new Dictionary<int, List<ItemDBEntity>>();
                    foreach (var itemList in this.ownerRewardItemList)
                    {
                        var itemIdAmount = new ItemDBEntity(int.Parse(itemList.List[1]), int.Parse(itemList.List[2]), 0f);
                        var restricLv = int.Parse(itemList.List[0]);
                        if (!this._ownerRewardItemDicByLevel.ContainsKey(restricLv))
                        {
                            this._ownerRewardItemDicByLevel.Add(restricLv, new List<ItemDBEntity>());
                        }
                        this._ownerRewardItemDicByLevel[restricLv].Add(itemIdAmount);
                    }
                }
                return this._ownerRewardItemDicByLevel;
            }
        }
        /// <summary>
        /// This is the cache for ownerRewardItemDicByLevel. Null means it has not been built.
        /// </summary>
        private Dictionary<int, List<ItemDBEntity>> _ownerRewardItemDicByLevel;

        /// <summary>
        /// 背景圖片
        /// </summary>
        [ProtoMember(70)]
        [CSVData("backgroundPic")]
        public string backgroundImage { get; set; }

        [ProtoMember(80)]
        [CSVData("minRewardDamage", Translator = "StringToFloat")]
        public float minRewardDamage { get; set; }

        [CSVData("bossLevelStep", Translator = "StringToInt")]
        [ProtoMember(90)]
        public int bossLevelStep { get; set; }

        /// <summary>
        /// 獲取該等級可獲得獎勵道具
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public List<ItemDBEntity> GetRewardItemList(int level)
        {
            if (this.rewardItemDicByLevel == null)
            {
                return new List<ItemDBEntity>();
            }

            if (rewardItemDicByLevel.ContainsKey(level))
            {
                // The cached list itself is returned, so a caller that modifies it changes the
                // cached rewards.
                return this.rewardItemDicByLevel[level];
            }
            else //查無此Key 找出比該數字小的最大值
            {
                // maxKey starts at 0, so only keys above 0 and not above level can replace it. For
                // example, with keys {10,20,30}, level 25 gives the level-20 list. Level 5 leaves
                // maxKey at 0, which is not a key unless a level-0 row exists, so an empty list
                // comes back.
                var maxKey = 0;
                foreach (var key in rewardItemDicByLevel.Keys)
                {
                    if (maxKey < key && key <= level)
                        maxKey = key;
                }

                if (rewardItemDicByLevel.ContainsKey(maxKey))
                {
                    return this.rewardItemDicByLevel[maxKey];
                }

                return new List<ItemDBEntity>();
            }

        }

        /// <summary>
        /// This does the same exact-or-highest-lower-level lookup against the owner reward table.
        /// </summary>
        public List<ItemDBEntity> GetOwnerRewardItemList(int level)
        {
            if (this.ownerRewardItemDicByLevel == null)
            {
                return new List<ItemDBEntity>();
            }

            if (this.ownerRewardItemDicByLevel.ContainsKey(level))
            {
                return this.ownerRewardItemDicByLevel[level];
            }
            else //查無此Key 找出比該數字小的最大值
            {
                var maxKey = 0;
                foreach (var key in this.ownerRewardItemDicByLevel.Keys)
                {
                    if (maxKey < key && key <= level)
                        maxKey = key;
                }

                if (this.ownerRewardItemDicByLevel.ContainsKey(maxKey))
                {
                    return this.ownerRewardItemDicByLevel[maxKey];
                }

                return new List<ItemDBEntity>();
            }

        }

        /// <summary>
        /// It is true only when exactly two events exist, the first is "Open", the second is
        /// "Close", and nowTime lies strictly between their start times. For example, with an open
        /// time of 10:00 and a close time of 12:00, exactly 10:00 gives false and 11:00 gives true.
        /// Any other event shape gives false.
        /// </summary>
        public bool isActivityInTime(DateTime nowTime)
        {
            if (this.functionTime.eventList.Count == 2)
            {
                var openEvent = this.functionTime.eventList[0];
                var closeEvent = this.functionTime.eventList[1];
                if (openEvent.dataString == "Open" && closeEvent.dataString == "Close")
                {
                    return openEvent.startTime < nowTime && closeEvent.startTime > nowTime;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Rows are keyed by their string id and no extra lookup is added.
    /// </summary>
    public class RaidBossActivityExcelManager : DataWithIDManager<RaidBossActivityExcelEntity, string>
    {
        public RaidBossActivityExcelManager()
        {
        }
    }
}
