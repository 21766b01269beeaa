/*
 * One row keyed by a monster count, read from CSV and serialized with protobuf. It maps attribute
 * types to float coefficients.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class MonsterCountExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return this.count;
            }
        }

        [ProtoMember(10)]
        [CSVData("count", Translator = "StringToInt")]
        public int count { get; set; }

        /// <summary>
        /// Filled by StringToAttributeTypeFloatDict from the monsterCountCoeff column.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("monsterCountCoeff", Translator = "StringToAttributeTypeFloatDict")]
        public Dictionary<AttributeType, float> monsterCountCoeff = new Dictionary<AttributeType, float>();

        /// <summary>
        /// Reads each two-entry group as an AttributeType name and a float value. Groups of any
        /// other size are skipped. One try block wraps the whole loop, so any exception, such as an
        /// unknown name, a bad number or a repeated attribute (Dictionary.Add throws), stops
        /// parsing and returns only the pairs read before it.
        /// </summary>
        public object StringToAttributeTypeFloatDict(string str)
        {
            //결과값만들기.
            Dictionary<AttributeType, float> result = new Dictionary<AttributeType, float>();
            try
            {
                var subList = (List<StringList>)this.StringToListOfStringList(str);
                if (subList != null)
                {
                    foreach (var subStr in subList)
                    {
                        if (subStr.List.Count == 2)
                        {
                            var attr = (AttributeType)this.StringToEnumObject(subStr.List[0], typeof(AttributeType));
                            var val = System.Convert.ToSingle(subStr.List[1]);
                            result.Add(attr, val);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            //Returns
            return result;
        }
    }
}
