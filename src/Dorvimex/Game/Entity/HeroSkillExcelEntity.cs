/*
 * Holds hero skill rows and derives level-dependent data from them: localized name and
 * description, unlock and max-level checks, gold cost, and skill parameter values. The per-level
 * numbers live in HeroSkillParamsExcelManager, indexed by parameter id and then skill level. This
 * class stores only those ids (skillParams, skillGoldParam, skillLvLimitParam) and looks them up
 * on demand. Passive skills also fetch a PassiveHeroSkillExcelEntity with the same id, and its
 * value fills the {p} placeholder in descriptions.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroSkillExcelEntity : DataWithID<int> 
    {
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }
        /// <summary>
        /// chantinTime has no CSVData or ProtoMember attribute, so the table mapping never fills
        /// it.
        /// </summary>
        public float chantinTime;
        
        /// <summary>
        /// Cache for passiveExcel; it stays null for non-passive skills.
        /// </summary>
        private PassiveHeroSkillExcelEntity _passiveExcel;
        
        public override int ID { get { return id; } }
        private static string s_HeroSkillNameCategory = "HeroSkillNameCategory";
        private static string s_HeroSkillDescCategory = "HeroSkillDescCategory";

        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_HeroSkillNameCategory, id.ToString(), true);
            }
        }

        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_HeroSkillDescCategory, id.ToString(), true);
            }
        }

        /// <summary>
        /// Each {paramId} placeholder in the localized description is replaced with the absolute
        /// value of that parameter at this level. For example, {2001} with a value of -15 shows as
        /// 15. Placeholders with no matching parameter stay as written.
        /// </summary>
        public string getDescriptionWithLevel(int level)
        {
            string result = getDescription;
            var skillParamsTable = getSkillParamsTable(level);
            foreach (var de_paramId in skillParamsTable)
            {
                result = result.Replace("{" + de_paramId.Key.ToString() + "}", System.Math.Abs(de_paramId.Value).ToString());
            }
            
            if (isPassive && passiveExcel != null)
            {
                float value = passiveExcel.getValue(level);
                result = result.Replace("{p}", value.ToString());
            }
            
            return result;
        }

        [ProtoMember(15)]
        [CSVData("skillFunctionName")]
        public string skillFunctionName { get; set; } 

        [CSVData("skillIcon")]
        [ProtoMember(18)]
        public string skillIcon { get; set; } 

        [CSVData("isPassive", Translator = "StringToTFBool")]
        [ProtoMember(22)]
        public bool isPassive { get; set; }

        [ProtoMember(26)]
        [CSVData("unlockRank", Translator = "StringToInt")]
        public int unlockRank { get; set; }

        [CSVData("fightPower", Translator = "StringToFloat")]
        [ProtoMember(28)]
        public float fightPower { get; set; }

        [CSVData("maxLevelFunc", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int maxLevelFunc { get; set; }

        [ProtoMember(32)]
        [CSVData("levelUpCostItem", Translator = "StringToInt")]
        public int levelUpCostItem { get; set; }

        [CSVData("skillGoldParam", Translator = "StringToInt")]
        [ProtoMember(35)]
        public int skillGoldParam { get; set; }

        [ProtoMember(40)]
        [CSVData("skillParams", Translator = "StringToIntList")]
        public List<int> skillParams { get; set; }
        
        [CSVData("skillLvLimitParam", Translator = "StringToInt")]
        [ProtoMember(50)]
        public int skillLvLimitParam { get; set; }

        /// <summary>
        /// A skill is unlocked once heroRank reaches unlockRank; the comparison is inclusive.
        /// </summary>
        public bool isUnlock(int heroRank)
        {
            if (heroRank >= unlockRank)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Returns the highest skill level whose level-limit paramValue is at or below heroLevel.
        /// With limits {1:1, 2:10, 3:20} and heroLevel 15, the answer is 2. If no level qualifies,
        /// or the table is missing, the result is 0.
        /// </summary>
        public int getMaxLevel(int heroLevel)
        {
            var dict = HeroSkillParamsExcelManager.Instance.getSkillDict(skillLvLimitParam);
            if (dict == null)
            {
                return 0;
            }
            var maxSkillLevel = dict.Where(s => s.Value.paramValue <= heroLevel).Select(s => s.Key).DefaultIfEmpty(0).Max();
            return System.Math.Max(0, maxSkillLevel);
        }

        /// <summary>
        /// Gold cost for a skill level, with the float rounded by Convert.ToInt32. Returns -1 when
        /// that level has no row.
        /// </summary>
        public int getGoldVale(int skillLevel)
        {
            var goldEntity = HeroSkillParamsExcelManager.Instance.getSkillLevel(skillGoldParam, skillLevel);
            if (goldEntity != null)
            {
                return System.Convert.ToInt32(goldEntity.paramValue);
            }
            return -1;
        }

        /// <summary>
        /// Same lookup as the gold cost, but against the level-limit parameter; returns -1 when the
        /// level is missing.
        /// </summary>
        public int getLvLimitValue(int skillLevel)
        {
            var lvLimitEntity = HeroSkillParamsExcelManager.Instance.getSkillLevel(skillLvLimitParam, skillLevel);
            if (lvLimitEntity != null)
            {
                return System.Convert.ToInt32(lvLimitEntity.paramValue);
            }
            return -1;
        }
        
        /// <summary>
        /// For each parameter id, uses the value at this level. If that level has no row, it falls
        /// back to the highest defined level, because SortedDictionary.Last gives the largest key.
        /// If the id has no rows at all, the value is 0. A parameter id listed twice in skillParams
        /// makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int, float> getSkillParamsTable(int level)
        {
            var dict = new Dictionary<int, float>();

            foreach(var paramId in skillParams)
            {
                var excelEntity = HeroSkillParamsExcelManager.Instance.getSkillLevel(paramId, level);
                if (excelEntity != null)
                {
                    dict.Add(paramId, excelEntity.paramValue);
                }
                else
                {
                    var maxLevelDict = HeroSkillParamsExcelManager.Instance.getSkillDict(paramId);
                    if (maxLevelDict != null)
                    {
                        dict.Add(paramId, maxLevelDict.Last().Value.paramValue);
                    }
                    else
                    {
                        dict.Add(paramId, 0.0f);
                    }
                }
            }
            
            return dict;
        }
        
        /// <summary>
        /// Uses the same fallback rules as getSkillParamsTable, but returns values in skillParams
        /// order and keeps duplicates.
        /// </summary>
        public List<float> getSkillParamsList(int level)
        {
            var paraList = new List<float>();

            foreach(var paramId in skillParams)
            {
                var excelEntity = HeroSkillParamsExcelManager.Instance.getSkillLevel(paramId, level);
                if (excelEntity != null)
                {
                    paraList.Add(excelEntity.paramValue);
                }
                else
                {
                    var maxLevelDict = HeroSkillParamsExcelManager.Instance.getSkillDict(paramId);
                    if (maxLevelDict != null)
                    {
                        paraList.Add(maxLevelDict.Last().Value.paramValue);
                    }
                    else
                    {
                        paraList.Add(0.0f);
                    }
                }
            }
            
            return paraList;
        }

        /// <summary>
        /// Looked up on first read for passive skills and then cached. A null lookup result is not
        /// cached, so the lookup is retried on each read.
        /// </summary>
        public PassiveHeroSkillExcelEntity passiveExcel
        {
            get
            {
                if (isPassive && _passiveExcel == null)
                {
                    _passiveExcel = PassiveHeroSkillExcelManager.Instance.GetDataByID(id);
                }

                return _passiveExcel;
            }
        }
    }
    
    public class HeroSkillExcelManager : DataWithIDManager<HeroSkillExcelEntity, int>
    {
    }
}
