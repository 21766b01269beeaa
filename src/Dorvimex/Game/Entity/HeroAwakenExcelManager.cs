/*
 * Defines the awaken tier rows for each hero, keyed "heroId_tier". Each row holds unlock
 * conditions, attribute bonuses, skins, skill ids and a material index, all parsed from CSV cells
 * by the translator methods the attributes name. After the base Init the manager builds a heroId →
 * tier → row table. It gets material lists by passing a row's material index to
 * AwakenMaterialExcelManager. Unlock checks send each AwakenConditionData the hero and the player
 * data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /**
     * sync with server
     */
    [ProtoContract]
    public class HeroAwakenExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// A cache that skillEntityList fills on first read; it stays null until then.
        /// </summary>
        private List<HeroSkillExcelEntity> _skillEntityList;

        //Attribute Display
        [Core.Libraries.CSV.CSVData("awakenAttribute", Translator = "StringToAttributeTypeFloatDict")]
        [ProtoMember(40)]
        public Dictionary<AttributeType, float> awakenAttribute = new Dictionary<AttributeType, float>();


        //For diffrent languages of your excel, you can modify it into another string so it will show differently but refer to same ID
        private static string s_AwakeEquipNameCategory = "AwakeEquipNameCategory";
        /// <summary>
        /// Localization category names; getName uses the row ID as the key within the equip name
        /// category.
        /// </summary>
        private static string s_AwakeConditionCategory = "AwakeConditionTextCategory";

        public override string ID
        {
            get
            {
                // E.g. heroId 101 and tier 2 give "101_2"; getLevelUpMaterialList and
                // getRankUpMaterialList build the same key to find the row.
                return ((int)heroId).ToString() + "_" + ((int)tier).ToString();
            }
        }

        [ProtoMember(10)]
        [Core.Libraries.CSV.CSVData("heroId", Translator = "StringToInt")]
        public int heroId { get; set; }

        [CSVData("tier", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int tier { get; set; }

        [CSVData("tierUnlock", Translator = "StringToAwakenCondition")]
        [ProtoMember(30)]
        public List<AwakenConditionData> tierUnlock { get; set; }



        [CSVData("skin", Translator = "StringToStringList")]
        [ProtoMember(50)]
        public List<string> skin { get; set; }


        /// <summary>
        /// The CSV column "skillList" fills this property; skillEntityList turns these ids into
        /// skill rows.
        /// </summary>
        [CSVData("skillList", Translator = "StringToIntList")]
        [ProtoMember(60)]
        public List<int> newSkillList { get; set; }

        //index of heroIdlevelUpMaterialEntity
        [CSVData("materialIndex")]
        [ProtoMember(70)]
        public string material { get; set; }

        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_AwakeEquipNameCategory, ID, true);
            }
        }

        /// <summary>
        /// Parses the cell with StringToListOfStringList. In each group, the first token names an
        /// AwakenCondition and the remaining tokens become its parameters as strings. A group that
        /// fails to parse, because of an unknown enum name or an empty group, is caught and
        /// dropped, and the other conditions are still kept.
        /// </summary>
        public object StringToAwakenCondition(string str)
        {
            List<AwakenConditionData> list = new List<AwakenConditionData>();
            // Line breaks are removed so that a cell written over several lines parses as one
            // sequence of groups.
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                List<StringList> alwaysConditionList = (List<StringList>)StringToListOfStringList(str);
                {
                    foreach (StringList singleConditionString in alwaysConditionList)
                    {
                        try
                        {
                            // Enum.Parse takes an enum member name or a numeric string; if it
                            // throws, the catch below skips only this group.
                            AwakenCondition conditionType = (AwakenCondition)((int)Enum.Parse(typeof(AwakenCondition), singleConditionString.List[0]));
                            List<string> conditionparam = new List<string>();
                            for (int i = 1; i < singleConditionString.List.Count; ++i)
                            {
                                conditionparam.Add(singleConditionString.List[i]);
                            }
                            AwakenConditionData singleCondition = new AwakenConditionData(conditionType, conditionparam);
                            list.Add(singleCondition);
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }
            return list;

        }


        /// <summary>
        /// Only groups with exactly two tokens count: an AttributeType and a float value. The catch
        /// wraps the whole loop, so a bad value or a repeated attribute (Dictionary.Add throws)
        /// ends parsing and the dictionary keeps the entries added before it.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            Dictionary<AttributeType, float> dictionary = new Dictionary<AttributeType, float>();
            try
            {
                List<StringList> allCondition = (List<StringList>)StringToListOfStringList(str);
                if (allCondition != null)
                {
                    foreach (StringList singleCondition in allCondition)
                    {
                        if (singleCondition.List.Count == 2)
                        {
                            AttributeType key = (AttributeType)(int)StringToEnumObject(singleCondition.List[0], typeof(AttributeType));
                            float value = (float)StringToFloat(singleCondition.List[1]);
                            dictionary.Add(key, value);
                        }
                    }
                }
            }
            catch (Exception e)
            {

            }
            return dictionary;
        }

        /// <summary>
        /// Stops at the first condition that fails; with an empty tierUnlock list it returns true.
        /// </summary>
        public bool checkUnlock(HeroDBEntity hero, PlayerData pd)
        {
            foreach (AwakenConditionData condition in tierUnlock)
            {
                if (!condition.isUnlock(hero, pd))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Built on first read and then reused, so a later change to newSkillList does not show
        /// here; ids with no HeroSkillExcelEntity row are left out.
        /// </summary>
        public List<HeroSkillExcelEntity> skillEntityList
        {
            get
            {
                if (_skillEntityList == null)
                {
                    _skillEntityList = new List<HeroSkillExcelEntity>();
                    foreach (int skillId in newSkillList)
                    {
                        HeroSkillExcelEntity entity = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(skillId);
                        if (entity != null)
                        {
                            _skillEntityList.Add(entity);
                        }
                    }

                }
                return _skillEntityList;
            }
        }

        /// <summary>
        /// Gives one string per condition in tierUnlock order, so index i matches index i of
        /// checkSingleUnlock's result.
        /// </summary>
        public List<string> getTierUnlockDescription(PlayerData pd)
        {
            List<string> recheckTierUnlocks = new List<string>();

            foreach (AwakenConditionData condition in tierUnlock)
            {
                string result=condition.getDisplayString(pd,this);

                recheckTierUnlocks.Add(result);
            }
            return recheckTierUnlocks;
        }

        /// <summary>
        /// Unlike checkUnlock, this evaluates every condition, so the caller can show which ones
        /// are met.
        /// </summary>
        public List<bool> checkSingleUnlock(HeroDBEntity hero, PlayerData pd)
        {
            List<bool> checkList = new List<bool>();

            foreach (AwakenConditionData condition in tierUnlock)
            {
                checkList.Add(condition.isUnlock(hero, pd));
            }
            return checkList;
        }

    }

    public class HeroAwakenExcelManager : DataWithIDManager<HeroAwakenExcelEntity, string>
    {
        /// <summary>
        /// Maps heroId → tier → row; Init fills it once the base data has loaded.
        /// </summary>
        public Dictionary<int, Dictionary<int, HeroAwakenExcelEntity>> heroAwakenTable =
            new Dictionary<int, Dictionary<int, HeroAwakenExcelEntity>>();

        public static HeroAwakenExcelManager Instance = new HeroAwakenExcelManager();

        /// <summary>
        /// The table is only built when the base Init reports success. The ContainsKey checks stop
        /// a second row with the same hero and tier from throwing, so the first row for that pair
        /// is the one kept.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);

            if (result)
            {
                foreach (HeroAwakenExcelEntity entity in GetList)
                {
                    if (!heroAwakenTable.ContainsKey(entity.heroId))
                    {
                        heroAwakenTable.Add(entity.heroId, new Dictionary<int, HeroAwakenExcelEntity>());
                    }
                    if (!heroAwakenTable[entity.heroId].ContainsKey(entity.tier))
                    {
                        heroAwakenTable[entity.heroId].Add(entity.tier, entity);
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Rebuilds the "heroId_tier" key, then passes the row's material index with rank and level
        /// to AwakenMaterialExcelManager.
        /// </summary>
        public List<ItemDBEntity> getLevelUpMaterialList(int heroId, int tier, int rank, int level)
        {
            HeroAwakenExcelEntity hero = GetDataByID(heroId.ToString() + "_" + tier.ToString());
            List<ItemDBEntity> items = AwakenMaterialExcelManager.Instance.getAllLevelUpMaterial(hero.material, rank, level, heroId);

            return items;
        }

        /// <summary>
        /// Same lookup as getLevelUpMaterialList, but the rank-up quantities come from rank.
        /// </summary>
        public List<ItemDBEntity> getRankUpMaterialList(int heroId, int tier, int rank, int level)
        {
            HeroAwakenExcelEntity hero = GetDataByID(heroId.ToString() + "_" + tier.ToString());
            List<ItemDBEntity> items = AwakenMaterialExcelManager.Instance.getAllRankUpMaterial(hero.material, rank, level, heroId);

            return items;
        }




    }
}
