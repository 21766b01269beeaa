/*
 * Packs a list of items to sell into a request the Photon client sends: Serialize turns it into
 * text through OperationBase, and Code gives the SellItemsOperation slot it shares with
 * SellItemsResponse. The receiving side calls CreateInstanceFromString, which fills an empty
 * instance through Deserialize.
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
	/// Sells items (id and quantity of each).
	/// </summary>
	[ProtoContract]
	public class SellItemsRequest : RequestBase
	{
		[ProtoMember(10)]
		public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

		private SellItemsRequest()
		{
		}

		public SellItemsRequest(List<ItemDBEntity> itemList)
		{
			// The caller's list is kept by reference, not copied, so changes made to it before
			// Serialize runs are what gets sent.
			this.itemList = itemList;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SellItemsOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.ItemPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			SellItemsRequest instance = new SellItemsRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SellItemsRequest value = OperationBase.Deserialize<SellItemsRequest>(str);
			if (value != null)
			{
				this.itemList = value.itemList;
			}
		}
	}
}
