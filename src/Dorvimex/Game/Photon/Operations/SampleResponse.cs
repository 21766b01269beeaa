/*
 * Replies to SampleRequest with one integer, PlusResult, at tag 10, using the shared
 * SampleOperation code. The private constructor makes an empty instance, and Deserialize copies
 * PlusResult from the parsed object.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class SampleResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public int PlusResult;
		private SampleResponse()
		{
		}
		public SampleResponse(int plusResult)
		{
			this.PlusResult = plusResult;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SampleOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new SampleResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// A null parse leaves PlusResult at 0.
			SampleResponse value = OperationBase.Deserialize<SampleResponse>(str);
			if (value != null)
			{
				this.PlusResult = value.PlusResult;
			}
		}
	}
}
