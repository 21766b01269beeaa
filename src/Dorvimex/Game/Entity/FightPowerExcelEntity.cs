/*
 * Holds per-attribute combat power weights, one row per AttributeType. getFightPower scales a
 * hero's rounded attribute total by an optional sub-attribute average and by ratio. The manager's
 * Init builds typeTable keyed by attribute type, keeping the first row for each type.
 * StringToAttributeTypeList is the translator for the colon-separated sub-attribute column.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class FightPowerExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// 属性类型名称字典
        /// </summary>
        static string s_AttributeTypeCategory = "AttributeTypeCategory";

        public override int ID
        {
            // The key is the enum's underlying integer, so the base int lookup and typeTable
            // address the same rows.
            get { return (int)attrType; }
        }

        /// <summary>
        /// 属性类型
        /// </summary>
        [CSVData("attrType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        [ProtoMember(10)]
        public AttributeType attrType
        { get; set; }

        /// <summary>
        /// 属性类型名称
        /// </summary>
        public string getName
        {
            get { return Localizer.GetLocalization(s_AttributeTypeCategory, attrType.ToString()); }
        }

        /// <summary>
        /// 是否为复合属性（暂时用不到）
        /// </summary>
        [Dorvimex.Core.Libraries.CSV.CSVData("isMultipleSubAttr", Translator = "StringToTFBool")]
        [ProtoMember(20)]
        public bool isMultipleSubAttr
        { get; set; }

        /// <summary>
        /// 子属性（暂时用不到）
        /// </summary>
        [ProtoMember(30)]
        [CSVData("SubAttributes", Translator = "StringToAttributeTypeList")]
        public List<AttributeType> SubAttributes
        { get; set; }

        /// <summary>
        /// 属性战斗力加成
        /// </summary>
        [CSVData("ratio", Translator = "StringToFloat")]
        [ProtoMember(40)]
        public float ratio
        { get; set; }

        /// <summary>
        /// 属性类型图片
        /// </summary>
        [ProtoMember(50)]
        [CSVData("pic")]
        public string pic
        { get; set; }

        public float getFightPower(HeroTotalAttribute totalAttr)
        {
            float result = 0;
            // Math.Round with no mode rounds midpoints to even, so a total of 2.5 becomes 2 and
            // 3.5 becomes 4. Sub-attribute totals below are not rounded.
            float value = (float)Math.Round(totalAttr.getSingleAttr(attrType).totalValue);

            float subAttrValue = 0;
            // The factor is 1 for plain attributes. For composite ones it is the average of the
            // sub totals, or 0 when the list is empty, which makes the whole result 0. Example:
            // value 100, sub totals 40 and 60, ratio 0.5 gives 100 × 50 × 0.5 = 2500. A plain
            // attribute with value 100 and ratio 0.5 gives 50.
            if (isMultipleSubAttr)
            {
                if (SubAttributes.Count == 0)
                {
                    subAttrValue = 0;
                }
                else
                {
                    subAttrValue = 0;
                    foreach (var subAttr in SubAttributes)
                    {
                        subAttrValue += totalAttr.getSingleAttr(subAttr).totalValue;
                    }

                    subAttrValue /= SubAttributes.Count;
                }
            }
            else
            {
                subAttrValue = 1;
            }

            result = value * subAttrValue * ratio;

            return result;
        }

        /// <summary>
        /// Translator for SubAttributes. Null or empty text gives an empty list. Otherwise the text
        /// loses its line breaks and is split on ':'. Empty segments are skipped, and a segment
        /// Enum.Parse rejects is dropped by the catch. Enum.Parse also accepts numeric text, so "7"
        /// becomes the value 7 even if no member has it.
        /// </summary>
        public object StringToAttributeTypeList(string str)
        {
            if (str == null || str == string.Empty)
            {
                return new List<AttributeType>();
            }
            str = str.Replace("\n", string.Empty);

            str = str.Replace("\r", string.Empty);

            List<AttributeType> result = new List<AttributeType>();
            string[] keyList = str.Split(":".ToCharArray());
            for (int i = 0, n = keyList.Length; i < n; i++)
            {
                if (keyList[i].Length > 0)
                {
                    try
                    {
                        AttributeType key = (AttributeType)Enum.Parse(typeof(AttributeType), keyList[i]);
                        result.Add(key);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// 战斗力评价表下载管理类
    /// </summary>
    public class FightPowerExcelManager : DataWithIDManager<FightPowerExcelEntity, int>
    {
        public static FightPowerExcelManager Instance = new FightPowerExcelManager();
        /// <summary>
        /// 战力评价表 key为AttributeType,是为了方便查找计算
        /// </summary>
        public Dictionary<AttributeType, FightPowerExcelEntity> typeTable = new Dictionary<AttributeType, FightPowerExcelEntity>();

        /// <summary>
        /// Fills typeTable only after a successful base load. When two rows share an attrType, the
        /// first stays and later ones are ignored.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if (result)
            {
                foreach (var temp in m_list)
                {
                    if (!typeTable.ContainsKey(temp.attrType))
                    {
                        typeTable.Add(temp.attrType, temp);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Overload keyed by the enum. It returns null when no row exists for the type, so callers
        /// must check before calling getFightPower.
        /// </summary>
        public FightPowerExcelEntity GetDataByID(AttributeType attrType)
        {
            if (typeTable.ContainsKey(attrType))
            {
                return typeTable[attrType];
            }
            return null;
        }
    }
}
