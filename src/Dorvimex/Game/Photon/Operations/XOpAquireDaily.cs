/*
 * Request and response pair for operation code 72. The request carries an xOperationId and an
 * aqurieDays count, and the response returns a GameOPResultCode and echoes those two values back.
 * Both classes are protobuf contracts that become strings via Serialize. CreateInstanceFromString
 * rebuilds them by making an empty instance and having Deserialize copy the decoded fields.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquireDailyRequest : RequestBase
    {
        [ProtoMember(10)] public int xOperationId;
		/// <summary>
		/// The field name is used as spelled. protobuf-net writes tag 20, not the name, so renaming
		/// the field alone keeps the wire format.
		/// </summary>
		[ProtoMember(20)] public int aqurieDays;


        private XOpAquireDailyRequest()
        {
        }

        public XOpAquireDailyRequest(int xOperationId, int aqurieDays)
        {
            this.xOperationId = xOperationId;
			this.aqurieDays = aqurieDays;
        }

        public override byte Code
        {
            get { return 72; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpAquireDailyRequest inst = new XOpAquireDailyRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpAquireDailyRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireDailyRequest obj = Deserialize<XOpAquireDailyRequest>(str);

            // A null decode result leaves both fields unchanged, which means 0 on an instance
            // fresh from CreateInstanceFromString.
            if (obj != null)
            {
                this.xOperationId = obj.xOperationId;
				this.aqurieDays = obj.aqurieDays;
            }
        }
    }

    [ProtoContract]
    public class XOpAquireDailyResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public int xOperationId;
		/// <summary>
		/// This field is tag 30 here but 20 in the request. Tags are numbered per message type, so
		/// the two need not match.
		/// </summary>
		[ProtoMember(30)] public int aqurieDays;

        private XOpAquireDailyResponse()
        {
        }

        public XOpAquireDailyResponse(GameOPResultCode resultCode, int xOperationId, int aqurieDays)
        {
            this.resultCode = resultCode;
            this.xOperationId = xOperationId;
			this.aqurieDays = aqurieDays;
        }

        public override byte Code
        {
            get { return 72; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpAquireDailyResponse inst = new XOpAquireDailyResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpAquireDailyResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireDailyResponse obj = Deserialize<XOpAquireDailyResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.xOperationId = obj.xOperationId;
				this.aqurieDays = obj.aqurieDays;
            }
        }
    }
}
