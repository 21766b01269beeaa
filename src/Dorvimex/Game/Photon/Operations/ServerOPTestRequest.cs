/*
 * Sends a test action to the server under operation code 199 as a single int on tag 10. Callers
 * either pass the int directly or use the ActionType constructor. That constructor casts the enum
 * and forwards to the int constructor, so both paths store the same value.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class ServerOPTestRequest : RequestBase
    {
        [ProtoBuf.ProtoMember(10)]
        public int value;
        ServerOPTestRequest() { }

        public ServerOPTestRequest(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// The test actions the server carries out, sent as value; AddDate moves the player's data
        /// one day back so that the daily refreshes run again.
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Members take implicit values counting up from 0, and value carries them as ints, so
            /// reordering or inserting members changes which action a given int maps to.
            /// </summary>
            AddDate
        }

        /// <summary>
        /// AddDate is the first member and so has value 0. new
        /// ServerOPTestRequest(ActionType.AddDate) therefore stores value 0, the same as new
        /// ServerOPTestRequest(0) and the same as a fresh instance before decoding.
        /// </summary>
        public ServerOPTestRequest(ActionType actionType) : this((int)actionType)
        {
        }

        public override byte Code { get { return 199; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            ServerOPTestRequest instance = new ServerOPTestRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<ServerOPTestRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ServerOPTestRequest temp = Deserialize<ServerOPTestRequest>(str);
            if (temp != null)
            {
                this.value = temp.value;
            }
        }
    }
}
