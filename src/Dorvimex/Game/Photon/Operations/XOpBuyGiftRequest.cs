/*
 * Wraps an integer gift id in a ProtoBuf-tagged request with its own operation code and no level
 * constraint. CreateInstanceFromString fills a blank instance, made with the parameterless
 * constructor, through Deserialize.
 */
using Dorvimex.Core.Photon;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Photon.Operations {
    [ProtoBuf.ProtoContract]
    public class XOpBuyGiftRequest : RequestBase {

		[ProtoBuf.ProtoMember(20)]
		public int giftId;


		XOpBuyGiftRequest() {
		}

		public XOpBuyGiftRequest(int giftKey) {
			this.giftId = giftKey;
		}

		#region implemented abstract members of RequestBase

		public override byte Code { get { return (byte)PhotonOperationCode.XOpBuyGiftOperation; } }

		public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

		public override RequestBase CreateInstanceFromString(string str) {
			XOpBuyGiftRequest ret = new XOpBuyGiftRequest();
			ret.Deserialize(str);
			return ret;
		}

		public override string Serialize() {
			return OperationBase.Serialize<XOpBuyGiftRequest>(this);
		}

		public override void Deserialize(string str) {
			XOpBuyGiftRequest obj = Deserialize<XOpBuyGiftRequest>(str);
			// If deserialization yields null, giftId keeps its prior value, which is 0 for a blank
			// instance.
			if (obj != null) {
				this.giftId = obj.giftId;
			}
		}
		#endregion
	}
}
