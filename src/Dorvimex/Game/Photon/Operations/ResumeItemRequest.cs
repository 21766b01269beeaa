/*
 * Asks the server to resume delivery of one item entity to a player on a given server, with
 * playerKey, serverId and item under tags 10, 20 and 30. Like the other requests, it reports
 * ResumeItemOperation as Code and NoConstraint as its level constraint name.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class ResumeItemRequest : RequestBase
	{
		#region Variables
		[ProtoMember(10)]
		public int playerKey;
		[ProtoMember(20)]
		public int serverId;
		[ProtoMember(30)]
		public ItemDBEntity item;
		private ResumeItemRequest()
		{
		}
		/// <summary>
		/// item is stored as given, so a null item is carried through and is left out of the
		/// serialized output.
		/// </summary>
		public ResumeItemRequest(int playerKey, int serverId, ItemDBEntity item)
		{
			this.playerKey = playerKey;
			this.serverId = serverId;
			this.item = item;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ResumeItemOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new ResumeItemRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			ResumeItemRequest value = OperationBase.Deserialize<ResumeItemRequest>(str);
			if (value != null)
			{
				this.playerKey = value.playerKey;
				this.serverId = value.serverId;
				this.item = value.item;
			}
		}
	}
}
