// Dorvimex.Game.Photon.Operations.GetArenaOpponentResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type returning a result value, the player's entity and a list of opponent entries
	/// under tags 10, 20 and 30, sharing code 36 with GetArenaOpponentRequest.
	/// </summary>
	[ProtoContract]
	public class GetArenaOpponentResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Initialized so that an object built through the private constructor holds an empty
		/// PlayerDBEntity instead of null.
		/// </summary>
		[ProtoMember(20)]
		public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

		/// <summary>
		/// Same default as above: an empty list, so a default object can be iterated without a null
		/// check.
		/// </summary>
		[ProtoMember(30)]
		public List<ListOfPlayerArenaData> opponentList = new List<ListOfPlayerArenaData>();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 36;
			}
		}

		private GetArenaOpponentResponse()
		{
		}

		/// <summary>
		/// Stores the given references as they are, so passing null replaces the non-null defaults,
		/// and later changes the caller makes to the list show up here.
		/// </summary>
		public GetArenaOpponentResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, List<ListOfPlayerArenaData> opponentList)
		{
			this.result = result;
			this.playerDBEntity = playerDBEntity;
			this.opponentList = opponentList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// If the string fails to deserialize, the defaults from the field initializers remain:
			// an empty entity and an empty list.
			GetArenaOpponentResponse getArenaOpponentResponse = new GetArenaOpponentResponse();
			getArenaOpponentResponse.Deserialize(str);
			return getArenaOpponentResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Entity and list are taken over by reference from the temporary object; a null result
			// leaves this object's values in place.
			GetArenaOpponentResponse getArenaOpponentResponse = OperationBase.Deserialize<GetArenaOpponentResponse>(str);
			if (getArenaOpponentResponse != null)
			{
				result = getArenaOpponentResponse.result;
				playerDBEntity = getArenaOpponentResponse.playerDBEntity;
				opponentList = getArenaOpponentResponse.opponentList;
			}
		}
	}
}
