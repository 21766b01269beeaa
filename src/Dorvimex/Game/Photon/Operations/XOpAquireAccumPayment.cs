/*
 * Request and response for code 124. The request names an xOperationId and a mainId. The response
 * echoes both, along with a result code, an XOperation_AccumPayment_Record, the list of
 * ItemDBEntity gained, and current and maximum sub-indexes. Both are protobuf contracts turned
 * into strings by Serialize and rebuilt through CreateInstanceFromString, whose Deserialize copies
 * each decoded member onto an empty instance. The two index fields default to -1 and are always
 * written, so a value of 0 survives the round trip.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquireAccumPaymentRequest : RequestBase
    {
        [ProtoMember(10)] public int xOperationId;
        [ProtoMember(20)] public int mainId;

        private XOpAquireAccumPaymentRequest()
        {
        }

        public XOpAquireAccumPaymentRequest(int xOperationId, int mainId)
        {
            this.xOperationId = xOperationId;
            this.mainId = mainId;
        }

        public override byte Code
        {
            get { return 124; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpAquireAccumPaymentRequest inst = new XOpAquireAccumPaymentRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpAquireAccumPaymentRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireAccumPaymentRequest obj = Deserialize<XOpAquireAccumPaymentRequest>(str);

            if (obj != null)
            {
                this.xOperationId = obj.xOperationId;
                this.mainId = obj.mainId;
            }
        }
    }

    [ProtoContract]
    public class XOpAquireAccumPaymentResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public int xOperationId;
        [ProtoMember(30)] public int mainId;
        [ProtoMember(40)] public XOperation_AccumPayment_Record dbRecord;
        /// <summary>
        /// Starts empty, so an empty or null list decodes to an empty list rather than null.
        /// </summary>
        [ProtoMember(50)] public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
        /// <summary>
        /// IsRequired makes protobuf-net write the value even when it is 0. Without it, 0 would be
        /// skipped as the default, and on decode the -1 initializer would remain, turning sub-index
        /// 0 into -1. A value of -1 is written and read back as -1 either way.
        /// </summary>
        [ProtoMember(60, IsRequired = true)] public int currentSubIndex = -1;
        /// <summary>
        /// The same rule applies as for currentSubIndex: for example, a maxSubIndex of 0 is sent
        /// explicitly and decodes as 0, not -1.
        /// </summary>
        [ProtoMember(70, IsRequired = true)] public int maxSubIndex = -1;

        private XOpAquireAccumPaymentResponse()
        {
        }

        public XOpAquireAccumPaymentResponse(GameOPResultCode resultCode, int xOperationId, int mainId, XOperation_AccumPayment_Record dbRecord, List<ItemDBEntity> gainItems, int currentSubIndex, int maxSubIndex)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.mainId = mainId;
            this.dbRecord = dbRecord;
            this.gainItems = gainItems;
            this.currentSubIndex = currentSubIndex;
            this.maxSubIndex = maxSubIndex;
        }

        public override byte Code
        {
            get { return 124; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpAquireAccumPaymentResponse inst = new XOpAquireAccumPaymentResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpAquireAccumPaymentResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireAccumPaymentResponse obj = Deserialize<XOpAquireAccumPaymentResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.xOperationId = obj.xOperationId;
                this.mainId = obj.mainId;
                this.dbRecord = obj.dbRecord;
                this.gainItems = obj.gainItems;
                // A value of -1 here means either that -1 was sent or that the string did not hold
                // the field at all, leaving the initializer's value.
                this.currentSubIndex = obj.currentSubIndex;
                this.maxSubIndex = obj.maxSubIndex;
            }
        }
    }
}
