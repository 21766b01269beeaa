/*
 * Response under code 120 carrying a GameOPResultCode, a giftId, personal and server gift records,
 * one removed ItemDBEntity, a list of gained ItemDBEntity, and a string-keyed table of
 * PeriodBonusDBEntity values. It is a protobuf contract sent as a string by Serialize.
 * CreateInstanceFromString rebuilds it, and its Deserialize copies each decoded member onto an
 * empty instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpBuyGiftResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(30)] public int giftId;
        /// <summary>
        /// Members are declared out of tag order, with 60 and 70 before 40. protobuf-net matches
        /// fields by tag, so reordering the declarations changes nothing on the wire.
        /// </summary>
        [ProtoMember(60)] public XOperation_Gift_PersonalRecord personalRecord;
        [ProtoMember(70)] public XOperation_Gift_ServerRecord serverRecord;
        /// <summary>
        /// The initializer only sets a value for instances made through the private constructor.
        /// The public constructor replaces it with whatever is passed, including null.
        /// </summary>
        [ProtoMember(40)] public ItemDBEntity removeItem = new ItemDBEntity();
        [ProtoMember(50)] public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
        /// <summary>
        /// Entries travel as key/value pairs. The table starts empty, so a message without entries
        /// decodes to an empty dictionary rather than null.
        /// </summary>
        [ProtoMember(80)] public Dictionary<string, PeriodBonusDBEntity> periodTable = new Dictionary<string, PeriodBonusDBEntity>();

        private XOpBuyGiftResponse()
        {
        }

        public XOpBuyGiftResponse(GameOPResultCode resultCode, int giftId, ItemDBEntity removeItem, List<ItemDBEntity> gainItems, XOperation_Gift_PersonalRecord personalRecord, XOperation_Gift_ServerRecord serverRecord, Dictionary<string, PeriodBonusDBEntity> periodTable)
        {
            this.resultCode = resultCode;
            this.giftId = giftId;
            this.removeItem = removeItem;
            this.gainItems = gainItems;
            this.personalRecord = personalRecord;
            this.serverRecord = serverRecord;
            this.periodTable = periodTable;
        }

        public override byte Code
        {
            get { return 120; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpBuyGiftResponse inst = new XOpBuyGiftResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpBuyGiftResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpBuyGiftResponse obj = Deserialize<XOpBuyGiftResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.giftId = obj.giftId;
                // Takes the objects built inside the temporary decoded instance rather than
                // copying their contents.
                this.removeItem = obj.removeItem;
                this.gainItems = obj.gainItems;
                this.personalRecord = obj.personalRecord;
                this.serverRecord = obj.serverRecord;
                this.periodTable = obj.periodTable;
            }
        }
    }
}
