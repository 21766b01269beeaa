/*
 * Sends one hero team record to the server under SetHeroTeamOpeartion, the code its response also
 * uses. Unlike the sell and summon requests, its level constraint name is NoConstraint's. Text
 * from Serialize becomes an object again through CreateInstanceFromString, which fills an empty
 * instance with Deserialize.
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
	/// Saves a hero team (its type and index say which one).
	/// </summary>
	[ProtoContract]
	public class SetHeroTeamRequest : RequestBase
	{
		[ProtoMember(10)]
		public HeroTeamDBEntity heroTeam;

		private SetHeroTeamRequest()
		{
		}

		public SetHeroTeamRequest(HeroTeamDBEntity heroTeam)
		{
			// The team object is held by reference and is read only when Serialize runs.
			this.heroTeam = heroTeam;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SetHeroTeamOpeartion; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			SetHeroTeamRequest instance = new SetHeroTeamRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SetHeroTeamRequest value = OperationBase.Deserialize<SetHeroTeamRequest>(str);
			if (value != null)
			{
				this.heroTeam = value.heroTeam;
			}
		}
	}
}
