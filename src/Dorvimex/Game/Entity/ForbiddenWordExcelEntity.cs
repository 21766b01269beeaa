/*
 * Forbidden word table whose only column is the word's ID string, which also serves as the key in
 * the singleton manager.
 */
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ForbiddenWordExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            // The key is the raw CSV text.
            get { return id; }
        }

        [CSVData("ID")]
        [ProtoMember(10)]
        public string id
        { get; set; }
    }

    public class ForbiddenWordExcelManager : DataWithIDManager<ForbiddenWordExcelEntity, string>
    {
        public static ForbiddenWordExcelManager Instance = new ForbiddenWordExcelManager();
    }
}
