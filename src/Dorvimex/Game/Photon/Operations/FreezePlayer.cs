/*
 * Defines the request and response pair for operation code 205, both protobuf contracts. The
 * request carries a player key, a server id, a transaction id, a freeze flag and a
 * RefundHandleState, and the response returns only a GameOPResultCode. Serialize turns each side
 * into a string. CreateInstanceFromString rebuilds it by creating an empty instance and letting
 * Deserialize copy the decoded fields onto it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class FreezePlayerRequest : RequestBase
    {
        /// <summary>
        /// The ProtoMember numbers identify each field on the wire, not the declaration order.
        /// Changing a number breaks reading data written with the old one.
        /// </summary>
        [ProtoMember(10)] public int playerKey;
        [ProtoMember(20)] public int serverId;
        [ProtoMember(30)] public string transactionId;
        [ProtoMember(40)] public bool isFreeze;
        [ProtoMember(50)] public RefundHandleState state;

        /// <summary>
        /// This private parameterless constructor is used by CreateInstanceFromString, and
        /// protobuf-net can call non-public constructors too. Outside code has only the full
        /// constructor.
        /// </summary>
        private FreezePlayerRequest()
        {
        }

        public FreezePlayerRequest(int playerKey, int serverId, string transactionId, bool isFreeze, RefundHandleState state)
        {
            this.playerKey = playerKey;
            this.serverId = serverId;
            this.isFreeze = isFreeze;
            this.state = state;
            this.transactionId = transactionId;
        }

        public override byte Code
        {
            get { return 205; }
        }

        public override string levelConstraintName
        {
            // Returns the enum member's name as a string, so no SubSystemType gate is named for
            // this request.
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            FreezePlayerRequest inst = new FreezePlayerRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<FreezePlayerRequest>(this);
        }

        public override void Deserialize(string str)
        {
            FreezePlayerRequest obj = Deserialize<FreezePlayerRequest>(str);

            // If the decoded object is null, every field keeps its prior value. Otherwise all five
            // are overwritten, and transactionId comes back null if it was null when written.
            if (obj != null)
            {
                this.playerKey = obj.playerKey;
                this.serverId = obj.serverId;
                this.isFreeze = obj.isFreeze;
                this.state = obj.state;
                this.transactionId = obj.transactionId;
            }
        }
    }

    [ProtoContract]
    public class FreezePlayerResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;

        private FreezePlayerResponse()
        {
        }


        public FreezePlayerResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            // The response returns the same code as the request, 205.
            get { return 205; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            FreezePlayerResponse inst = new FreezePlayerResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<FreezePlayerResponse>(this);
        }

        public override void Deserialize(string str)
        {
            FreezePlayerResponse obj = Deserialize<FreezePlayerResponse>(str);

            if (obj != null)
            {
                this.result = obj.result;
            }
        }
    }
}
