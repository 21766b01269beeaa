using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One gacha: when it is open, what a draw costs (gachaPrice, or alternativePrice paid with a
    /// ticket item instead), how many prizes a draw gives, the pools it draws from, its free draws
    /// and how it is shown. Its name comes from localization by id.
    /// </summary>
    [ProtoContract]
    public class GachaExcelEntity : DateTimeEventDataWithID<string>
    {
        private static string s_GachaNameCategory = "GachaNameCategory";

        public override string ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        public string getName
        {
            get { return Localizer.GetLocalization(s_GachaNameCategory, id, true); }
        }

        [ProtoMember(20)]
        [CSVData("enableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        public GachaEnableMode enableRule { get; set; }

        [ProtoMember(30)]
        [CSVData("disableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaDisableRule))]
        public GachaDisableRule disableRule { get; set; }

        [ProtoMember(40)]
        [CSVData("requireVIP", Translator = "StringToInt")]
        public int requireVIP { get; set; }

        /// <summary>
        /// How many prizes one draw gives.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("gachaTimes", Translator = "StringToInt")]
        public int gachaTimes { get; set; }

        [ProtoMember(60)]
        [CSVData("gachaPrice", Translator = "StringToItem")]
        public ItemDBEntity gachaPrice { get; set; }

        [ProtoMember(70)]
        [CSVData("alternativePrice", Translator = "StringToItem")]
        public ItemDBEntity alternativePrice { get; set; }

        /// <summary>
        /// The id of the gacha that draws several times at once; "0" when there is none.
        /// </summary>
        [ProtoMember(80)]
        [CSVData("multiTimeId")]
        public string multiTimeId { get; set; }

        [ProtoMember(90)]
        [CSVData("normalGachaPoolId", Translator = "StringToInt")]
        public int normalGachaPoolId { get; set; }

        [ProtoMember(100)]
        [CSVData("bonusSubGroupId", Translator = "StringToInt")]
        public int bonusSubGroupId { get; set; }

        [ProtoMember(110)]
        [CSVData("bonusRuleId", Translator = "StringToInt")]
        public int bonusRuleId { get; set; }

        /// <summary>
        /// How many draws a player may make; 0 for no limit.
        /// </summary>
        [ProtoMember(120)]
        [CSVData("maxGachaCount", Translator = "StringToInt")]
        public int maxGachaCount { get; set; }

        /// <summary>
        /// When the free draws are given again.
        /// </summary>
        [ProtoMember(130)]
        [CSVData("freeGachaRule", Translator = "StringToDateTimeEvent")]
        public DateTimeEvent freeGachaRule { get; set; }

        [ProtoMember(140)]
        [CSVData("freeGachaQuota", Translator = "StringToInt")]
        public int freeGachaQuota { get; set; }

        [ProtoMember(150)]
        [CSVData("freeGachaCooldown", Translator = "StringToTimeSpan")]
        public TimeSpan freeGachaCooldown { get; set; }

        [ProtoMember(160)]
        [CSVData("displayPriorityWithItem", Translator = "StringToInt")]
        public int displayPriorityWithItem { get; set; }

        [ProtoMember(170)]
        [CSVData("displayPriorityWithoutItem", Translator = "StringToInt")]
        public int displayPriorityWithoutItem { get; set; }

        [ProtoMember(180)]
        [CSVData("displayAnimation")]
        public string displayAnimation { get; set; }

        [ProtoMember(190)]
        [CSVData("backgroundName")]
        public string backgroundName { get; set; }

        [ProtoMember(200)]
        [CSVData("chestObjectName")]
        public string chestObjectName { get; set; }

        [ProtoMember(210)]
        [CSVData("mappingHeroId", Translator = "StringToInt")]
        public int mappingHeroId { get; set; }

        /// <summary>
        /// The hero the gacha features; null when it features none.
        /// </summary>
        public HeroExcelEntity mappingHero
        {
            get { return HeroExcelManager.Instance.GetDataByID(mappingHeroId); }
        }

        private GachaEntryPool _normalGachaPool;

        public GachaEntryPool normalGachaPool
        {
            get
            {
                if (_normalGachaPool == null)
                    _normalGachaPool = GachaMatchExcelManager.Instance.getPool(normalGachaPoolId);
                return _normalGachaPool;
            }
        }

        /// <summary>
        /// The bonus pool's chance by draw count.
        /// </summary>
        public Dictionary<int, GachaBonusRuleExcelEntity> ruleTable
        {
            get { return GachaBonusRuleExcelManager.Instance.getRuleTable(bonusRuleId); }
        }

        public bool isAvalibleByVIP(PlayerData playerData)
        {
            return requireVIP <= playerData.playerDBEntity.VIPLevelData.level;
        }

        /// <summary>
        /// "itemId:quantity"; an empty cell gives null.
        /// </summary>
        public object StringToItem(string str)
        {
            List<int> values = (List<int>)StringToIntList(str);
            if (values.Count < 2)
                return null;
            return new ItemDBEntity(values[0], values[1]);
        }
    }
}
