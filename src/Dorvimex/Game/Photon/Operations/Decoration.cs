/*
 * Defines the wire messages for two decoration operations, each a request/response pair that
 * shares one operation code. Every class is a protobuf contract. Serialize hands the whole object
 * to OperationBase.Serialize to produce a string. On the receiving side, CreateInstanceFromString
 * builds a blank instance through the private constructor and lets Deserialize decode the string
 * and copy each field across. Requests also report a level constraint as the name of a
 * SubSystemType member, and responses pair int values with GameOPResultCode results.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Request carrying a table from DecorationType to int under protobuf tag 10. Changing that tag
    /// number stops strings written with the old number from decoding into this field.
    /// </summary>
    [ProtoContract]
    public class ChangeDecorationRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public Dictionary<DecorationType, int> changeTable = new Dictionary<DecorationType, int>();

        /// <summary>
        /// The private parameterless constructor gives CreateInstanceFromString a blank instance
        /// whose changeTable is the empty initializer dictionary until Deserialize replaces it.
        /// </summary>
        private ChangeDecorationRequest() { }
        /// <summary>
        /// Stores the caller's dictionary by reference, so later edits by the caller show up in
        /// this request. A null argument replaces the empty default with null.
        /// </summary>
        public ChangeDecorationRequest(Dictionary<DecorationType, int> changeTable)
        {
            this.changeTable = changeTable;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.ChangeDecorationOperation; }
        }

        /// <summary>
        /// Returns the enum member's name as text, "CampaignNormal", not its numeric value.
        /// </summary>
        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new ChangeDecorationRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// When OperationBase.Deserialize returns null, changeTable is left as it was, so a fresh
        /// instance keeps its empty dictionary. Otherwise the decoded dictionary object is adopted
        /// whole rather than merged.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<ChangeDecorationRequest>(str);
            if (op != null)
            {
                this.changeTable = op.changeTable;
            }
        }
    }

    /// <summary>
    /// Response for ChangeDecorationOperation, holding an int-to-GameOPResultCode table under tag
    /// 10.
    /// </summary>
    [ProtoContract]
    public class ChangeDecorationResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public Dictionary<int, GameOPResultCode> resultTable = new Dictionary<int, GameOPResultCode>();

        private ChangeDecorationResponse() { }
        public ChangeDecorationResponse(Dictionary<int, GameOPResultCode> resultTable)
        {
            this.resultTable = resultTable;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.ChangeDecorationOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new ChangeDecorationResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies resultTable only when decoding returns an object; a null result keeps the current
        /// table.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<ChangeDecorationResponse>(str);
            if (op != null)
            {
                this.resultTable = op.resultTable;
            }
        }
    }

    /// <summary>
    /// Request carrying a list of DorvimexTuple entries, each a DecorationType, an int and a
    /// DecorationUnlockType. As a repeated protobuf field, the list keeps its order on the wire.
    /// </summary>
    [ProtoContract]
    public class UnlockDecorationRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public List<Core.DataStructures.DorvimexTuple<DecorationType, int, DecorationUnlockType>> tupleList = new List<Core.DataStructures.DorvimexTuple<DecorationType, int, DecorationUnlockType>>();

        private UnlockDecorationRequest() { }
        public UnlockDecorationRequest(List<Core.DataStructures.DorvimexTuple<DecorationType, int, DecorationUnlockType>> tupleList)
        {
            this.tupleList = tupleList;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.UnlockDecorationOperation; }
        }

        /// <summary>
        /// Unlike ChangeDecorationRequest, this request reports "NoConstraint".
        /// </summary>
        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new UnlockDecorationRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<UnlockDecorationRequest>(str);
            if (op != null)
            {
                this.tupleList = op.tupleList;
            }
        }
    }

    /// <summary>
    /// Response for UnlockDecorationOperation, listing per entry an int, a DecorationDBEntity and a
    /// GameOPResultCode.
    /// </summary>
    [ProtoContract]
    public class UnlockDecorationResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public List<Core.DataStructures.DorvimexTuple<int, Game.Entity.DecorationDBEntity, GameOPResultCode>> resultTable = new List<Core.DataStructures.DorvimexTuple<int, Game.Entity.DecorationDBEntity, GameOPResultCode>>();

        private UnlockDecorationResponse() { }
        public UnlockDecorationResponse(List<Core.DataStructures.DorvimexTuple<int, Game.Entity.DecorationDBEntity, GameOPResultCode>> resultTable)
        {
            this.resultTable = resultTable;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.UnlockDecorationOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new UnlockDecorationResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// The decoded list object replaces resultTable whole, and only when decoding succeeds.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<UnlockDecorationResponse>(str);
            if (op != null)
            {
                this.resultTable = op.resultTable;
            }
        }
    }
}
