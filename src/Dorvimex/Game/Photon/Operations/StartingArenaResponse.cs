// Dorvimex.Game.Photon.Operations.StartingArenaResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 35 returning a result, the player's entity and the player's arena
	/// defence team under tags 10, 20 and 30.
	/// </summary>
	[ProtoContract]
	public class StartingArenaResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Defaults to an empty PlayerDBEntity so that a default object is non-null here.
		/// </summary>
		[ProtoMember(20)]
		public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

		/// <summary>
		/// Also gets an empty default, unlike the null-by-default hero team fields on the request
		/// types.
		/// </summary>
		[ProtoMember(30)]
		public HeroTeamDBEntity arenaDefendTeam = new HeroTeamDBEntity();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 35;
			}
		}

		private StartingArenaResponse()
		{
		}

		/// <summary>
		/// References are stored as passed, so a null argument replaces the empty default.
		/// </summary>
		public StartingArenaResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, HeroTeamDBEntity arenaDefendTeam)
		{
			this.result = result;
			this.playerDBEntity = playerDBEntity;
			this.arenaDefendTeam = arenaDefendTeam;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// If the string fails to deserialize, the empty entity, the empty team and the default
			// result remain.
			StartingArenaResponse startingArenaResponse = new StartingArenaResponse();
			startingArenaResponse.Deserialize(str);
			return startingArenaResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Copies all three fields, with the entity and team taken by reference; a null result
			// changes nothing.
			StartingArenaResponse startingArenaResponse = OperationBase.Deserialize<StartingArenaResponse>(str);
			if (startingArenaResponse != null)
			{
				result = startingArenaResponse.result;
				playerDBEntity = startingArenaResponse.playerDBEntity;
				arenaDefendTeam = startingArenaResponse.arenaDefendTeam;
			}
		}
	}
}
