using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One step of a bonus rule of a gacha or roulette: on the times-th draw counted by the rule,
    /// the bonus pool comes out with bonusPoolChance percent.
    /// </summary>
    [ProtoContract]
    public class GachaBonusRuleExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("ruleId", Translator = "StringToInt")]
        public int ruleId { get; set; }

        [ProtoMember(30)]
        [CSVData("times", Translator = "StringToInt")]
        public int times { get; set; }

        [ProtoMember(40)]
        [CSVData("bonusPoolChance", Translator = "StringToFloat")]
        public float bonusPoolChance { get; set; }
    }

    public class GachaBonusRuleExcelManager : DataWithIDManager<GachaBonusRuleExcelEntity, int>
    {
        public static GachaBonusRuleExcelManager Instance = new GachaBonusRuleExcelManager();

        /// <summary>
        /// The steps of one rule by their draw count, in rising order; empty for an unknown rule.
        /// A repeated draw count keeps its first row.
        /// </summary>
        public Dictionary<int, GachaBonusRuleExcelEntity> getRuleTable(int ruleId)
        {
            Dictionary<int, GachaBonusRuleExcelEntity> result = new Dictionary<int, GachaBonusRuleExcelEntity>();
            foreach (GachaBonusRuleExcelEntity row in GetList.Where(r => r.ruleId == ruleId).OrderBy(r => r.times))
            {
                if (!result.ContainsKey(row.times))
                    result.Add(row.times, row);
            }
            return result;
        }
    }
}
