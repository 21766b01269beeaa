using Dorvimex.Game.Entity;
using ProtoBuf;

namespace Dorvimex.Game.IngameData
{
	/// <summary>
	/// What every kind of fight carries: the player's team. The kinds that travel to the server are
	/// listed as ProtoInclude so that protobuf can write them through this base.
	/// </summary>
	[ProtoContract]
	[ProtoInclude(100, typeof(NormalFightData))]
	[ProtoInclude(110, typeof(ArenaFightData))]
	[ProtoInclude(120, typeof(FarQuestFightData))]
	[ProtoInclude(130, typeof(SummitPVPFightData))]
	public abstract class FightDataBase
	{
		[ProtoMember(10)]
		public HeroTeamDBEntity playerHeroTeam = new HeroTeamDBEntity();
	}
}
