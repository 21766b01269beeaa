/*
 * Asks to raise one hero's star, given by heroId, under the HeroStar constraint, and round-trips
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
	/// Raises a hero's star.
	/// </summary>
	[ProtoContract]
	public class HeroStarUpRequest : RequestBase
	{
		/// <summary>
		/// Tag 10 on the wire; zero until the public constructor or Deserialize sets it.
		/// </summary>
		[ProtoMember(10)]
		public int heroId;

		private HeroStarUpRequest()
		{
		}

		public HeroStarUpRequest(int heroId)
		{
			this.heroId = heroId;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.HeroStarUpOperation; }
		}

		public override string levelConstraintName
		{
			// Returns the enum member's name, so renaming HeroStar changes the returned string.
			get { return SubSystemType.HeroStar.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			HeroStarUpRequest instance = new HeroStarUpRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			HeroStarUpRequest value = OperationBase.Deserialize<HeroStarUpRequest>(str);
			if (value != null)
			{
				this.heroId = value.heroId;
			}
		}
	}
}
