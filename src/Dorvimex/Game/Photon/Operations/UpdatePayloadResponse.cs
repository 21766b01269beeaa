/*
 * Returns a GameOPResultCode for UpdatePayloadOperation and is matched to UpdatePayloadRequest by
 * sharing its Code. The result is the single member at tag 10, written by OperationBase.Serialize
 * and copied back in Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class UpdatePayloadResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public GameOPResultCode result;
		private UpdatePayloadResponse()
		{
		}
		public UpdatePayloadResponse(GameOPResultCode result)
		{
			this.result = result;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.UpdatePayloadOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new UpdatePayloadResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// When parsing returns null, result keeps its enum default.
			UpdatePayloadResponse value = OperationBase.Deserialize<UpdatePayloadResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
