/*
 * Asks to unlock enchanting for one hero given by heroId, under HeroEnchantUnlockOperation and the
 * Enchantment constraint, and round-trips as a string through OperationBase.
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
	/// Unlocks enchanting for a hero.
	/// </summary>
	[ProtoContract]
	public class HeroEnchantUnlockRequest : RequestBase
	{
		/// <summary>
		/// Tag 10 on the protobuf wire; zero until set by the public constructor or Deserialize.
		/// </summary>
		[ProtoMember(10)]
		public int heroId;

		private HeroEnchantUnlockRequest()
		{
		}

		public HeroEnchantUnlockRequest(int heroId)
		{
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEnchantUnlockOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.Enchantment.ToString(); }
		}

		/// <summary>
		/// Builds through the private constructor and then fills from the string, so a decode that
		/// yields null returns a request with heroId 0.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroEnchantUnlockRequest instance = new HeroEnchantUnlockRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEnchantUnlockRequest value = OperationBase.Deserialize<HeroEnchantUnlockRequest>(str);
			// A null decode leaves heroId unchanged.
			if (value != null)
			{
				this.heroId = value.heroId;
			}
		}
	}
}
