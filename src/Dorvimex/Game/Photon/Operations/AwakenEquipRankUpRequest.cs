/*
 * Names a hero and an awaken equipment tier for a rank-up. It has the same two fields as the
 * level-up request but its own operation code, and it shares the hero page's level constraint.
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
	/// Raises the rank of a hero's awaken equipment of one tier.
	/// </summary>
	[ProtoContract]
	public class AwakenEquipRankUpRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		[ProtoMember(20)]
		public int tier;

		private AwakenEquipRankUpRequest()
		{
		}

		public AwakenEquipRankUpRequest(int heroId, int tier)
		{
			this.heroId = heroId;
			this.tier = tier;
		}

		/// <summary>
		/// The response to this request returns the same value, which pairs the two.
		/// </summary>
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.AwakenEquipRankUpOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			AwakenEquipRankUpRequest instance = new AwakenEquipRankUpRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Reads heroId and tier from the parsed copy; when parsing gives null, they keep their
		/// prior values.
		/// </summary>
		public override void Deserialize(string str)
		{
			AwakenEquipRankUpRequest value = OperationBase.Deserialize<AwakenEquipRankUpRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
				this.tier = value.tier;
			}
		}
	}
}
