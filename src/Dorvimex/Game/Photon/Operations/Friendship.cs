/*
 * Defines three friend operations (accept, add and decline), each a request and a response sharing
 * one operation code. Accept and add name a single player by int playerKey, while decline sends a
 * list of keys. Every response carries only a GameOPResultCode. All three requests report
 * "NoConstraint" as their level constraint name. Serialize hands the object to OperationBase for
 * encoding. CreateInstanceFromString fills a blank instance, made through the private constructor,
 * by calling Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Request naming one player by int key under tag 10; a blank instance holds key 0.
    /// </summary>
    [ProtoContract]
    public class AcceptFriendRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public int playerKey;

        private AcceptFriendRequest() { }
        public AcceptFriendRequest(int playerKey)
        {
            // Stores the key as given; nothing here checks that it is positive or refers to an
            // existing player.
            this.playerKey = playerKey;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AcceptFriendOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new AcceptFriendRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }
        /// <summary>
        /// Copies playerKey only when the decoded object is non-null, so a failed decode leaves a
        /// blank instance at 0.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AcceptFriendRequest>(str);
            if (op != null)
            {
                this.playerKey = op.playerKey;
            }
        }
    }

    /// <summary>
    /// Response whose only content is the result code under tag 10.
    /// </summary>
    [ProtoContract]
    public class AcceptFriendResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        private AcceptFriendResponse() { }
        public AcceptFriendResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AcceptFriendOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new AcceptFriendResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }
        /// <summary>
        /// On a null decode, result keeps its previous value, which is the enum's zero value in a
        /// blank instance.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AcceptFriendResponse>(str);
            if (op != null)
            {
                this.result = op.result;
            }
        }
    }

    /// <summary>
    /// Request with the same layout as AcceptFriendRequest, but sent under AddFriendOperation.
    /// </summary>
    [ProtoContract]
    public class AddFriendRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public int playerKey;

        private AddFriendRequest() { }
        public AddFriendRequest(int playerKey)
        {
            this.playerKey = playerKey;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AddFriendOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new AddFriendRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies playerKey from the decoded object only when there is one.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AddFriendRequest>(str);
            if (op != null)
            {
                this.playerKey = op.playerKey;
            }
        }
    }

    /// <summary>
    /// Response for AddFriendOperation carrying only a result code.
    /// </summary>
    [ProtoContract]
    public class AddFriendResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        private AddFriendResponse() { }
        public AddFriendResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AddFriendOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new AddFriendResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AddFriendResponse>(str);
            if (op != null)
            {
                this.result = op.result;
            }
        }
    }

    /// <summary>
    /// Unlike accept and add, playerKey here is a List&lt;int&gt;, so keys such as 3, 8 and 12
    /// travel in one request. The field has no initializer and is null in a blank instance.
    /// </summary>
    [ProtoContract]
    public class DeclineFriendRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public List<int> playerKey;

        private DeclineFriendRequest() { }
        /// <summary>
        /// Stores the caller's list by reference, so keys the caller adds afterwards also appear in
        /// this request.
        /// </summary>
        public DeclineFriendRequest(List<int> playerKey)
        {
            this.playerKey = playerKey;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.DeclineFriendOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new DeclineFriendRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Adopts the decoded list object when decoding returns one. Otherwise the list stays as it
        /// was, which is null for an instance from CreateInstanceFromString.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<DeclineFriendRequest>(str);
            if (op != null)
            {
                this.playerKey = op.playerKey;
            }
        }
    }

    /// <summary>
    /// Response for DeclineFriendOperation holding a single result code for the whole request, not
    /// one per key.
    /// </summary>
    [ProtoContract]
    public class DeclineFriendResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        private DeclineFriendResponse() { }
        public DeclineFriendResponse(GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.DeclineFriendOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new DeclineFriendResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies result only when the decoded object is not null.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<DeclineFriendResponse>(str);
            if (op != null)
            {
                this.result = op.result;
            }
        }
    }
}
