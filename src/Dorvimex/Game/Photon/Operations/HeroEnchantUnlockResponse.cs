/*
 * Returns the unlock result together with the hero record as the server now holds it, under
 * HeroEnchantUnlockOperation.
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
	/// Reply to HeroEnchantUnlockRequest with the hero as the server holds it.
	/// </summary>
	[ProtoContract]
	public class HeroEnchantUnlockResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Has no default, so it is null on an instance made through the private constructor until
		/// Deserialize assigns the decoded record.
		/// </summary>
		[ProtoMember(20)]
		public HeroDBEntity hero;

		private HeroEnchantUnlockResponse()
		{
		}

		public HeroEnchantUnlockResponse(GameOPResultCode result, HeroDBEntity hero)
		{
			this.result = result;
			this.hero = hero;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroEnchantUnlockOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroEnchantUnlockResponse instance = new HeroEnchantUnlockResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroEnchantUnlockResponse value = OperationBase.Deserialize<HeroEnchantUnlockResponse>(str);
			// result and hero are copied together or not at all, and the hero record is shared
			// with the decoded copy.
			if (value != null)
			{
				this.result = value.result;
				this.hero = value.hero;
			}
		}
	}
}
