/*
 * Defines enchant rows for each hero, keyed "heroId_enchantId", which the CSV and protobuf
 * attributes fill. Each row holds attribute bonuses, unlock conditions, material and boost item
 * lists, and a picture name. Conditions and attributes are parsed the same way as in
 * HeroAwakenExcelEntity, and StringToItemList reads (itemId, quantity) pairs. The manager scans
 * all rows to collect the enchants for one hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dorvimex.Core.Data;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /**
	 * sync with server
	 */
    [ProtoContract]
    public class HeroEnchantExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get
            {

                // E.g. heroId 7 and enchantId 3 give "7_3".
                return ((int)heroId).ToString() + "_" + ((int)enchantId).ToString();

            }
        }

        [ProtoMember(10)]
        [CSVData("heroId", Translator = "StringToInt")]
        public int heroId { get; set; }

        [CSVData("enchantId", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int enchantId { get; set; }

        /// <summary>
        /// The CSV header string is spelled "enchnatAttribute" and must match the sheet's column as
        /// written, or this dictionary stays empty.
        /// </summary>
        [ProtoMember(30)]
        [CSVData("enchnatAttribute", Translator = "StringToAttributeTypeFloatDict")]
        public Dictionary<AttributeType, float> enchantAttribute = new Dictionary<AttributeType, float>();

        [CSVData("unlock", Translator = "StringToAwakenCondition")]
        [ProtoMember(40)]
        public List<AwakenConditionData> unlock { get; set; }

        [ProtoMember(50)]
        [CSVData("materialList", Translator = "StringToItemList")]
        public List<ItemDBEntity> materialList { get; set; }

        [ProtoMember(60)]
        [CSVData("boostList", Translator = "StringToItemList")]
        public List<ItemDBEntity> boostList{ get; set; }

        [ProtoMember(70)]
        [CSVData("picName")]
        public string picName { get; set; }

        /// <summary>
        /// Each group's first token is parsed as an AwakenCondition and the rest become string
        /// parameters; a group that throws while parsing is skipped on its own.
        /// </summary>
        public object StringToAwakenCondition(string str)
        {
            List<AwakenConditionData> list = new List<AwakenConditionData>();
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
        /// Reads two-token groups as AttributeType and float. A failure, such as an attribute that
        /// appears twice, ends the whole loop, and the entries added before it are kept.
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
        /// Each two-token group becomes one item, with the first token as itemId and the second as
        /// quantity. Groups with another token count, or whose tokens Convert.ToInt32 rejects, are
        /// skipped one by one; e.g. groups [5,10] and [6,x] give a single item with id 5 and
        /// quantity 10. A cell that is empty after line breaks are removed returns an empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                List<ItemDBEntity> list = new List<ItemDBEntity>();
                List<StringList> allItemString = (List<StringList>)StringToListOfStringList(str);
                foreach (StringList itemString in allItemString)
                {
                    if (itemString.List.Count == 2)
                    {
                        try
                        {
                            // Built with the parameterless constructor and then given its fields,
                            // unlike the three-argument form used for awaken materials.
                            ItemDBEntity itemEntity = new ItemDBEntity();
                            itemEntity.itemId = Convert.ToInt32(itemString.List[0]);
                            itemEntity.quantity = Convert.ToInt32(itemString.List[1]);
                            list.Add(itemEntity);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                return list;
            }
            return new List<ItemDBEntity>();
        }

        /// <summary>
        /// Every unlock condition must hold, and checking stops at the first one that fails; an
        /// empty list counts as unlocked.
        /// </summary>
        public bool checkUnlock(HeroDBEntity hero, PlayerData pd)
        {
            foreach (AwakenConditionData condition in unlock)
            {
                if (!condition.isUnlock(hero, pd))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class HeroEnchantExcelManager : DataWithIDManager<HeroEnchantExcelEntity, string>
    {
        public static HeroEnchantExcelManager Instance = new HeroEnchantExcelManager();

        /// <summary>
        /// Scans every loaded row on each call and keeps GetList order; a hero with no enchant rows
        /// gets an empty list.
        /// </summary>
        public List<HeroEnchantExcelEntity> getEnchantWeaponByHero(int id)
        {
            List<HeroEnchantExcelEntity> list = new List<HeroEnchantExcelEntity>();
            for (int i = 0; i < GetList.Count; i++)
            {
                if (GetList[i].heroId == id)
                {
                    list.Add(GetList[i]);
                }
            }
            return list;
        }
    }
}
