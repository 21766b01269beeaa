/*
 * Broadcast table rows keyed by their raw CSV ID string, each carrying an integer condition and a
 * message string, with a singleton manager for lookup.
 */
using ProtoBuf;
using Dorvimex.Game.UI;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class BroadcastExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            // The key is the CSV text unchanged, so lookups must match its exact spelling and
            // case.
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("ID")]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("IntegerCondition", Translator = "StringToInt")]
        public int integerCondition { get; set; }

        [ProtoMember(30)]
        [CSVData("BroadcastString")]
        public string broadcastString { get; set; }
    }

    public class BroadcastExcelManager : DataWithIDManager<BroadcastExcelEntity, string>
    {
        public static BroadcastExcelManager Instance = new BroadcastExcelManager();
    }
}
