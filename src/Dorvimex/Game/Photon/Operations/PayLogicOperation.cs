/*
 * Defines two operations for merchants. The first is a bulk fetch: the request sends a list of
 * merchant ids, and the response returns two dictionaries keyed by merchant id, one with a result
 * code per merchant and one with merchant records. The second is a paid refresh: the request sends
 * one merchant id and an integer refresh count, and the response returns a result, the item paid
 * and the updated merchant record. Each request and response pair shares one operation code. Every
 * class converts through the base classes' generic string helpers and rebuilds itself in
 * CreateInstanceFromString via the private constructor and Deserialize.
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
    public class GetMerchantDataRequest : RequestBase
    {
        /// <summary>
        /// Ids of the merchants to fetch. The constructor stores the caller's list as is, so
        /// duplicates or an empty list are passed through unchanged.
        /// </summary>
        [ProtoMember(10)]
        public List<string> merchantIdList = new List<string> ();
        
        private GetMerchantDataRequest ()
        {
            
        }
        
        public GetMerchantDataRequest (List<string> merchantIdList)
        {
            this.merchantIdList = merchantIdList;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.GetMerchantDataOperation;
            }
        }

        /// <summary>
        /// Returns "MerchantPage", the constraint name shared with the refresh request below.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.MerchantPage.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new GetMerchantDataRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return GetMerchantDataRequest.Serialize<GetMerchantDataRequest> (this);
        }
        /// <summary>
        /// Replaces the list reference when parsing succeeds and leaves it unchanged otherwise.
        /// </summary>
        public override void Deserialize (string str)
        {
            GetMerchantDataRequest op = GetMerchantDataRequest.Deserialize<GetMerchantDataRequest> (str);
            if (op != null) {
              merchantIdList = op.merchantIdList;
            }
        }
    }

    [ProtoContract]
    public class GetMerchantDataResponse : ResponseBase
    {

        /// <summary>
        /// The response has no single result field: each merchant id maps to its own result code,
        /// so one merchant can fail while others succeed. The tags start at 20.
        /// </summary>
        [ProtoMember(20)]
        public Dictionary<string, GameOPResultCode> detailResult = new Dictionary<string, GameOPResultCode> ();
        /// <summary>
        /// Merchant records keyed by the same id strings used in detailResult.
        /// </summary>
        [ProtoMember(30)]
        public Dictionary<string, MerchantDBEntity> merchantData = new Dictionary <string, MerchantDBEntity>();
        private GetMerchantDataResponse ()
        {
            
        }
        /// <summary>
        /// Stores both dictionary references directly, so passing null for either replaces its
        /// empty default with null.
        /// </summary>
        public GetMerchantDataResponse (Dictionary<string, GameOPResultCode> detailResult, Dictionary <string, MerchantDBEntity> merchantData)
        {
            this.detailResult = detailResult;
            this.merchantData = merchantData;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.GetMerchantDataOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new GetMerchantDataResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return GetMerchantDataResponse.Serialize<GetMerchantDataResponse> (this);
        }
        /// <summary>
        /// Copies both dictionaries by reference from the parsed instance.
        /// </summary>
        public override void Deserialize (string str)
        {
            GetMerchantDataResponse op = GetMerchantDataResponse.Deserialize<GetMerchantDataResponse> (str);
            if (op != null) {
              detailResult = op.detailResult;
              merchantData = op.merchantData;
            }
        }
    }

    [ProtoContract]
    public class PayForRefreshMerchantRequest : RequestBase
    {
        [ProtoMember(10)]
        public string merchantId = string.Empty;
        
        /// <summary>
        /// Integer sent under tag 20 next to the merchant id; the constructor does not range-check
        /// it.
        /// </summary>
        [ProtoMember(20)]
        public int nextRefreshCount;

        private PayForRefreshMerchantRequest ()
        {
            
        }
        
        public PayForRefreshMerchantRequest (string merchantId, int nextRefreshCount)
        {
            this.merchantId = merchantId;
            this.nextRefreshCount = nextRefreshCount;
        }
        
        public override byte Code {
            get {
                // Uses the PayForRefreshMerchantOparation member, which the response below also
                // returns.
                return (byte)PhotonOperationCode.PayForRefreshMerchantOparation;
            }
        }

        public override string levelConstraintName {
            get {
                return SubSystemType.MerchantPage.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new PayForRefreshMerchantRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return PayForRefreshMerchantRequest.Serialize<PayForRefreshMerchantRequest> (this);
        }
        /// <summary>
        /// Copies both fields only when the helper returns a non-null instance.
        /// </summary>
        public override void Deserialize (string str)
        {
            PayForRefreshMerchantRequest op = PayForRefreshMerchantRequest.Deserialize<PayForRefreshMerchantRequest> (str);
            if (op != null) {
              merchantId = op.merchantId;
              nextRefreshCount = op.nextRefreshCount;
            }
        }
    }

    [ProtoContract]
    public class PayForRefreshMerchantResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts as a new ItemDBEntity, but the public constructor overwrites it with the
        /// argument, so null is kept as null.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity payItem = new ItemDBEntity();

        /// <summary>
        /// No initializer, so null until it is set by the constructor or by Deserialize.
        /// </summary>
        [ProtoMember(30)]
        public MerchantDBEntity merchant;

        private PayForRefreshMerchantResponse ()
        {
            
        }
        public PayForRefreshMerchantResponse (GameOPResultCode result, ItemDBEntity payItem, MerchantDBEntity merchant)
        {
            this.result = result;
            this.payItem = payItem;
            this.merchant = merchant;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.PayForRefreshMerchantOparation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new PayForRefreshMerchantResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return PayForRefreshMerchantResponse.Serialize<PayForRefreshMerchantResponse> (this);
        }
        /// <summary>
        /// Copies all three fields from the parsed instance by reference.
        /// </summary>
        public override void Deserialize (string str)
        {
            PayForRefreshMerchantResponse op = PayForRefreshMerchantResponse.Deserialize<PayForRefreshMerchantResponse> (str);
            if (op != null) {
              result = op.result;
              payItem = op.payItem;
              merchant = op.merchant;
            }
        }
    }
}
