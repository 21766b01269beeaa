/*
 * One guild building level row, read from CSV and serialized with protobuf, keyed by its level.
 * GuildBuildingLevelExcelManager searches the totalExp column to map experience to a level.
 */
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildBuildingLevelExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return this.level;
            }
        }

        [CSVData("level", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int level { get; set; }

        /// <summary>
        /// Cumulative experience needed for this level; the manager's binary search only works if
        /// the rows are in ascending totalExp order.
        /// </summary>
        [CSVData("totalExp", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int totalExp { get; set; }
        
        [CSVData("attributeBonus", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int attributeBonus { get; set; }

        [CSVData("picPostfix")]
        [ProtoMember(40)]
        public string picPostfix { get; set; }

        /// <summary>
        /// Formats level, totalExp and attributeBonus; picPostfix is not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"level:{0}, exp:{1}, attributeBonus:{2}", this.level, this.totalExp, this.attributeBonus);
        }
    }
}
