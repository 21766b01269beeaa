// Dorvimex.Game.Photon.Operations.HyperArenaStartFightResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 106 returning a result (tag 10) and the opposing player's arena data
	/// (tag 20).
	/// </summary>
	[ProtoContract]
	public class HyperArenaStartFightResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Initialized to an empty PlayerArenaData, so a default object holds no null here even
		/// though the request type's reference fields start null.
		/// </summary>
		[ProtoMember(20)]
		public PlayerArenaData enemyArenaData = new PlayerArenaData();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 106;
			}
		}

		private HyperArenaStartFightResponse()
		{
		}

		/// <summary>
		/// Stores the given reference directly; a null argument overrides the empty default.
		/// </summary>
		public HyperArenaStartFightResponse(GameOPResultCode result, PlayerArenaData enemyArenaData)
		{
			this.result = result;
			this.enemyArenaData = enemyArenaData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// On a failed deserialize, the empty arena data and default result remain.
			HyperArenaStartFightResponse hyperArenaStartFightResponse = new HyperArenaStartFightResponse();
			hyperArenaStartFightResponse.Deserialize(str);
			return hyperArenaStartFightResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Arena data is taken over by reference; a null result leaves this object unchanged.
			HyperArenaStartFightResponse hyperArenaStartFightResponse = OperationBase.Deserialize<HyperArenaStartFightResponse>(str);
			if (hyperArenaStartFightResponse != null)
			{
				result = hyperArenaStartFightResponse.result;
				enemyArenaData = hyperArenaStartFightResponse.enemyArenaData;
			}
		}
	}
}
