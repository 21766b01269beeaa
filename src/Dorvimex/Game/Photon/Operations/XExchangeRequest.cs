/*
 * Sends three ints under operation code 71: xOperationId, exchangeKey and exchangeCount, on tags
 * 10, 20 and 30. XExchangeResponse uses the same code and carries fields with the same names. The
 * level constraint name is SubSystemType.NoConstraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class XExchangeRequest : RequestBase
    {
        [ProtoBuf.ProtoMember(10)]
        public int xOperationId;
        [ProtoBuf.ProtoMember(20)]
        public int exchangeKey;
        [ProtoBuf.ProtoMember(30)]
        public int exchangeCount;
        XExchangeRequest() { }

        /// <summary>
        /// The second argument is named exchangeId but is stored in exchangeKey. For example, new
        /// XExchangeRequest(3, 7, 2) yields xOperationId 3, exchangeKey 7 and exchangeCount 2.
        /// </summary>
        public XExchangeRequest(int xOperationId, int exchangeId, int exchangeCount)
        {
            this.xOperationId = xOperationId;
            this.exchangeKey = exchangeId;
            this.exchangeCount = exchangeCount;
        }

        public override byte Code { get { return 71; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XExchangeRequest instance = new XExchangeRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<XExchangeRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XExchangeRequest temp = Deserialize<XExchangeRequest>(str);
            if (temp != null)
            {
                // All three fields are copied together, so a decoded request never mixes old and
                // new values. A null decode leaves all three unchanged.
                this.xOperationId = temp.xOperationId;
                this.exchangeKey = temp.exchangeKey;
                this.exchangeCount = temp.exchangeCount;
            }
        }
    }
}
