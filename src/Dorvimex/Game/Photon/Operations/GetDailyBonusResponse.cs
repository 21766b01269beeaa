// Dorvimex.Game.Photon.Operations.GetDailyBonusResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 26 with a result value and two item entities under tags 20, 30 and
	/// 60; any reader of this data must use those same tag numbers.
	/// </summary>
	[ProtoContract]
	public class GetDailyBonusResponse : ResponseBase
	{
		[ProtoMember(20)]
		public GameOPResultCode result;

		/// <summary>
		/// Each item field gets its own empty ItemDBEntity, so a default object never holds null
		/// here.
		/// </summary>
		[ProtoMember(30)]
		public ItemDBEntity normalItem = new ItemDBEntity();

		/// <summary>
		/// Separate instance from normalItem, so changing one default does not affect the other.
		/// </summary>
		[ProtoMember(60)]
		public ItemDBEntity VIPItem = new ItemDBEntity();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 26;
			}
		}

		private GetDailyBonusResponse()
		{
		}

		/// <summary>
		/// References are stored as given; a null argument overrides the non-null default.
		/// </summary>
		public GetDailyBonusResponse(GameOPResultCode result, ItemDBEntity normalItem, ItemDBEntity VIPItem)
		{
			this.result = result;
			this.normalItem = normalItem;
			this.VIPItem = VIPItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// A string that does not deserialize leaves both empty item entities and the default
			// result in place.
			GetDailyBonusResponse getDailyBonusResponse = new GetDailyBonusResponse();
			getDailyBonusResponse.Deserialize(str);
			return getDailyBonusResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Both items are assigned by reference from the temporary object, and nothing is
			// overwritten on a null result.
			GetDailyBonusResponse getDailyBonusResponse = OperationBase.Deserialize<GetDailyBonusResponse>(str);
			if (getDailyBonusResponse != null)
			{
				result = getDailyBonusResponse.result;
				normalItem = getDailyBonusResponse.normalItem;
				VIPItem = getDailyBonusResponse.VIPItem;
			}
		}
	}
}
