/*
 * Describes one player level row, keyed by level. It holds the experience threshold for that level
 * and the caps and rewards tied to it.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PlayerLevelExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return level;
            }
        }

        [ProtoMember(10)]
        [CSVData("level", Translator = "StringToInt")]
        public int level { get; set; }

        /// <summary>
        /// PlayerLevelExcelManager binary-searches these values in list order and subtracts
        /// neighbouring ones, so they must rise from row to row.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("totalExp", Translator = "StringToInt")]
        public int totalExp { get; set; }

        [ProtoMember(30)]
        [CSVData("maximumEnergy", Translator = "StringToInt")]
        public int maximumEnergy { get; set; }

        /// <summary>
        /// PlayerLevelExcelManager uses this as the hero level id whose totalExp caps hero
        /// experience at this player level.
        /// </summary>
        [ProtoMember(40)]
        [CSVData("maximumHeroLevel", Translator = "StringToInt")]
        public int maximumHeroLevel { get; set; }

        [ProtoMember(50)]
        [CSVData("midasHandValue", Translator = "StringToInt")]
        public int midasHandValue { get; set; }

        [CSVData("energyWhenLvUp", Translator = "StringToInt")]
        [ProtoMember(60)]
        public int energyWhenLvUp { get; set; }

        [CSVData("maxFriendAmount", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int maxFriendAmount { get; set; }

        /// <summary>
        /// Formats only level, totalExp and maximumEnergy, for example level:3, exp:250, energy:60.
        /// </summary>
        public override string ToString()
        {
            return string.Format("level:{0}, exp:{1}, energy:{2}", level, totalExp, maximumEnergy);
        }
    }
}
