/*
 * Tells the server whether to keep or discard a pending enchant result for one hero and enchant
 * id. The three fields travel under protobuf tags 10, 20 and 30, and Deserialize copies them one
 * by one.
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
	/// Keeps or drops the enchant result waiting on a hero's equipment.
	/// </summary>
	[ProtoContract]
	public class ConfirmEnchantRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		[ProtoMember(20)]
		public int enchantId;

		[ProtoMember(30)]
		public bool isKeep;

		private ConfirmEnchantRequest()
		{
		}

		public ConfirmEnchantRequest(int heroId, int enchantId, bool isKeep)
		{
			this.heroId = heroId;
			this.enchantId = enchantId;
			this.isKeep = isKeep;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ConfirmEnchantOperation; }
		}

		public override string levelConstraintName
		{
			// Same Enchantment constraint name as HeroEnchantRequest and HeroEnchantUnlockRequest,
			// so all three share one constraint.
			get { return SubSystemType.Enchantment.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			ConfirmEnchantRequest instance = new ConfirmEnchantRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ConfirmEnchantRequest value = OperationBase.Deserialize<ConfirmEnchantRequest>(str);
			// All three fields are taken from the decoded copy or none are, so a null decode on a
			// fresh instance leaves heroId and enchantId at 0 and isKeep false.
			if (value != null)
			{
				this.heroId = value.heroId;
				this.enchantId = value.enchantId;
				this.isKeep = value.isKeep;
			}
		}
	}
}
