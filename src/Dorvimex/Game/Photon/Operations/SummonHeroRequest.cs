/*
 * Asks the server to summon the hero with the given id, sent under SummonHeroOperation with the
 * HeroPage subsystem name as its level constraint. Only heroId travels, at protobuf tag 10, and
 * CreateInstanceFromString rebuilds the request by filling an empty instance through Deserialize.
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
	/// Summons a hero from its soul gems.
	/// </summary>
	[ProtoContract]
	public class SummonHeroRequest : RequestBase
	{
		[ProtoMember(10)]
		public int heroId;

		private SummonHeroRequest()
		{
		}

		public SummonHeroRequest(int heroId)
		{
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SummonHeroOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.HeroPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			SummonHeroRequest instance = new SummonHeroRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SummonHeroRequest value = OperationBase.Deserialize<SummonHeroRequest>(str);
			// When decoding returns null, heroId stays at its prior value, which is 0 for a fresh
			// instance.
			if (value != null)
			{
				this.heroId = value.heroId;
			}
		}
	}
}
