/*
 * Sends a string flag identifier on tag 10 under operation code 59, and SetPlayerFlagResponse uses
 * the same code. The level constraint name is the string of SubSystemType.NoConstraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class SetPlayerFlagRequest : RequestBase
    {
        /// <summary>
        /// Defaults to an empty string, so a fresh instance never holds null here. The public
        /// constructor stores whatever the caller passes, even null, and Deserialize replaces it
        /// with the decoded string.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public string flagId = string.Empty;
        SetPlayerFlagRequest() { }

        public SetPlayerFlagRequest(string flagId)
        {
            this.flagId = flagId;
        }

        public override byte Code { get { return 59; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            SetPlayerFlagRequest instance = new SetPlayerFlagRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<SetPlayerFlagRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SetPlayerFlagRequest temp = Deserialize<SetPlayerFlagRequest>(str);
            if (temp != null)
            {
                this.flagId = temp.flagId;
            }
        }
    }
}
