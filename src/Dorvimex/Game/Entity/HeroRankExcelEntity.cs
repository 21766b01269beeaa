/*
 * Defines the per-hero rank table and a manager that, after loading, indexes rows by hero id and
 * then by rank. The nested SortedDictionary keeps each hero's ranks in ascending order.
 * getHeroRankEntity is therefore a direct lookup, and getMaxRankEntity reads the highest rank.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;
using ProtoBuf;
using MoreLinq;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroRankExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// The key is the row id, not heroId or rank; finding a row by hero and rank goes through
        /// the manager's nested map.
        /// </summary>
        public override int ID { get { return id; } }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { set; get; }

        [CSVData("heroId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int heroId { set; get; }

        [CSVData("rank", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int rank { set; get; }

        [CSVData("equipList", Translator = "StringToIntList")]
        [ProtoMember(40)]
        public List<int> equipList = new List<int>();

        [CSVData("heroPic")]
        [ProtoMember(50)]
        public string heroPic = string.Empty;

        [ProtoMember(60)]
        [CSVData("heroIcon")]
        public string heroIcon = string.Empty;

        [CSVData("heroPrefabStyle")]
        [ProtoMember(70)]
        public string heroPrefabStyle = string.Empty;

        public override string ToString()
        {
            return string.Format("{0}, {1}", heroId, rank);
        }
    }

    public class HeroRankExcelManager : DataWithIDManager<HeroRankExcelEntity, int>
    {
        public static HeroRankExcelManager Instance = new HeroRankExcelManager();
        /// <summary>
        /// Maps heroId to that hero's rows keyed by rank; Init fills it and both getters read it.
        /// </summary>
        public Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>> heroRankMatchDict = new Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);

            // Rebuilt on every Init call, so when base.Init returns false the map is left empty.
            heroRankMatchDict = new Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>>();
            if (ret)
            {
                foreach (var value in GetList)
                {
                    if (!heroRankMatchDict.ContainsKey(value.heroId))
                    {
                        heroRankMatchDict.Add(value.heroId, new SortedDictionary<int, HeroRankExcelEntity>());
                    }

                    // For a repeated heroId and rank pair, the first row in list order is kept.
                    if (!heroRankMatchDict[value.heroId].ContainsKey(value.rank))
                    {
                        heroRankMatchDict[value.heroId].Add(value.rank, value);
                    }
                }
            }
            return ret;
        }

        public HeroRankExcelEntity getHeroRankEntity(int heroId, int rank)
        {
            if (heroRankMatchDict.ContainsKey(heroId) && heroRankMatchDict[heroId].ContainsKey(rank))
            {
                return heroRankMatchDict[heroId][rank];
            }
            // Returns null for an unknown hero or rank.
            return null;
        }

        public HeroRankExcelEntity getMaxRankEntity(int heroId)
        {
            if (heroRankMatchDict.ContainsKey(heroId))
            {
                // SortedDictionary enumerates keys in ascending order, so the last pair holds the
                // highest rank. Each inner map holds at least one row because it is created
                // together with its first entry.
                return heroRankMatchDict[heroId].LastOrDefault().Value;
            }
            return null;
        }
    }
}
