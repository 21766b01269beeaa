/*
 * Returns the awaken result with the hero id and the hero record after awakening, under
 * HeroAwakenOperation, the same code as HeroAwakenRequest.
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
	/// Reply to HeroAwakenRequest with the hero as the server holds it after the awakening.
	/// </summary>
	[ProtoContract]
	public class HeroAwakenResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// The hero id is kept apart from newHeroData and can be read without touching the record.
		/// </summary>
		[ProtoMember(20)]
		public int heroId;

		/// <summary>
		/// Has no initializer, so it is null on an instance from the private constructor until
		/// Deserialize copies one in.
		/// </summary>
		[ProtoMember(30)]
		public HeroDBEntity newHeroData;

		private HeroAwakenResponse()
		{
		}

		public HeroAwakenResponse(GameOPResultCode result, int heroId, HeroDBEntity newHeroData)
		{
			this.result = result;
			this.heroId = heroId;
			this.newHeroData = newHeroData;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroAwakenOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroAwakenResponse instance = new HeroAwakenResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroAwakenResponse value = OperationBase.Deserialize<HeroAwakenResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.heroId = value.heroId;
				// The decoded record is assigned by reference, not copied.
				this.newHeroData = value.newHeroData;
			}
		}
	}
}
