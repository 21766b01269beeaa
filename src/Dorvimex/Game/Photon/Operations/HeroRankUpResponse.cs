/*
 * Returns the rank-up result with the id of the hero it concerns, under HeroRankUpOperation, the
 * same code as HeroRankUpRequest.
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
	/// Reply to HeroRankUpRequest.
	/// </summary>
	[ProtoContract]
	public class HeroRankUpResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Echoes the hero id only; no hero record is included, so the reply does not carry the new
		/// rank.
		/// </summary>
		[ProtoMember(20)]
		public int heroId;

		private HeroRankUpResponse()
		{
		}

		public HeroRankUpResponse(GameOPResultCode result, int heroId)
		{
			this.result = result;
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroRankUpOperation; }
		}

		/// <summary>
		/// Fills a blank instance from the string, so result stays at its zero member when decoding
		/// yields null.
		/// </summary>
		public override ResponseBase CreateInstanceFromString(string str)
		{
			HeroRankUpResponse instance = new HeroRankUpResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroRankUpResponse value = OperationBase.Deserialize<HeroRankUpResponse>(str);
			// Both fields change together or neither does.
			if (value != null)
			{
				this.result = value.result;
				this.heroId = value.heroId;
			}
		}
	}
}
