using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// A far quest fight: the enemy team of the current progress step, the wave it starts from and
	/// the level of its monsters.
	/// </summary>
	[ProtoContract]
	public class FarQuestFightData : FightDataBase
	{
		[ProtoMember(110)]
		public bool isWin;
		[ProtoMember(120)]
		public FarQuestEnemyDBEntity enemyData;
		[ProtoMember(130)]
		public int farQuestProgress;
		[ProtoMember(140)]
		public int farQuestStartWave;
		[ProtoMember(150)]
		public int monsterLevel;

		public FarQuestFightData()
		{
		}
	}
}
