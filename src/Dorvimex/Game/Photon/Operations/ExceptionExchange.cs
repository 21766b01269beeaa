/*
 * Defines two exception-exchange operations, each a request that names a mainId and a response
 * carrying a mainId, a GameOPResultCode and an ExceptionExchangeDBEntity. Serialize passes the
 * object to OperationBase.Serialize. CreateInstanceFromString makes a blank instance via the
 * private constructor, then lets Deserialize copy every field from the decoded object. The
 * purchase response also carries a list of gained items and a single deleted item, both
 * ItemDBEntity. Both requests report "CampaignNormal" as their level constraint name.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Request holding only mainId under tag 10. Because an int defaults to 0, a blank instance
    /// whose decode returns null carries mainId 0.
    /// </summary>
    [ProtoContract]
    public class AquireExceptionExchangeDataRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public int mainId;

        private AquireExceptionExchangeDataRequest() { }
        public AquireExceptionExchangeDataRequest(int mainId)
        {
            this.mainId = mainId;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AquireExceptionExchangeDataOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new AquireExceptionExchangeDataRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies mainId only when the decoded object is not null.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AquireExceptionExchangeDataRequest>(str);
            if (op != null)
            {
                this.mainId = op.mainId;
            }
        }
    }

    /// <summary>
    /// Response with fields under tags 10, 20 and 30. dbData has no initializer, so it stays null
    /// unless the constructor or a decoded object supplies one.
    /// </summary>
    [ProtoContract]
    public class AquireExceptionExchangeDataResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode resultCode;

        [ProtoMemberAttribute(20)]
        public int mainId;

        [ProtoMemberAttribute(30)]
        public ExceptionExchangeDBEntity dbData;

        private AquireExceptionExchangeDataResponse() { }
        /// <summary>
        /// Assigns all three fields directly, with dbData stored by reference.
        /// </summary>
        public AquireExceptionExchangeDataResponse(GameOPResultCode resultCode, int mainId, ExceptionExchangeDBEntity dbData)
        {
            this.resultCode = resultCode;
            this.mainId = mainId;
            this.dbData = dbData;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.AquireExceptionExchangeDataOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new AquireExceptionExchangeDataResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all three fields together when decoding yields an object. On null they keep their
        /// prior values, which for a blank instance are the enum's zero value, 0 and null.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<AquireExceptionExchangeDataResponse>(str);
            if (op != null)
            {
                this.resultCode = op.resultCode;
                this.mainId = op.mainId;
                this.dbData = op.dbData;
            }
        }
    }

    /// <summary>
    /// Purchase request naming its target by mainId, sent under its own operation code distinct
    /// from the data request.
    /// </summary>
    [ProtoContract]
    public class BuyExceptionExchangeRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public int mainId;

        private BuyExceptionExchangeRequest() { }
        public BuyExceptionExchangeRequest(int mainId)
        {
            this.mainId = mainId;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.BuyExceptionExchangeOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new BuyExceptionExchangeRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<BuyExceptionExchangeRequest>(str);
            if (op != null)
            {
                this.mainId = op.mainId;
            }
        }
    }

    /// <summary>
    /// Purchase response whose gainItems and deleteItem start as an empty list and a fresh
    /// ItemDBEntity. A blank instance therefore holds objects for them until a constructor argument
    /// or decoded value replaces them.
    /// </summary>
    [ProtoContract]
    public class BuyExceptionExchangeResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode resultCode;

        [ProtoMemberAttribute(20)]
        public int mainId;

        [ProtoMemberAttribute(30)]
        public ExceptionExchangeDBEntity dbData;

        [ProtoMemberAttribute(40)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        [ProtoMemberAttribute(50)]
        public ItemDBEntity deleteItem = new ItemDBEntity();

        private BuyExceptionExchangeResponse() { }
        /// <summary>
        /// Passing null for gainItems or deleteItem overwrites those non-null defaults with null.
        /// </summary>
        public BuyExceptionExchangeResponse(GameOPResultCode resultCode, int mainId, ExceptionExchangeDBEntity dbData, List<ItemDBEntity> gainItems, ItemDBEntity deleteItem)
        {
            this.resultCode = resultCode;
            this.mainId = mainId;
            this.dbData = dbData;
            this.gainItems = gainItems;
            this.deleteItem = deleteItem;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.BuyExceptionExchangeOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new BuyExceptionExchangeResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Replaces all five fields from the decoded object, adopting the list and item as the same
        /// objects the decoder produced.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<BuyExceptionExchangeResponse>(str);
            if (op != null)
            {
                this.resultCode = op.resultCode;
                this.mainId = op.mainId;
                this.dbData = op.dbData;
                this.gainItems = op.gainItems;
                this.deleteItem = op.deleteItem;
            }
        }
    }
}
