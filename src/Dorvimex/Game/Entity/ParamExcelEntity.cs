/*
 * Key and value parameter rows, both kept as strings, with a manager that adds nothing to the
 * generic base.
 */
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ParamExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// 标志位
        /// </summary>
        public override string ID
        {
            // paramId is the key. paramValue stays raw text, and callers convert it themselves.
            get { return paramId; }
        }

        [ProtoMember(10)]
        [CSVData("paramId")]
        public string paramId
        { get; set; }

        [ProtoMember(20)]
        [CSVData("paramValue")]
        public string paramValue
        { get; set; }
    }

    public class ParamExcelManager : DataWithIDManager<ParamExcelEntity, string>
    {

    }
}
