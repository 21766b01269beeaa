/*
 * Request and response for code 121. The request names an xOperationId and a giftKey. The response
 * echoes both along with a GameOPResultCode, the personal and server gift records, and a
 * string-keyed PeriodBonusDBEntity table, the same record and table types XOpBuyGiftResponse
 * carries. Both classes are protobuf contracts turned into strings with Serialize.
 * CreateInstanceFromString rebuilds them by creating an empty instance and letting Deserialize
 * copy the decoded members over.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpCheckGiftRequest : RequestBase
    {
        [ProtoMember(10)] public int xOperationId;
        /// <summary>
        /// An int key serialized under tag 20. The response echoes it under tag 30.
        /// </summary>
        [ProtoMember(20)] public int giftKey;

        private XOpCheckGiftRequest()
        {
        }

        public XOpCheckGiftRequest(int xOperationId, int giftKey)
        {
            this.xOperationId = xOperationId;
            this.giftKey = giftKey;
        }

        public override byte Code
        {
            get { return 121; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpCheckGiftRequest inst = new XOpCheckGiftRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpCheckGiftRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpCheckGiftRequest obj = Deserialize<XOpCheckGiftRequest>(str);

            if (obj != null)
            {
                this.xOperationId = obj.xOperationId;
                this.giftKey = obj.giftKey;
            }
        }
    }

    [ProtoContract]
    public class XOpCheckGiftResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public int xOperationId;
        [ProtoMember(30)] public int giftKey;
        /// <summary>
        /// Tags 60, 70 and 80 match the ones XOpBuyGiftResponse uses for the same record and table
        /// members.
        /// </summary>
        [ProtoMember(60)] public XOperation_Gift_PersonalRecord personalRecord;
        [ProtoMember(70)] public XOperation_Gift_ServerRecord serverRecord;
        /// <summary>
        /// An empty table written on the sending side arrives as this initializer's empty
        /// dictionary, not null.
        /// </summary>
        [ProtoMember(80)] public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();

        private XOpCheckGiftResponse()
        {
        }

        public XOpCheckGiftResponse(GameOPResultCode resultCode, int xOperationId, int giftKey, XOperation_Gift_PersonalRecord personalRecord, XOperation_Gift_ServerRecord serverRecord, Dictionary<string, PeriodBonusDBEntity> periodTable)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.giftKey = giftKey;
            this.personalRecord = personalRecord;
            this.serverRecord = serverRecord;
            // The dictionary passed in is stored by reference, so changes the caller makes before
            // Serialize appear in the message.
            this.periodTable = periodTable;
        }

        public override byte Code
        {
            get { return 121; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpCheckGiftResponse inst = new XOpCheckGiftResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpCheckGiftResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpCheckGiftResponse obj = Deserialize<XOpCheckGiftResponse>(str);

            // A null decode keeps every field as it was. A fresh instance then has zero ids and
            // the initializer's empty table.
            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.xOperationId = obj.xOperationId;
                this.giftKey = obj.giftKey;
                this.personalRecord = obj.personalRecord;
                this.serverRecord = obj.serverRecord;
                this.periodTable = obj.periodTable;
            }
        }
    }
}
