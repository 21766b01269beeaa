using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// One inner list of a cell read by DataBase.StringToListOfStringList, e.g. the "101:5" of
    /// "101:5;102:1".
    /// </summary>
    [ProtoContract]
    public class StringList
    {
        [ProtoMember(10)]
        public List<string> List = new List<string>();
    }
}
