/*
 * Reports an equip request's overall result plus one result code per equipment position, under
 * HeroEquipItemOperation, the code HeroEquipItemRequest also uses.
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
	/// Reply to HeroEquipItemRequest: the result of each equipment position.
	/// </summary>
	[ProtoContract]
	public class HeroEquipItemResponse : ResponseBase
	{
		/// <summary>
		/// The overall outcome, separate from the per-position codes in equipItemResult.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Keyed by equipment position, so each position has at most one code; for example, the
		/// entry for key 2 gives the result for position 2 alone.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<int, GameOPResultCode> equipItemResult = new Dictionary<int, GameOPResultCode>();

		private HeroEquipItemResponse()
		{
		}

		public HeroEquipItemResponse(GameOPResultCode result, Dictionary<int, GameOPResultCode> equipItemResult)
		{
			this.result = result;
			this.equipItemResult = equipItemResult;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEquipItemOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroEquipItemResponse instance = new HeroEquipItemResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEquipItemResponse value = OperationBase.Deserialize<HeroEquipItemResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				// The decoded dictionary replaces the empty default by reference.
				this.equipItemResult = value.equipItemResult;
			}
		}
	}
}
