/*
 * Records an arena fight for sending: the defender's arena data, the attacker's outcome and the
 * total damage, on top of the player's team that the base class holds.
 */
using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// An arena fight against another player's defence team.
	/// </summary>
	[ProtoContract]
	public class ArenaFightData : FightDataBase
	{
		[ProtoMember(110)]
		public PlayerArenaData enemyData;
		[ProtoMember(120)]
		public bool isAttackerWin;
		[ProtoMember(130)]
		public long totalDamage;

		public ArenaFightData()
		{
		}

		/// <summary>
		/// Fills the inherited playerHeroTeam; isAttackerWin is not set here and stays false until
		/// assigned.
		/// </summary>
		public ArenaFightData(PlayerArenaData enemyData, HeroTeamDBEntity playerHeroTeam, long totalDamage)
		{
			this.enemyData = enemyData;
			this.playerHeroTeam = playerHeroTeam;
			this.totalDamage = totalDamage;
		}
	}
}
