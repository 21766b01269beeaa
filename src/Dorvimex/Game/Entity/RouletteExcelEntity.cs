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
    /// One roulette wheel: when it is open, its pictures, what each spin and each reset of the
    /// wheel cost (rising with the count, the last price repeating), the pool whose nested pools
    /// are the wheel's slots, its bonus rule, and when it resets by itself. Name and description
    /// come from localization by id.
    /// </summary>
    [ProtoContract]
    public class RouletteExcelEntity : DateTimeEventDataWithID<string>
    {
        private static string s_RouletteNameCategory = "RouletteNameCategory";
        private static string s_RouletteDescCategory = "RouletteDescCategory";

        public override string ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        public string getName
        {
            get { return Localizer.GetLocalization(s_RouletteNameCategory, id, true); }
        }

        public string getDesc
        {
            get { return Localizer.GetLocalization(s_RouletteDescCategory, id, true); }
        }

        [ProtoMember(20)]
        [CSVData("enableRule", Translator = "StringToEnumObject", EnumType = typeof(GachaEnableMode))]
        public GachaEnableMode enableRule { get; set; }

        [ProtoMember(30)]
        [CSVData("pic")]
        public string pic { get; set; }

        [ProtoMember(40)]
        [CSVData("salesmanPic")]
        public string salesmanPic { get; set; }

        /// <summary>
        /// The price of the first, second, ... spin.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("price", Translator = "StringToItemList")]
        public List<ItemDBEntity> price { get; set; }

        /// <summary>
        /// The ticket item that pays for a spin instead of the price.
        /// </summary>
        [ProtoMember(60)]
        [CSVData("alternativePrice", Translator = "StringToItem")]
        public ItemDBEntity alternativePrice { get; set; }

        /// <summary>
        /// The price of the first, second, ... reset of the wheel.
        /// </summary>
        [ProtoMember(70)]
        [CSVData("resetPrice", Translator = "StringToItemList")]
        public List<ItemDBEntity> resetPrice { get; set; }

        [ProtoMember(80)]
        [CSVData("roulettePoolId", Translator = "StringToInt")]
        public int roulettePoolId { get; set; }

        /// <summary>
        /// 0 or less when the wheel has no bonus.
        /// </summary>
        [ProtoMember(90)]
        [CSVData("bonusRuleId", Translator = "StringToInt")]
        public int bonusRuleId { get; set; }

        [ProtoMember(100)]
        [CSVData("autoResetTime", Translator = "StringToDateTimeEventList")]
        public DateTimeEventList autoResetTime { get; set; }

        [ProtoMember(110)]
        [CSVData("functionUpdateTime", Translator = "StringToDateTimeEventList")]
        public DateTimeEventList functionUpdateTime { get; set; }

        private GachaEntryPool _roulettePool;

        public GachaEntryPool roulettePool
        {
            get
            {
                if (_roulettePool == null)
                    _roulettePool = GachaMatchExcelManager.Instance.getPool(roulettePoolId);
                return _roulettePool;
            }
        }

        /// <summary>
        /// The bonus pool's chance by spin count.
        /// </summary>
        public Dictionary<int, GachaBonusRuleExcelEntity> ruleTable
        {
            get { return GachaBonusRuleExcelManager.Instance.getRuleTable(bonusRuleId); }
        }

        public ItemDBEntity getPriceItem(int drawCounter)
        {
            return price.getIndexOrDefault(drawCounter);
        }

        public ItemDBEntity getResetItem(int resetCounter)
        {
            return resetPrice.getIndexOrDefault(resetCounter);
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

        /// <summary>
        /// "itemId:quantity;itemId:quantity"; parts without both numbers are left out.
        /// </summary>
        public object StringToItemList(string str)
        {
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            foreach (StringList pair in (List<StringList>)StringToListOfStringList(str))
            {
                if (pair.List.Count == 2)
                    result.Add(new ItemDBEntity(Convert.ToInt32(pair.List[0]), Convert.ToInt32(pair.List[1])));
            }
            return result;
        }
    }
}
