/*
 * Defines a table keyed by rank that holds a frame picture per rank and a localized rank name,
 * looked up in its category with the rank number as text, so rank 3 uses "3".
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using MoreLinq;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;
using Dorvimex.Game;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroRankDataExcelEntity : DataWithID<int>
    {
        static string s_HeroRankDataNameCategory = "HeroRankDataNameCategory";

        /// <summary>
        /// Rank is the key, so each rank has one row.
        /// </summary>
        public override int ID { get { return this.rank; } }

        [ProtoMember(10)]
        [CSVData("rank", Translator = "StringToInt")]
        public int rank { set; get; }

        public string getName {
            get {
                return Localizer.GetLocalization(s_HeroRankDataNameCategory, rank.ToString());
            }
        }

        [CSVData("framePic")]
        [ProtoMember(20)]
        public string framePic { set; get; }
    }

    public class HeroRankDataExcelManager : DataWithIDManager<HeroRankDataExcelEntity, int>
    {

    }
}
