/*
 * Answers operation code 71 with a GameOPResultCode on tag 10 and three ints, xOperationId,
 * exchangeKey and exchangeCount, on tags 20, 30 and 40. The three ints share names with
 * XExchangeRequest's fields but sit one tag higher, since resultCode takes tag 10 here.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class XExchangeResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoBuf.ProtoMember(20)]
        public int xOperationId;
        [ProtoBuf.ProtoMember(30)]
        public int exchangeKey;
        [ProtoBuf.ProtoMember(40)]
        public int exchangeCount;
        XExchangeResponse() { }

        /// <summary>
        /// The constructor stores its arguments unchanged, so the caller decides whether these
        /// values mirror the request's.
        /// </summary>
        public XExchangeResponse(GameOPResultCode resultCode, int xOperationId, int exchangeKey, int exchangeCount)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
            this.exchangeKey = exchangeKey;
            this.exchangeCount = exchangeCount;
        }

        public override byte Code { get { return 71; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XExchangeResponse instance = new XExchangeResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<XExchangeResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XExchangeResponse temp = Deserialize<XExchangeResponse>(str);
            if (temp != null)
            {
                // Deserialize copies every field from the decoded temporary. A new field needs its
                // own copy line here too, or its value is lost when CreateInstanceFromString
                // rebuilds the message.
                this.resultCode = temp.resultCode;
                this.xOperationId = temp.xOperationId;
                this.exchangeKey = temp.exchangeKey;
                this.exchangeCount = temp.exchangeCount;
            }
        }
    }
}
