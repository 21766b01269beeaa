/*
 * Defines the request for UpdatePayloadOperation, whose only serialized member is the integer
 * dummy at tag 10. It reports NoConstraint as its level constraint name. Deserialize copies dummy
 * from the parsed object when parsing succeeds.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class UpdatePayloadRequest : RequestBase
	{
		#region Variables
		/// <summary>
		/// dummy is the message's only protobuf member, so it is all that Serialize writes.
		/// </summary>
		[ProtoMember(10)]
		public int dummy;
		private UpdatePayloadRequest()
		{
		}
		public UpdatePayloadRequest(int dummy)
		{
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.UpdatePayloadOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new UpdatePayloadRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			UpdatePayloadRequest value = OperationBase.Deserialize<UpdatePayloadRequest>(str);
			if (value != null)
			{
				this.dummy = value.dummy;
			}
		}
	}
}
