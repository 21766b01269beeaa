/*
 * Asks to equip one hero at a list of equipment positions, under the HeroEquip constraint. The
 * hero id and position list go under tags 10 and 20.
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
	/// Equips a hero at the given equipment positions (combining the item first where needed).
	/// </summary>
	[ProtoContract]
	public class HeroEquipItemRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		/// <summary>
		/// Positions are plain ints in a List, so the same position may appear more than once;
		/// nothing here removes duplicates.
		/// </summary>
		[ProtoMember(20)]
		public List<int> equipPositions = new List<int>();

		private HeroEquipItemRequest()
		{
		}

		public HeroEquipItemRequest(int heroId, List<int> equipPositions)
		{
			this.heroId = heroId;
			// Keeps the caller's list itself, so editing it afterwards changes this request.
			this.equipPositions = equipPositions;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEquipItemOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroEquip.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroEquipItemRequest instance = new HeroEquipItemRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEquipItemRequest value = OperationBase.Deserialize<HeroEquipItemRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
				// Replaces the list with the decoded one rather than merging the two.
				this.equipPositions = value.equipPositions;
			}
		}
	}
}
