/*
 * Defines the hero level table, keyed by level, where each row gives the cumulative experience at
 * which that level starts and base attributes parsed from a CSV cell. The manager turns a total
 * experience amount into the current level, the progress within it and the cost of the next level.
 * It does this by binary searching the loaded rows, so those rows must be ordered by rising
 * totalExp.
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
    public class HeroLevelExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Level is the key, so each level has one row in the table.
        /// </summary>
        public override int ID { get { return this.level; } }

        [ProtoMember(10)]
        [CSVData("level", Translator = "StringToInt")]
        public int level { set; get; }

        /// <summary>
        /// Cumulative experience at which this level starts, not the amount needed for this level
        /// alone.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("totalExp", Translator = "StringToInt")]
        public int totalExp { set; get; }
        
        [ProtoMember(30)]
        [CSVData("heroLevelAttributeBase", Translator = "StringToAttributeTypeFloatDict")]
        public Dictionary<AttributeType, float> heroLevelAttributeBase = new Dictionary<AttributeType, float>();

        /// <summary>
        /// Two-item rows become attribute and float pairs and other rows are skipped; any exception
        /// returns what was parsed so far.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            Dictionary<AttributeType, float> dict = new Dictionary<AttributeType, float>();
            try
            {
                List<StringList> rawData = (List<StringList>)(StringToListOfStringList(str));

                if (rawData != null)
                {
                    foreach(var value in rawData)
                    {
                        if(value.List.Count == 2)
                        {
                            AttributeType attrType = (AttributeType)(int)StringToEnumObject(value.List[0], typeof(AttributeType));
                            float attrValue = Convert.ToSingle(value.List[1]);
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

        public override string ToString()
        {
            return string.Format("level:{0}, exp:{1}", this.level, this.totalExp);
        }

    }

    public class HeroLevelExcelManager : DataWithIDManager<HeroLevelExcelEntity, int>
    {
        public static HeroLevelExcelManager Instance = new HeroLevelExcelManager();

        public int getMaximumExp()
        {
            // Reads the last loaded row, which holds the maximum only when rows are ordered by
            // rising totalExp; this needs at least one row.
            return GetList.LastOrDefault().totalExp;
        }

        public HeroLevelExpData getLevelDataFromExp(int totalExp)
        {
            List<HeroLevelExcelEntity> entityList = GetList;
            List<int> expList = entityList.Select(x => x.totalExp).ToList();

            // List.BinarySearch needs expList sorted ascending; on a miss it returns the bitwise
            // complement of the index of the first larger element.
            int foundLevelIndex = expList.BinarySearch(totalExp);

            if (foundLevelIndex < 0)
            {
                // Moves a miss to the row just below. With totals 0, 100 and 250 and a totalExp of
                // 150, the search returns ~2, giving index 1. A totalExp below the first total
                // gives -1.
                foundLevelIndex = ~foundLevelIndex - 1;
            }

            HeroLevelExpData levelExpData = new HeroLevelExpData();
            levelExpData.totalExp = totalExp;

            // At -1 only totalExp is set, and level, heroLevelData and the other fields keep their
            // defaults.
            if (foundLevelIndex >= 0)
            {
                levelExpData.level = GetList[foundLevelIndex].level;
                if (foundLevelIndex < GetList.Count - 1)
                {
                    levelExpData.hasNextLevel = true;
                    // Continuing the example, currentExp is 150 - 100 = 50 and nextLevelExp is 250
                    // - 100 = 150.
                    levelExpData.currentExp = totalExp - GetList[foundLevelIndex].totalExp;
                    levelExpData.nextLevelExp = GetList[foundLevelIndex + 1].totalExp - GetList[foundLevelIndex].totalExp;
                }
                else
                {
                    levelExpData.hasNextLevel = false;
                    // At the last level, -1 marks that there is no next level; a totalExp of 300
                    // with the totals above lands on index 2.
                    levelExpData.currentExp = -1;
                    levelExpData.nextLevelExp = -1;
                }
                levelExpData.heroLevelData = GetList[foundLevelIndex];
            }

            return levelExpData;
        }
    }
}
