using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// A summit (hyper) arena fight: several rounds, each between one team of the player's heroes
	/// and one team of the defender's, with the attacker's result of each round.
	/// </summary>
	[ProtoContract]
	public class SummitPVPFightData : FightDataBase
	{
		[ProtoMember(110)]
		public PlayerSummitArenaData enemyData;
		[ProtoMember(120)]
		public List<ListOfHeroDBEntity> playerHeroes = new List<ListOfHeroDBEntity>();
		[ProtoMember(130)]
		public List<ListOfHeroDBEntity> enemyHeroes = new List<ListOfHeroDBEntity>();
		[ProtoMember(140)]
		public List<bool> isAttackerSingleFightWin = new List<bool>();
		[ProtoMember(150)]
		public bool isAttackerWin;
		[ProtoMember(160)]
		public long totalDamage;

		public SummitPVPFightData()
		{
		}

		public SummitPVPFightData(List<ListOfHeroDBEntity> playerHeroes, List<ListOfHeroDBEntity> enemyHeroes, PlayerSummitArenaData enemyData, long totalDamage)
		{
			this.playerHeroes = playerHeroes;
			this.enemyHeroes = enemyHeroes;
			this.enemyData = enemyData;
			this.totalDamage = totalDamage;
		}

		/// <summary>
		/// Cuts the heroes, in order, into teams of HEROES_PER_TEAM; the last team may be smaller.
		/// </summary>
		public static List<ListOfHeroDBEntity> convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(List<HeroDBEntity> heroes)
		{
			List<ListOfHeroDBEntity> teams = new List<ListOfHeroDBEntity>();
			int heroesPerTeam = GameDefinitions.Instance.HEROES_PER_TEAM;
			ListOfHeroDBEntity team = null;
			foreach (HeroDBEntity hero in heroes)
			{
				if (team == null || team.heroes.Count >= heroesPerTeam)
				{
					team = new ListOfHeroDBEntity();
					teams.Add(team);
				}
				team.heroes.Add(hero);
			}
			return teams;
		}
	}
}
