/*
 * Asks the server to resume a diamond grant for one player on one server. The grant is identified
 * by a transaction ID and carries regular and VIP diamond quantities plus a RefundHandleState. All
 * six fields are protobuf members with tags 10 to 60, and Deserialize copies them one by one.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class ResumeDiamondRequest : RequestBase
	{
		#region Variables
		[ProtoMember(10)]
		public int playerKey;
		[ProtoMember(20)]
		public int serverId;
		[ProtoMember(30)]
		public string transactionId;
		[ProtoMember(40)]
		public int diamondQuantity; //diamond to give to player
		[ProtoMember(50)]
		public int vipDiamondQuantity; //vipdiamond to give to player
		/// <summary>
		/// state travels with the quantities at tag 60, and changing that tag would stop older
		/// serialized requests from restoring it.
		/// </summary>
		[ProtoMember(60)]
		public RefundHandleState state;

		private ResumeDiamondRequest()
		{
		}
		/// <summary>
		/// The diamondAmount parameter is stored in diamondQuantity, and the other parameters go to
		/// fields of the same name.
		/// </summary>
		public ResumeDiamondRequest(int playerKey, int serverId, string transactionId, int diamondAmount, int vipDiamondQuantity, RefundHandleState state)
		{
			this.playerKey = playerKey;
			this.serverId = serverId;
			this.transactionId = transactionId;
			this.diamondQuantity = diamondAmount;
			this.vipDiamondQuantity = vipDiamondQuantity;
			this.state = state;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ResumeDiamondOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new ResumeDiamondRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			ResumeDiamondRequest value = OperationBase.Deserialize<ResumeDiamondRequest>(str);
			if (value != null)
			{
				this.playerKey = value.playerKey;
				this.serverId = value.serverId;
				this.transactionId = value.transactionId;
				this.diamondQuantity = value.diamondQuantity;
				this.vipDiamondQuantity = value.vipDiamondQuantity;
				this.state = value.state;
			}
		}
	}
}
