/*
 * Defines the star price table, keyed by star, giving the summon price and the price of adding a
 * star at each star count, with a manager that returns the last loaded row.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using MoreLinq;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroStarPriceExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Star is the key, so each star count has one price row.
        /// </summary>
        public override int ID { get { return star; } }

        [ProtoMember(10)]
        [CSVData("star", Translator = "StringToInt")]
        public int star { set; get; }

        [CSVData("summonPrice", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int summonPrice { set; get; }

        [ProtoMember(30)]
        [CSVData("addStarPrice", Translator = "StringToInt")]
        public int addStarPrice { set; get; }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", star, summonPrice, addStarPrice);
        }
    }

    public class HeroStarPriceExcelManager : DataWithIDManager<HeroStarPriceExcelEntity, int>
    {
        public static HeroStarPriceExcelManager Instance = new HeroStarPriceExcelManager();

        public HeroStarPriceExcelEntity getMaxEntity()
        {
            // Returns the last row in load order, which is the highest star only if rows load by
            // rising star; returns null when the table is empty.
            return GetList.LastOrDefault();
        }
    }

}
