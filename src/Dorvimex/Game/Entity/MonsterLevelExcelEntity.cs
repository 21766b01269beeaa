/*
 * Monster level rows, keyed by level, that carry the attribute coefficient relative to castle
 * level and the health coefficient. The manager adds nothing to the generic base.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.UI;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MonsterLevelExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            // Using the level itself as key lets callers fetch a row by the monster's level
            // number.
            get { return level; }
        }

        /// <summary>
        /// 怪物等级
        /// </summary>
        [ProtoMember(10)]
        [CSVData("level", Translator = "StringToInt")]
        public int level { get; set; }
        /// <summary>
        /// 怪物属性之于城堡等级的比例
        /// </summary>
        [ProtoMember(20)]
        [CSVData("monsterLevelCoeff", Translator = "StringToFloat")]
        public float monsterLevelCoeff { get; set; }

        /// <summary>
        /// 怪物总生命之于无比例的基础属性的比例
        /// </summary>
        [ProtoMember(30)]
        [CSVData("hpCoeff", Translator = "StringToFloat")]
        public float hpCoeff { get; set; }
    }

    public class MonsterLevelExcelManager : DataWithIDManager<MonsterLevelExcelEntity, int>
    {
    }
}
