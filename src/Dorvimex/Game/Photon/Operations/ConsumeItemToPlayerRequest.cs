/*
 * Asks to use a quantity of one item on the player, under the ItemPage constraint. itemId and
 * quantity go out under tags 10 and 20 and come back through Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Uses a quantity of an item on the player (chests, energy and the like).
	/// </summary>
	[ProtoContract]
	public class ConsumeItemToPlayerRequest : RequestBase
	{
		[ProtoMember(10)]
		public int itemId;

		/// <summary>
		/// The count to use, taken as given; this class places no range on it.
		/// </summary>
		[ProtoMember(20)]
		public int quantity;

		private ConsumeItemToPlayerRequest()
		{
		}

		public ConsumeItemToPlayerRequest(int itemId, int quantity)
		{
			this.itemId = itemId;
			this.quantity = quantity;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConsumeItemToPlayerOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.ItemPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			ConsumeItemToPlayerRequest instance = new ConsumeItemToPlayerRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConsumeItemToPlayerRequest value = OperationBase.Deserialize<ConsumeItemToPlayerRequest>(str);
			// A null decode keeps both fields at their prior values, which are zero on a fresh
			// instance.
			if (value != null)
			{
				this.itemId = value.itemId;
				this.quantity = value.quantity;
			}
		}
	}
}
