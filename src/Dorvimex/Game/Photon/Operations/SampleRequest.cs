/*
 * Sends two integers, NumberOne and NumberTwo, under tags 10 and 20 for the SampleOperation code,
 * which SampleResponse and SampleEvent also report. Serialization goes through OperationBase, and
 * CreateInstanceFromString plus Deserialize rebuild an instance from the resulting string.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class SampleRequest : RequestBase
	{
		#region Variables
		[ProtoMember(10)]
		public int NumberOne;
		[ProtoMember(20)]
		public int NumberTwo;
		private SampleRequest()
		{
		}
		public SampleRequest(int numberOne, int numberTwo)
		{
			this.NumberOne = numberOne;
			this.NumberTwo = numberTwo;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SampleOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new SampleRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// Both numbers are copied only if parsing succeeds; otherwise they stay 0 from the
			// private constructor.
			SampleRequest value = OperationBase.Deserialize<SampleRequest>(str);
			if (value != null)
			{
				this.NumberOne = value.NumberOne;
				this.NumberTwo = value.NumberTwo;
			}
		}
	}
}
