/*
 * Returns the star-up result and the id of the hero it concerns, under HeroStarUpOperation, the
 * code HeroStarUpRequest also uses.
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
	/// Reply to HeroStarUpRequest.
	/// </summary>
	[ProtoContract]
	public class HeroStarUpResponse : ResponseBase
	{
		/// <summary>
		/// Tag 10; the enum's zero member on a fresh instance.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Only the id comes back, not the hero record, unlike HeroAwakenResponse.
		/// </summary>
		[ProtoMember(20)]
		public int heroId;

		private HeroStarUpResponse()
		{
		}

		public HeroStarUpResponse(GameOPResultCode result, int heroId)
		{
			this.result = result;
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroStarUpOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroStarUpResponse instance = new HeroStarUpResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroStarUpResponse value = OperationBase.Deserialize<HeroStarUpResponse>(str);
			// Copies both fields together; a null decode leaves them at their prior values.
			if (value != null)
			{
				this.result = value.result;
				this.heroId = value.heroId;
			}
		}
	}
}
