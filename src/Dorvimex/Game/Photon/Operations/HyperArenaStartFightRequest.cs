// Dorvimex.Game.Photon.Operations.HyperArenaStartFightRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type for code 106 carrying the sender's hero team (tag 20) and the defender's data
	/// (tag 30). HyperArenaStartFightResponse returns the same code.
	/// </summary>
	[ProtoContract]
	public class HyperArenaStartFightRequest : RequestBase
	{
		/// <summary>
		/// No initializer, so this is null unless set by the constructor or a deserialize.
		/// </summary>
		[ProtoMember(20)]
		public HeroTeamDBEntity youHeroTeam;

		/// <summary>
		/// Also starts null; unlike HyperArenaFinishFightRequest, this type gives its reference
		/// fields no empty defaults.
		/// </summary>
		[ProtoMember(30)]
		public PlayerSummitArenaData defenderData;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 106;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Resolves to "HyperArena", matching the other hyper arena requests.
				return SubSystemType.HyperArena.ToString();
			}
		}

		private HyperArenaStartFightRequest()
		{
		}

		/// <summary>
		/// Both references are stored as passed, null included.
		/// </summary>
		public HyperArenaStartFightRequest(HeroTeamDBEntity youHeroTeam, PlayerSummitArenaData defenderData)
		{
			this.youHeroTeam = youHeroTeam;
			this.defenderData = defenderData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// A string that fails to deserialize yields an object whose youHeroTeam and
			// defenderData are both null.
			HyperArenaStartFightRequest hyperArenaStartFightRequest = new HyperArenaStartFightRequest();
			hyperArenaStartFightRequest.Deserialize(str);
			return hyperArenaStartFightRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Copies both references from the temporary object only when it is non-null.
			HyperArenaStartFightRequest hyperArenaStartFightRequest = OperationBase.Deserialize<HyperArenaStartFightRequest>(str);
			if (hyperArenaStartFightRequest != null)
			{
				youHeroTeam = hyperArenaStartFightRequest.youHeroTeam;
				defenderData = hyperArenaStartFightRequest.defenderData;
			}
		}
	}
}
