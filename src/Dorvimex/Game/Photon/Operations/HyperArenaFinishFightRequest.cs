// Dorvimex.Game.Photon.Operations.HyperArenaFinishFightRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type for code 107 whose only field is a SummitPVPFightData under tag 30.
	/// HyperArenaFinishFightResponse returns the same code.
	/// </summary>
	[ProtoContract]
	public class HyperArenaFinishFightRequest : RequestBase
	{
		/// <summary>
		/// Defaults to an empty SummitPVPFightData, so a default object never holds null here.
		/// </summary>
		[ProtoMember(30)]
		public SummitPVPFightData detailFightData = new SummitPVPFightData();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 107;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Uses the same "HyperArena" name as the other hyper arena requests, so they all
				// share one level check name.
				return SubSystemType.HyperArena.ToString();
			}
		}

		private HyperArenaFinishFightRequest()
		{
		}

		/// <summary>
		/// Stores the given reference, so a null argument replaces the non-null default and the
		/// caller's later changes remain visible.
		/// </summary>
		public HyperArenaFinishFightRequest(SummitPVPFightData detailFightData)
		{
			this.detailFightData = detailFightData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// When str fails to deserialize, the returned object still holds the empty fight data
			// from the initializer.
			HyperArenaFinishFightRequest hyperArenaFinishFightRequest = new HyperArenaFinishFightRequest();
			hyperArenaFinishFightRequest.Deserialize(str);
			return hyperArenaFinishFightRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Takes the fight data by reference from the temporary object; a null result keeps the
			// current value.
			HyperArenaFinishFightRequest hyperArenaFinishFightRequest = OperationBase.Deserialize<HyperArenaFinishFightRequest>(str);
			if (hyperArenaFinishFightRequest != null)
			{
				detailFightData = hyperArenaFinishFightRequest.detailFightData;
			}
		}
	}
}
