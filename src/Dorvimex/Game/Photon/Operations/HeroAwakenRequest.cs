/*
 * Asks to awaken one hero, given by heroId under tag 10, under the HeroPage constraint like
 * ConsumeItemsToHeroRequest.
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
	/// Awakens a hero.
	/// </summary>
	[ProtoContract]
	public class HeroAwakenRequest : RequestBase
	{
		/// <summary>
		/// Zero on a fresh instance until the public constructor or Deserialize sets it.
		/// </summary>
		[ProtoMember(10)]
		public int heroId;

		private HeroAwakenRequest()
		{
		}

		public HeroAwakenRequest(int heroId)
		{
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroAwakenOperation; }
		}

		public override string levelConstraintName
		{
			// Returns the enum member's name, so renaming HeroPage changes this string for every
			// request that uses it.
			get { return SubSystemType.HeroPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroAwakenRequest instance = new HeroAwakenRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroAwakenRequest value = OperationBase.Deserialize<HeroAwakenRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
			}
		}
	}
}
