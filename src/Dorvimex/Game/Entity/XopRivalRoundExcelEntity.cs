/*
 * Describes a round of the rival mode: a localized name, per-property buff multipliers and the
 * item rewards for winning and losing. Two translator methods turn CSV cells into those
 * collections, one into ItemDBEntity lists and one into a property-to-float dictionary.
 * getBuffParamByProperties combines the looked-up multipliers by product, so properties with no
 * entry leave the value unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using static Dorvimex.Core.Data.DataBase;
using Dorvimex.SevenSouls.Utilities.Localization;
namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 争霸玩法轮次表
    /// </summary>
    [ProtoContract]
    public class XopRivalRoundExcelEntity : DataWithID<string>
    {
        private static string s_RivalRoundNameCategory = "RivalRoundNameCategory";
        public override string ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }


        public string getName
        {
            get
            {
                // Unlike the leaderboard names, the string id is used directly as the localization
                // key.
                return Localizer.GetLocalization(s_RivalRoundNameCategory, id, true);
            }
        }

        [CSVData("buffParams", Translator = "StringToBuffParamsDic")]
        [ProtoMember(30)]
        public Dictionary<string, float> buffParams { get; set; }

        [CSVData("winReward", Translator = "StringToItemList")]
        [ProtoMember(40)]
        public List<ItemDBEntity> winReward { get; set; }


        [CSVData("loseReward", Translator = "StringToItemList")]
        [ProtoMember(50)]
        public List<ItemDBEntity> loseReward { get; set; }



        /// <summary>
        /// Same parsing as the leaderboard bonus table: two-value groups become item id and
        /// quantity, and malformed groups are dropped. Null or empty input yields an empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            if (str == null)
            {
                return new List<ItemDBEntity>();
            }
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            DataBase database = new DataBase();
            List<ItemDBEntity> returnList = new List<ItemDBEntity>();
            var tList = database.StringToListOfStringList(str) as List<StringList>;
            foreach (var item in tList)
            {
                if (item.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity itemDBEntity = new ItemDBEntity();
                        itemDBEntity.itemId = Convert.ToInt32(item.List[0]);
                        itemDBEntity.quantity = Convert.ToInt32(item.List[1]);
                        returnList.Add(itemDBEntity);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }

            return returnList;
        }
        /// <summary>
        /// Empty input or the literal "None" means no buffs. Otherwise each two-value group becomes
        /// a key and a float parsed with the invariant culture, so "1.5" reads as one and a half
        /// whatever the device locale. The first occurrence of a repeated key is kept, and groups
        /// of other sizes or with unparseable numbers are skipped.
        /// </summary>
        public object StringToBuffParamsDic(string str)
        {
            if (str == null)
            {
                return new Dictionary<string, float>();
            }
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == "None")
            {
                return new Dictionary<string, float>();
            }

            DataBase database = new DataBase();
            Dictionary<string, float> returnList = new Dictionary<string, float>();
            var tList = database.StringToListOfStringList(str) as List<StringList>;
            foreach (var item in tList)
            {
                if (item.List.Count == 2)
                {
                    try
                    {
                        if (!returnList.ContainsKey(item.List[0]))
                        {
                            returnList.Add(item.List[0], Convert.ToSingle(item.List[1], System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// A property with no entry gets 1, the neutral value for multiplication.
        /// </summary>
        public float getBuffParamByProperty(string propertyId)
        {
            if (buffParams.ContainsKey(propertyId))
            {
                return buffParams[propertyId];
            }
            return 1f;
        }
        /// <summary>
        /// Multiplies the multipliers of all listed properties, starting from 1. With {p1:1.2,
        /// p2:0.5}, the list [p1, p2, p3] gives 1.2 × 0.5 × 1 = 0.6, and an empty list gives 1.
        /// </summary>
        public float getBuffParamByProperties(List<string> propertyList)
        {
            float returnValue = 1f;
            foreach (var item in propertyList)
            {
                returnValue *= getBuffParamByProperty(item);
            }
            return returnValue;
        }
    }




}
