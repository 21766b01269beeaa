/*
 * Defines the two wire messages for redeeming a gift code: the request carries the code string,
 * and the response carries a result code plus a gift-code category record and a gift-code entry
 * record. Both classes return the same operation code from Code, which pairs a response with its
 * request. Each class turns itself into a string through the base class's generic Serialize
 * helper. CreateInstanceFromString builds an empty instance with the private constructor and then
 * fills it through Deserialize.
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
    public class AcceptGiftCodeRequest : RequestBase
    {
        /// <summary>
        /// Protobuf tag 10 identifies this field on the wire, so renumbering it breaks exchange
        /// with a peer that still uses the old tag. The empty-string initializer keeps the field
        /// non-null on an instance built by the private constructor.
        /// </summary>
        [ProtoMember(10)]
        public string giftCode = string.Empty;
        
        /// <summary>
        /// Kept private so outside callers must supply a code; CreateInstanceFromString uses it to
        /// get a blank instance before deserializing.
        /// </summary>
        private AcceptGiftCodeRequest ()
        {
            
        }
        
        public AcceptGiftCodeRequest (string giftCode)
        {
            this.giftCode = giftCode;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AcceptGiftCodeOperation;
            }
        }

        /// <summary>
        /// Returns the enum member's name as text, e.g. "FriendInvitePage", which is the same
        /// constraint name the invite-code request reports.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.FriendInvitePage.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new AcceptGiftCodeRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AcceptGiftCodeRequest.Serialize<AcceptGiftCodeRequest> (this);
        }
        /// <summary>
        /// Parses into a separate instance and copies its field onto this one, so the object is
        /// refilled in place; if the helper returns null, giftCode keeps its current value.
        /// </summary>
        public override void Deserialize (string str)
        {
            AcceptGiftCodeRequest op = AcceptGiftCodeRequest.Deserialize<AcceptGiftCodeRequest> (str);
            if (op != null) {
              giftCode = op.giftCode;
            }
        }
    }

    [ProtoContract]
    public class AcceptGiftCodeResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        /// <summary>
        /// Has no initializer, like entry below, so it stays null after the private constructor
        /// until Deserialize or the public constructor sets it.
        /// </summary>
        [ProtoMember(20)]
        public GiftCodeCategoryDBEntity category;
        
        [ProtoMember(30)]
        public GiftCodeEntryDBEntity entry;
        
        private AcceptGiftCodeResponse ()
        {
            
        }
        public AcceptGiftCodeResponse (GameOPResultCode result, GiftCodeCategoryDBEntity category, GiftCodeEntryDBEntity entry)
        {
            this.result = result;
            this.category = category;
            this.entry = entry;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AcceptGiftCodeOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new AcceptGiftCodeResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AcceptGiftCodeResponse.Serialize<AcceptGiftCodeResponse> (this);
        }
        public override void Deserialize (string str)
        {
            AcceptGiftCodeResponse op = AcceptGiftCodeResponse.Deserialize<AcceptGiftCodeResponse> (str);
            if (op != null) {
              result = op.result;
              category = op.category;
              entry = op.entry;
            }
        }
    }
}
