/*
 * Sends a string-to-string table to the server under operation code 67, and CustomLogResponse
 * answers on the same code. The whole dictionary is the payload: Serialize encodes it through the
 * base helper, and Deserialize swaps in the decoded table.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class CustomLogRequest : RequestBase
    {
        /// <summary>
        /// Starts as an empty dictionary, so an instance made by the private constructor never
        /// holds null here. The public constructor replaces it with the caller's reference, even if
        /// that reference is null.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public Dictionary<string, string> logTable = new Dictionary<string, string>();
        CustomLogRequest() { }

        public CustomLogRequest(Dictionary<string, string> logTable)
        {
            this.logTable = logTable;
        }

        public override byte Code { get { return 67; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            CustomLogRequest instance = new CustomLogRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<CustomLogRequest>(this);
        }

        public override void Deserialize(string str)
        {
            CustomLogRequest temp = Deserialize<CustomLogRequest>(str);
            if (temp != null)
            {
                // Assigns the decoded dictionary reference instead of merging entries, so any keys
                // already in logTable are dropped.
                this.logTable = temp.logTable;
            }
        }
    }
}
