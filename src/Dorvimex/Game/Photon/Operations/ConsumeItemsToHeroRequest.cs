/*
 * Sends a table of items to use on heroes, under the HeroPage constraint. Each item entity maps to
 * the id of the hero that receives it, and the whole table round-trips as a string through
 * OperationBase.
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
	/// Uses items on heroes: each item (id and quantity) with the id of the hero it goes to.
	/// </summary>
	[ProtoContract]
	public class ConsumeItemsToHeroRequest : RequestBase
	{
		/// <summary>
		/// Dictionary keys are unique, so there is one entry per item entity; the int value is the
		/// target hero id.
		/// </summary>
		[ProtoMember(10)]
		public Dictionary<ItemDBEntity, int> itemHeroTable = new Dictionary<ItemDBEntity, int>();

		private ConsumeItemsToHeroRequest()
		{
		}

		public ConsumeItemsToHeroRequest(Dictionary<ItemDBEntity, int> itemHeroTable)
		{
			// Stores the caller's dictionary itself, so later changes to it show up in this
			// request.
			this.itemHeroTable = itemHeroTable;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConsumeItemsToHeroOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			ConsumeItemsToHeroRequest instance = new ConsumeItemsToHeroRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConsumeItemsToHeroRequest value = OperationBase.Deserialize<ConsumeItemsToHeroRequest>(str);
			if (value != null)
			{
				this.itemHeroTable = value.itemHeroTable;
			}
		}
	}
}
