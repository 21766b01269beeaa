/*
 * Stores per-level numeric values for hero skill parameters. Init indexes them by parameter id and
 * then by level, for the lookups HeroSkillExcelEntity makes. The base manager keys rows by a
 * composite string id, and Init builds the two-level index after the base load.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroSkillParamsExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Composite key: skillId 3001 with skillLv 2 gives "3001_2".
        /// </summary>
        public override string ID
        {
            get { return skillId.ToString() + "_" + skillLv.ToString(); }
        }
        
        [ProtoMember(10)]
        [CSVData("skillParamId", Translator = "StringToInt")]
        public int skillId { get; set; }
        
        [CSVData("skillLv", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int skillLv { get; set; }
        
        [ProtoMember(30)]
        [CSVData("paramValue", Translator = "StringToFloat")]
        public float paramValue { get; set; }
    }

    public class HeroSkillParamsExcelManager : DataWithIDManager<HeroSkillParamsExcelEntity, string>
    {
        public static HeroSkillParamsExcelManager Instance = new HeroSkillParamsExcelManager();
        
        /// <summary>
        /// SortedDictionary keeps levels in ascending order. Callers rely on this when they take
        /// Last() as the highest level.
        /// </summary>
        public Dictionary<int, SortedDictionary<int, HeroSkillParamsExcelEntity>> skillLevelTable = new Dictionary<int, SortedDictionary<int, HeroSkillParamsExcelEntity>>();

        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            
            // The index is replaced before result is checked, so a failed base load leaves it
            // empty rather than holding old rows.
            skillLevelTable = new Dictionary<int, SortedDictionary<int, HeroSkillParamsExcelEntity>>();

            if (result)
            {
                foreach(var it in GetList)
                {
                    if (!skillLevelTable.ContainsKey(it.skillId))
                    {
                        skillLevelTable.Add(it.skillId, new SortedDictionary<int, HeroSkillParamsExcelEntity>());
                    }
                
                    // When two rows share a parameter id and level, the first one read is kept.
                    if (!skillLevelTable[it.skillId].ContainsKey(it.skillLv))
                    {
                        skillLevelTable[it.skillId].Add(it.skillLv, it);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Returns the stored dictionary itself, so a caller that changes it changes the index.
        /// Returns null for an unknown id.
        /// </summary>
        public SortedDictionary<int, HeroSkillParamsExcelEntity> getSkillDict(int paramId)
        {
            if (skillLevelTable.ContainsKey(paramId))
            {
                return skillLevelTable[paramId];
            }

            return null;
        }

        public HeroSkillParamsExcelEntity getSkillLevel(int paramId, int skillLevel)
        {
            if (skillLevelTable.ContainsKey(paramId) && skillLevelTable[paramId].ContainsKey(skillLevel))
            {
                return skillLevelTable[paramId][skillLevel];
            }
            
            return null;
        }
    }
}
