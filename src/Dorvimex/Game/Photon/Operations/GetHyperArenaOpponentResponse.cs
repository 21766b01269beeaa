// Dorvimex.Game.Photon.Operations.GetHyperArenaOpponentResponse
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
	/// Response type for code 105 returning a result, a talent count, the player entity, a list of
	/// opponents and a list of records, each under its own protobuf tag.
	/// </summary>
	[ProtoContract]
	public class GetHyperArenaOpponentResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Declared second but tagged 50; the tag, not the position in the class, identifies it on
		/// the wire, so moving the declaration changes nothing while changing 50 does.
		/// </summary>
		[ProtoMember(50)]
		public int talentQuantity;

		/// <summary>
		/// Initialized so a default object carries an empty entity rather than null.
		/// </summary>
		[ProtoMember(20)]
		public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

		/// <summary>
		/// Elements are PlayerArenaData, unlike the ListOfPlayerArenaData entries in
		/// GetArenaOpponentResponse, so the two opponent lists are not interchangeable.
		/// </summary>
		[ProtoMember(30)]
		public List<PlayerArenaData> opponentList = new List<PlayerArenaData>();

		/// <summary>
		/// Starts empty, so a default object has a record list with zero entries instead of null.
		/// </summary>
		[ProtoMember(40)]
		public List<SummitArenaRecordDBEntity> record = new List<SummitArenaRecordDBEntity>();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 105;
			}
		}

		private GetHyperArenaOpponentResponse()
		{
		}

		/// <summary>
		/// talentQuantity comes last in the parameters although its field is declared second; for
		/// example (r, p, list, rec, 12) stores talentQuantity 12.
		/// </summary>
		public GetHyperArenaOpponentResponse(GameOPResultCode result, PlayerDBEntity playerDBEntity, List<PlayerArenaData> opponentList, List<SummitArenaRecordDBEntity> record, int talentQuantity)
		{
			this.result = result;
			this.playerDBEntity = playerDBEntity;
			this.opponentList = opponentList;
			this.record = record;
			this.talentQuantity = talentQuantity;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// On a failed deserialize, the empty entity and lists from the initializers remain and
			// talentQuantity is 0.
			GetHyperArenaOpponentResponse getHyperArenaOpponentResponse = new GetHyperArenaOpponentResponse();
			getHyperArenaOpponentResponse.Deserialize(str);
			return getHyperArenaOpponentResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Copies all five fields, with the entity and lists taken by reference; a null result
			// leaves everything as it was.
			GetHyperArenaOpponentResponse getHyperArenaOpponentResponse = OperationBase.Deserialize<GetHyperArenaOpponentResponse>(str);
			if (getHyperArenaOpponentResponse != null)
			{
				result = getHyperArenaOpponentResponse.result;
				playerDBEntity = getHyperArenaOpponentResponse.playerDBEntity;
				opponentList = getHyperArenaOpponentResponse.opponentList;
				record = getHyperArenaOpponentResponse.record;
				talentQuantity = getHyperArenaOpponentResponse.talentQuantity;
			}
		}
	}
}
