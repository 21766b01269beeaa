/*
 * Defines the request and response for submitting an inviter's code. The request sends only the
 * code. The response returns a result code, partial data about the inviting player, a gift item,
 * the invite code and an integer inviter key. Both classes report the same operation code so the
 * two can be paired. Each round-trips through string Serialize and Deserialize, and
 * CreateInstanceFromString builds a blank instance and fills it through Deserialize.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.UI;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class AcceptInviterCodeRequest : RequestBase
    {
        /// <summary>
        /// Tag 10 is the wire identity of this field; the empty-string default keeps it non-null
        /// until it is overwritten.
        /// </summary>
        [ProtoMember(10)]
        public string inviteCode = string.Empty;
        
        private AcceptInviterCodeRequest ()
        {
            
        }
        
        public AcceptInviterCodeRequest (string inviteCode)
        {
            this.inviteCode = inviteCode;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AcceptInviterCodeOperation;
            }
        }

        /// <summary>
        /// Yields "FriendInvitePage", the same constraint name used by the gift-code request.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.FriendInvitePage.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new AcceptInviterCodeRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AcceptInviterCodeRequest.Serialize<AcceptInviterCodeRequest> (this);
        }
        /// <summary>
        /// Copies the parsed field onto this instance; when the helper returns null, the existing
        /// inviteCode is left unchanged.
        /// </summary>
        public override void Deserialize (string str)
        {
            AcceptInviterCodeRequest op = AcceptInviterCodeRequest.Deserialize<AcceptInviterCodeRequest> (str);
            if (op != null) {
              inviteCode = op.inviteCode;
            }
        }
    }

    [ProtoContract]
    public class AcceptInviterCodeResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        [ProtoMember(15)]
        public PlayerPartialData inviterPlayer;
        
        /// <summary>
        /// Starts as a fresh ItemDBEntity, but the public constructor overwrites it with the
        /// argument, so passing null leaves this field null.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity giftItem = new ItemDBEntity();
        
        [ProtoMember(30)]
        public string inviteCode = string.Empty;

        /// <summary>
        /// Tag 40 is an int, so an instance built by the private constructor holds 0 here until it
        /// is deserialized.
        /// </summary>
        [ProtoMember(40)]
        public int inviterKey;
        
        private AcceptInviterCodeResponse ()
        {
            
        }
        public AcceptInviterCodeResponse (GameOPResultCode result, PlayerPartialData inviterPlayer, ItemDBEntity giftItem, string inviteCode, int inviterKey)
        {
            this.result = result;
            this.inviterPlayer = inviterPlayer;
            this.giftItem = giftItem;
            this.inviteCode = inviteCode;
            this.inviterKey = inviterKey;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AcceptInviterCodeOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new AcceptInviterCodeResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AcceptInviterCodeResponse.Serialize<AcceptInviterCodeResponse> (this);
        }
        /// <summary>
        /// Copies exactly these five fields from the parsed instance, so any field given a new
        /// ProtoMember tag must also be added here or CreateInstanceFromString will drop it.
        /// </summary>
        public override void Deserialize (string str)
        {
            AcceptInviterCodeResponse op = AcceptInviterCodeResponse.Deserialize<AcceptInviterCodeResponse> (str);
            if (op != null) {
              result = op.result;
              inviterPlayer = op.inviterPlayer;
              giftItem = op.giftItem;
              inviteCode = op.inviteCode;
              inviterKey = op.inviterKey;
            }
        }
    }
}
