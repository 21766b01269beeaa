/*
 * Pairs a request and response under operation code 73, shaped like the code 72 pair. The request
 * holds an xOperationId and an aqurieDays count, and the response puts a GameOPResultCode in front
 * of those echoed values. Serialize turns each into a string. CreateInstanceFromString rebuilds it
 * by creating an empty instance and letting Deserialize copy the decoded fields.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquirePaymentBonusRequest : RequestBase
    {
        [ProtoMember(10)] public int xOperationId;
		[ProtoMember(20)] public int aqurieDays;

        private XOpAquirePaymentBonusRequest()
        {
        }

		public XOpAquirePaymentBonusRequest(int xOperationId, int aqurieDays)
        {
            this.xOperationId = xOperationId;
			this.aqurieDays = aqurieDays;
        }

        public override byte Code
        {
			get { return 73; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
			// Built through the private constructor, so both fields start at 0 until Deserialize
			// fills them.
			XOpAquirePaymentBonusRequest inst = new XOpAquirePaymentBonusRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
			return Serialize<XOpAquirePaymentBonusRequest>(this);
        }

        public override void Deserialize(string str)
        {
			XOpAquirePaymentBonusRequest obj = Deserialize<XOpAquirePaymentBonusRequest>(str);

            // Fields are overwritten only when the decode is non-null. Otherwise xOperationId and
            // aqurieDays keep their current values.
            if (obj != null)
            {
                this.xOperationId = obj.xOperationId;
				this.aqurieDays = obj.aqurieDays;
            }
        }
    }

    [ProtoContract]
	public class XOpAquirePaymentBonusResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public int xOperationId;
		/// <summary>
		/// aqurieDays is tag 30 in the response but 20 in the request, since each type numbers its
		/// own members.
		/// </summary>
		[ProtoMember(30)] public int aqurieDays;

        private XOpAquirePaymentBonusResponse()
        {
        }

		public XOpAquirePaymentBonusResponse(GameOPResultCode resultCode, int xOperationId, int aqurieDays)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
			this.aqurieDays = aqurieDays;
        }

        public override byte Code
        {
			get { return 73; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
			XOpAquirePaymentBonusResponse inst = new XOpAquirePaymentBonusResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
			return Serialize<XOpAquirePaymentBonusResponse>(this);
        }

        public override void Deserialize(string str)
        {
			XOpAquirePaymentBonusResponse obj = Deserialize<XOpAquirePaymentBonusResponse>(str);

            if (obj != null)
            {
                // The result code is copied along with the echoed ids, so a caller can read both
                // the outcome and the xOperationId it refers to.
                this.resultCode = obj.resultCode;
                this.xOperationId = obj.xOperationId;
				this.aqurieDays = obj.aqurieDays;
            }
        }
    }
}
