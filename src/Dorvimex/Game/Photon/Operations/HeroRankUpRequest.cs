/*
 * Asks to raise one hero's rank, given by heroId, under the HeroRank constraint, and round-trips
 * as a string through OperationBase.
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
	/// Raises a hero's rank.
	/// </summary>
	[ProtoContract]
	public class HeroRankUpRequest : RequestBase
	{
		/// <summary>
		/// Tag 10 on the wire; zero on a fresh instance.
		/// </summary>
		[ProtoMember(10)]
		public int heroId;

		private HeroRankUpRequest()
		{
		}

		public HeroRankUpRequest(int heroId)
		{
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroRankUpOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroRank.ToString(); }
		}

		/// <summary>
		/// Creates an empty request through the private constructor and fills it, so a null decode
		/// yields heroId 0.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroRankUpRequest instance = new HeroRankUpRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroRankUpRequest value = OperationBase.Deserialize<HeroRankUpRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
			}
		}
	}
}
