/*
 * Asks to enchant one of a hero's equipment, naming the hero, the enchant id and whether to boost.
 * It uses the Enchantment constraint it shares with ConfirmEnchantRequest and
 * HeroEnchantUnlockRequest.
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
	/// Enchants one of a hero's equipment, boosted or not.
	/// </summary>
	[ProtoContract]
	public class HeroEnchantRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		[ProtoMember(20)]
		public int enchantId;

		/// <summary>
		/// The default of false asks for a plain enchant; true asks for the boosted one.
		/// </summary>
		[ProtoMember(30)]
		public bool isBoost;

		private HeroEnchantRequest()
		{
		}

		public HeroEnchantRequest(int heroId, int enchantId, bool isBoost)
		{
			this.heroId = heroId;
			this.enchantId = enchantId;
			this.isBoost = isBoost;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEnchantOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.Enchantment.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroEnchantRequest instance = new HeroEnchantRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEnchantRequest value = OperationBase.Deserialize<HeroEnchantRequest>(str);
			// Copies all three fields together; when decoding yields null, a fresh instance keeps
			// heroId 0, enchantId 0 and isBoost false.
			if (value != null)
			{
				this.heroId = value.heroId;
				this.enchantId = value.enchantId;
				this.isBoost = value.isBoost;
			}
		}
	}
}
