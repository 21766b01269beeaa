/*
 * Defines the request and response for reporting a finished in-app payment. The request carries
 * the billing type, product id, receipt and transaction id. The response returns a result, the
 * items gained, a first-paid flag, a purchased-diamond total and a table of period-bonus records
 * keyed by string. Both classes use the same operation code. Each converts to and from a string
 * through the base classes' generic helpers, and CreateInstanceFromString creates a blank instance
 * before Deserialize fills it.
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
    public class DonePaymentRequest : RequestBase
    {
        /// <summary>
        /// Enum under tag 10. A blank instance holds the enum's default value until it is
        /// deserialized.
        /// </summary>
        [ProtoMember(10)]
        public InAppBillingType billingType;
        
        [ProtoMember(20)]
        public string productId = string.Empty;
        
        /// <summary>
        /// Receipt text passed through as given under tag 30, defaulting to empty rather than null.
        /// </summary>
        [ProtoMember(30)]
        public string receipt = string.Empty;
        
        [ProtoMember(40)]
        public string transactionID = string.Empty;
        
        private DonePaymentRequest ()
        {
            
        }
        
        public DonePaymentRequest (InAppBillingType billingType, string productId, string receipt, string transactionID)
        {
            this.billingType = billingType;
            this.productId = productId;
            this.receipt = receipt;
            this.transactionID = transactionID;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.DonePaymentOperation;
            }
        }

        /// <summary>
        /// Returns "Payment" as this request's constraint name.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.Payment.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new DonePaymentRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return DonePaymentRequest.Serialize<DonePaymentRequest> (this);
        }
        /// <summary>
        /// All four fields are replaced together when parsing succeeds, so a partially decoded
        /// request never mixes with values already on this instance.
        /// </summary>
        public override void Deserialize (string str)
        {
            DonePaymentRequest op = DonePaymentRequest.Deserialize<DonePaymentRequest> (str);
            if (op != null) {
              billingType = op.billingType;
              productId = op.productId;
              receipt = op.receipt;
              transactionID = op.transactionID;
            }
        }
    }

    [ProtoContract]
    public class DonePaymentResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        [ProtoMember(20)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity> ();
        
        /// <summary>
        /// The tags skip 30 (10, 20, 40, 50, 60); only the numbers matter on the wire, so a new
        /// field must not reuse one already in use.
        /// </summary>
        [ProtoMember(40)]
        public bool newHasFirstPaid;
        
        [ProtoMember(50)]
        public int totalPurchaseDiamond;
        
        /// <summary>
        /// String-keyed table of period-bonus records; the public constructor stores the caller's
        /// reference, so passing null replaces the empty default with null.
        /// </summary>
        [ProtoMember(60)]
        public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();
        
        private DonePaymentResponse ()
        {
            
        }
        public DonePaymentResponse (GameOPResultCode result, List<ItemDBEntity> gainItems, bool newHasFirstPaid, int totalPurchaseDiamond, Dictionary<string, PeriodBonusDBEntity> periodTable)
        {
            this.result = result;
            this.gainItems = gainItems;
            this.newHasFirstPaid = newHasFirstPaid;
            this.totalPurchaseDiamond = totalPurchaseDiamond;
            this.periodTable = periodTable;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.DonePaymentOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new DonePaymentResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return DonePaymentResponse.Serialize<DonePaymentResponse> (this);
        }
        /// <summary>
        /// Copies the list and dictionary by reference from the parsed instance.
        /// </summary>
        public override void Deserialize (string str)
        {
            DonePaymentResponse op = DonePaymentResponse.Deserialize<DonePaymentResponse> (str);
            if (op != null) {
              result = op.result;
              gainItems = op.gainItems;
              newHasFirstPaid = op.newHasFirstPaid;
              totalPurchaseDiamond = op.totalPurchaseDiamond;
              periodTable = op.periodTable;
            }
        }
    }
}
