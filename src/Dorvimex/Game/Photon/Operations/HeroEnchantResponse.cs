/*
 * Reports an enchant's outcome under HeroEnchantOperation: a result code, the attribute gains
 * keyed by AttributeType and the changed items in their current state. It round-trips as a string
 * through OperationBase.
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
	/// Reply to HeroEnchantRequest: the attribute values the enchant adds and the player's items it changed, as they are now.
	/// </summary>
	[ProtoContract]
	public class HeroEnchantResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// One float per attribute type, so each attribute appears at most once; for example, an
		/// entry whose value is 12.5 adds 12.5 to its attribute.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<AttributeType, float> addValue = new Dictionary<AttributeType, float>();

		/// <summary>
		/// Starts empty so a fresh instance never holds a null list.
		/// </summary>
		[ProtoMember(30)]
		public List<ItemDBEntity> returnItems = new List<ItemDBEntity>();

		private HeroEnchantResponse()
		{
		}

		public HeroEnchantResponse(GameOPResultCode result, Dictionary<AttributeType, float> addValue, List<ItemDBEntity> returnItems)
		{
			this.result = result;
			this.addValue = addValue;
			this.returnItems = returnItems;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEnchantOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroEnchantResponse instance = new HeroEnchantResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEnchantResponse value = OperationBase.Deserialize<HeroEnchantResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.addValue = value.addValue;
				// Both collections are taken by reference from the decoded copy.
				this.returnItems = value.returnItems;
			}
		}
	}
}
