/*
 * Defines the request and response for asking whether a milk gift can be bought for a payment id.
 * The request sends the payment id and an integer sequence counter. The response returns a result
 * code, the same two values, and a dictionary that maps each package record to its list of item
 * records. Both classes use the same operation code. CreateInstanceFromString builds a blank
 * instance through the private constructor and then refills it with Deserialize.
 */
using UnityEngine;
using System.Collections.Generic;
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
    public class CheckMilkGiftBuyableRequest : RequestBase
    {
        [ProtoMember(10)]
        public string paymentId = string.Empty;
        
        /// <summary>
        /// Integer sent under tag 20 next to paymentId; the response carries a field with the same
        /// name and tag 30.
        /// </summary>
        [ProtoMember(20)]
        public int sequenceCounter;
        
        private CheckMilkGiftBuyableRequest ()
        {
            
        }
        
        public CheckMilkGiftBuyableRequest (string paymentId, int sequenceCounter)
        {
            this.paymentId = paymentId;
            this.sequenceCounter = sequenceCounter;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.CheckMilkGiftBuyableOperation;
            }
        }

        /// <summary>
        /// Returns "NoConstraint" as the constraint name for this request.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.NoConstraint.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new CheckMilkGiftBuyableRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return CheckMilkGiftBuyableRequest.Serialize<CheckMilkGiftBuyableRequest> (this);
        }
        /// <summary>
        /// Copies both fields from the parsed instance; if the helper returns null, neither field
        /// changes.
        /// </summary>
        public override void Deserialize (string str)
        {
            CheckMilkGiftBuyableRequest op = CheckMilkGiftBuyableRequest.Deserialize<CheckMilkGiftBuyableRequest> (str);
            if (op != null) {
              paymentId = op.paymentId;
              sequenceCounter = op.sequenceCounter;
            }
        }
    }

    [ProtoContract]
    public class CheckMilkGiftBuyableResponse : ResponseBase
    {
        /// <summary>
        /// Named resultCode here, unlike the result field in the other responses; the tag is still
        /// 10.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        
        [ProtoMember(20)]
        public string paymentId = string.Empty;
        
        [ProtoMember(30)]
        public int sequenceCounter;
        
        /// <summary>
        /// Maps each package record to its item records. It has no initializer, so it is null after
        /// the private constructor until Deserialize or the public constructor sets it.
        /// </summary>
        [ProtoMember(40)]
        public Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord;
        
        private CheckMilkGiftBuyableResponse ()
        {
            
        }
        public CheckMilkGiftBuyableResponse (GameOPResultCode resultCode, string paymentId, int sequenceCounter, Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord)
        {
            this.resultCode = resultCode;
            this.paymentId = paymentId;
            this.sequenceCounter = sequenceCounter;
            this.milkGiftItemRecord = milkGiftItemRecord;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.CheckMilkGiftBuyableOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new CheckMilkGiftBuyableResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return CheckMilkGiftBuyableResponse.Serialize<CheckMilkGiftBuyableResponse> (this);
        }
        /// <summary>
        /// Copies all four fields, including the dictionary by reference.
        /// </summary>
        public override void Deserialize (string str)
        {
            CheckMilkGiftBuyableResponse op = CheckMilkGiftBuyableResponse.Deserialize<CheckMilkGiftBuyableResponse> (str);
            if (op != null) {
              resultCode = op.resultCode;
              paymentId = op.paymentId;
              sequenceCounter = op.sequenceCounter;
              milkGiftItemRecord = op.milkGiftItemRecord;
            }
        }
    }
}
