/*
 * Returns the GameOPResultCode for a ResumeItemRequest and shares ResumeItemOperation as its Code.
 * CreateInstanceFromString builds an empty instance with the private constructor, and Deserialize
 * copies the parsed result onto it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class ResumeItemResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public GameOPResultCode result;
		private ResumeItemResponse()
		{
		}
        public ResumeItemResponse(GameOPResultCode result)
		{
			this.result = result;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ResumeItemOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new ResumeItemResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// A null parse leaves result at its enum default.
			ResumeItemResponse value = OperationBase.Deserialize<ResumeItemResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
