// Dorvimex.Game.Photon.Operations.HyperArenaFinishFightResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 107 returning a result and two item entities, finalTalentItem under
	/// tag 20 and gainItem under tag 30.
	/// </summary>
	[ProtoContract]
	public class HyperArenaFinishFightResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Starts as its own empty ItemDBEntity, so it is non-null in a default object.
		/// </summary>
		[ProtoMember(20)]
		public ItemDBEntity finalTalentItem = new ItemDBEntity();

		/// <summary>
		/// Separate default instance from finalTalentItem, so the two never alias unless the
		/// constructor or a deserialize makes them.
		/// </summary>
		[ProtoMember(30)]
		public ItemDBEntity gainItem = new ItemDBEntity();

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 107;
			}
		}

		private HyperArenaFinishFightResponse()
		{
		}

		/// <summary>
		/// Stores the references as given; passing the same item for both arguments makes both
		/// fields point at one object.
		/// </summary>
		public HyperArenaFinishFightResponse(GameOPResultCode result, ItemDBEntity finalTalentItem, ItemDBEntity gainItem)
		{
			this.result = result;
			this.finalTalentItem = finalTalentItem;
			this.gainItem = gainItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// If deserializing fails, both empty items and the default result remain in place.
			HyperArenaFinishFightResponse hyperArenaFinishFightResponse = new HyperArenaFinishFightResponse();
			hyperArenaFinishFightResponse.Deserialize(str);
			return hyperArenaFinishFightResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Both items are copied by reference; nothing changes when OperationBase.Deserialize
			// returns null.
			HyperArenaFinishFightResponse hyperArenaFinishFightResponse = OperationBase.Deserialize<HyperArenaFinishFightResponse>(str);
			if (hyperArenaFinishFightResponse != null)
			{
				result = hyperArenaFinishFightResponse.result;
				finalTalentItem = hyperArenaFinishFightResponse.finalTalentItem;
				gainItem = hyperArenaFinishFightResponse.gainItem;
			}
		}
	}
}
