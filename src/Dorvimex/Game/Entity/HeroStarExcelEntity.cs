/*
 * Defines the per-hero star table, where each row's levelAttributes cell becomes an
 * attribute-to-value map. Its manager indexes rows by hero id and then by star, and the nested
 * SortedDictionary keeps each hero's stars in ascending order. getStarEntity looks up an exact
 * star, and getMaxStarEntity takes the highest one. The index is rebuilt each time Init runs.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;
using ProtoBuf;
using MoreLinq;
using System.Linq;
using System;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroStarExcelEntity : DataWithID<int>
    {
        public override int ID { get { return id; } }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { set; get; }

        [CSVData("heroId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int heroId { set; get; }

        [ProtoMember(30)]
        [CSVData("star", Translator = "StringToInt")]
        public int star { set; get; }

        /// <summary>
        /// Filled through the translator named in the attribute, which matches the
        /// StringToAttributeTypeFloatDict method below.
        /// </summary>
        [CSVData("levelAttributes", Translator = "StringToAttributeTypeFloatDict")]
        [ProtoMember(40)]
        public Dictionary<AttributeType, float> levelAttribute = new Dictionary<AttributeType, float>();

        public override string ToString()
        {
            return string.Format("heroId={0}, star={1}, attrs={2}", heroId, star, levelAttribute.Count);
        }

        /// <summary>
        /// Each two-item row becomes one attribute and value pair, and other rows are skipped. A
        /// failure on any row, such as Add throwing on a repeated attribute, ends parsing and keeps
        /// the pairs already added.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            Dictionary<AttributeType, float> dict = new Dictionary<AttributeType, float>();
            try
            {
                List<StringList> rawData = (List<StringList>)(StringToListOfStringList(str));

                if (rawData != null)
                {
                    foreach (var value in rawData)
                    {
                        if (value.List.Count == 2)
                        {
                            AttributeType attrType = (AttributeType)(int)StringToEnumObject(value.List[0], typeof(AttributeType));
                            // Uses StringToFloat here instead of the Convert.ToSingle used by the
                            // hero and level tables.
                            float attrValue = (float)StringToFloat(value.List[1]);
                            dict.Add(attrType, attrValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return dict;
        }
    }

    public class HeroStarExcelManager : DataWithIDManager<HeroStarExcelEntity, int>
    {
        public static HeroStarExcelManager Instance = new HeroStarExcelManager();
        /// <summary>
        /// Maps heroId to that hero's rows keyed by star; it stays empty until Init succeeds.
        /// </summary>
        public Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>> heroStarDict = new Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            var ret = base.Init(forceInit);

            // Replaced on every call, so a base.Init that returns false leaves it empty.
            heroStarDict = new Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>>();
            if (ret)
            {
                foreach (var value in GetList)
                {
                    if (!heroStarDict.ContainsKey(value.heroId))
                    {
                        heroStarDict.Add(value.heroId, new SortedDictionary<int, HeroStarExcelEntity>());
                    }

                    // Keeps the first row for each heroId and star pair in list order.
                    if (!heroStarDict[value.heroId].ContainsKey(value.star))
                    {
                        heroStarDict[value.heroId].Add(value.star, value);
                    }
                }
            }
            return ret;
        }

        public HeroStarExcelEntity getStarEntity(int heroId, int star)
        {
            if (heroStarDict.ContainsKey(heroId) && heroStarDict[heroId].ContainsKey(star))
            {
                return heroStarDict[heroId][star];
            }
            // Returns null for a hero or star not in the table.
            return null;
        }

        public HeroStarExcelEntity getMaxStarEntity(int heroId)
        {
            if (heroStarDict.ContainsKey(heroId))
            {
                // Ascending key order makes the last pair the highest star, so stars 1, 2 and 5
                // for a hero give the star 5 row.
                return heroStarDict[heroId].LastOrDefault().Value;
            }
            return null;
        }
    }
}
