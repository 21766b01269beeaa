/*
 * Monster type rows with an id, a type name and per-attribute bonuses parsed from a CSV list of
 * attribute and value pairs into a dictionary.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.UI;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MonsterTypeExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        /// <summary>
        /// 怪物类型
        /// </summary>
        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("typeName")]
        public string typeName { get; set; }

        /// <summary>
        /// 怪物类型属性加成（Key为属性ID，Value为属性加成）
        /// </summary>
        [ProtoMember(30)]
        [CSVData("monsterTypeAttributeBase", Translator = "StringToAttributeTypeFloatDict")]
        public Dictionary<AttributeType, float> monsterTypeAttributeBase = new Dictionary<AttributeType, float>();

        /// <summary>
        /// 解析属性表字符串
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            // A new dictionary is returned even when parsing fails, so the field is never replaced
            // with null by this translator.
            Dictionary<AttributeType, float> result = new Dictionary<AttributeType, float>();
            // One try covers the whole loop. The first failure, whether a bad enum name, a bad
            // float or a repeated attribute rejected by Dictionary.Add, stops parsing, but pairs
            // added before it are kept. Example: pairs X=1.5 then X=2 yield only X=1.5.
            try
            {
                List<StringList> list = StringToListOfStringList(str) as List<StringList>;
                if (list != null)
                {
                    foreach (StringList temp in list)
                    {
                        // Entries with other than two parts are skipped without ending the parse.
                        if (temp.List.Count == 2)
                        {
                            AttributeType attrType = (AttributeType)StringToEnumObject(temp.List[0], typeof(AttributeType));
                            // Convert.ToSingle uses the current culture, so the decimal separator
                            // it expects depends on the machine's locale.
                            float value = Convert.ToSingle(temp.List[1]);
                            result.Add(attrType, value);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }

    public class MonsterTypeExcelManager : DataWithIDManager<MonsterTypeExcelEntity, int>
    {
    }
}
