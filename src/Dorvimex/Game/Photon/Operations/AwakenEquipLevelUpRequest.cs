/*
 * Names a hero and an awaken equipment tier for a level-up, under the hero page's level
 * constraint. The request and its reply, AwakenEquipLevelUpResponse, share one operation code.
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
	/// Raises the level of a hero's awaken equipment of one tier.
	/// </summary>
	[ProtoContract]
	public class AwakenEquipLevelUpRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		/// <summary>
		/// No range check on this value or on heroId is made here; both are only carried.
		/// </summary>
		[ProtoMember(20)]
		public int tier;

		private AwakenEquipLevelUpRequest()
		{
		}

		public AwakenEquipLevelUpRequest(int heroId, int tier)
		{
			this.heroId = heroId;
			this.tier = tier;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.AwakenEquipLevelUpOperaition; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			AwakenEquipLevelUpRequest instance = new AwakenEquipLevelUpRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Both ints are copied only when the parse returns an instance; otherwise the earlier
		/// heroId and tier stay.
		/// </summary>
		public override void Deserialize(string str)
		{
			AwakenEquipLevelUpRequest value = OperationBase.Deserialize<AwakenEquipLevelUpRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
				this.tier = value.tier;
			}
		}
	}
}
