// Dorvimex.Game.Photon.Operations.StartingHyperArenaResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 104 with a result, the player entity, the arena defence team and a
	/// talent item under tags 10 through 40. It has the same fields as StartingArenaResponse plus
	/// gainTalent.
	/// </summary>
	[ProtoContract]
	public class StartingHyperArenaResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Initialized so a default object holds an empty entity.
		/// </summary>
		[ProtoMember(20)]
		public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

		/// <summary>
		/// Empty default team, so a default object never holds null here.
		/// </summary>
		[ProtoMember(30)]
		public HeroTeamDBEntity arenaDefendTeam = new HeroTeamDBEntity();

		/// <summary>
		/// Tag 40 exists only on this type and not on StartingArenaResponse, so data read with that
		/// type's tags carries no talent item.
		/// </summary>
		[ProtoMember(40)]
		public ItemDBEntity gainTalent = new ItemDBEntity();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 104;
			}
		}

		private StartingHyperArenaResponse()
		{
		}

		/// <summary>
		/// Stores all four values as given; a null for any reference argument overrides its empty
		/// default.
		/// </summary>
		public StartingHyperArenaResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, HeroTeamDBEntity arenaDefendTeam, ItemDBEntity gainTalent)
		{
			this.result = result;
			this.playerDBEntity = playerDBEntity;
			this.arenaDefendTeam = arenaDefendTeam;
			this.gainTalent = gainTalent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// On a failed deserialize, the three empty defaults and the default result remain.
			StartingHyperArenaResponse startingHyperArenaResponse = new StartingHyperArenaResponse();
			startingHyperArenaResponse.Deserialize(str);
			return startingHyperArenaResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Copies the four fields by reference when the temporary object is non-null, and
			// otherwise leaves them untouched.
			StartingHyperArenaResponse startingHyperArenaResponse = OperationBase.Deserialize<StartingHyperArenaResponse>(str);
			if (startingHyperArenaResponse != null)
			{
				result = startingHyperArenaResponse.result;
				playerDBEntity = startingHyperArenaResponse.playerDBEntity;
				arenaDefendTeam = startingHyperArenaResponse.arenaDefendTeam;
				gainTalent = startingHyperArenaResponse.gainTalent;
			}
		}
	}
}
