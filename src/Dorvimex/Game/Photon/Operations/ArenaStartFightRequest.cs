/*
 * Sends the team the player fights with and the chosen defender to open an arena fight. The reply
 * is ArenaStartFightResponse, which uses the same operation code.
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
	/// Starts an arena fight of the player's team against a defender.
	/// </summary>
	[ProtoContract]
	public class ArenaStartFightRequest : RequestBase
	{
		/// <summary>
		/// Both fields start null when the private constructor builds the request, and they stay
		/// null if parsing returns nothing.
		/// </summary>
		[ProtoMember(20)]
		public HeroTeamDBEntity youHeroTeam;

		[ProtoMember(30)]
		public PlayerArenaData defenderData;

		private ArenaStartFightRequest()
		{
		}

		public ArenaStartFightRequest(HeroTeamDBEntity youHeroTeam, PlayerArenaData defenderData)
		{
			this.youHeroTeam = youHeroTeam;
			this.defenderData = defenderData;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaStartFightOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			ArenaStartFightRequest instance = new ArenaStartFightRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Copies both fields from the same parsed instance, so the team and the defender always
		/// come from one string.
		/// </summary>
		public override void Deserialize(string str)
		{
			ArenaStartFightRequest value = OperationBase.Deserialize<ArenaStartFightRequest>(str);
			if (value != null)
			{
				this.youHeroTeam = value.youHeroTeam;
				this.defenderData = value.defenderData;
			}
		}
	}
}
