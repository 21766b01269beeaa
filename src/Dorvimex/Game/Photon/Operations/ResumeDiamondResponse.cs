/*
 * Answers a ResumeDiamondRequest with a single GameOPResultCode. It uses the same
 * ResumeDiamondOperation code, so the two are paired.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class ResumeDiamondResponse : ResponseBase
	{
		#region Variables
		/// <summary>
		/// result is the only serialized member, at tag 10.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;
		private ResumeDiamondResponse()
		{
		}
		public ResumeDiamondResponse(GameOPResultCode result)
		{	
			this.result = result;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ResumeDiamondOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new ResumeDiamondResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// Deserializes into a temporary object and copies result over; on a null parse, result
			// keeps its enum default.
			ResumeDiamondResponse value = OperationBase.Deserialize<ResumeDiamondResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
