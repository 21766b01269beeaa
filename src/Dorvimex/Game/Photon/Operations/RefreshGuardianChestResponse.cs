// Dorvimex.Game.Photon.Operations.RefreshGuardianChestResponse
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using ProtoBuf;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Response type for code 125 holding a single map from int keys to GuardianChestDBEntity
	/// values under tag 20; unlike most responses here, it has no result field.
	/// </summary>
	[ProtoContract]
	public class RefreshGuardianChestResponse : ResponseBase
	{
		/// <summary>
		/// No initializer, so this is null in a default object; callers must check for null before
		/// looking up keys.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<int, GuardianChestDBEntity> guardianChestTable;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 125;
			}
		}

		private RefreshGuardianChestResponse()
		{
		}

		/// <summary>
		/// Keeps the caller's dictionary by reference, so entries the caller adds or removes later
		/// also change what this object holds.
		/// </summary>
		public RefreshGuardianChestResponse(Dictionary<int, GuardianChestDBEntity> guardianChestTable)
		{
			this.guardianChestTable = guardianChestTable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override ResponseBase CreateInstanceFromString(string str)
		{
			// A string that fails to deserialize returns an object whose table is null, not empty.
			RefreshGuardianChestResponse refreshGuardianChestResponse = new RefreshGuardianChestResponse();
			refreshGuardianChestResponse.Deserialize(str);
			return refreshGuardianChestResponse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Replaces the table with the deserialized one by reference; a null result leaves the
			// current table as it was.
			RefreshGuardianChestResponse refreshGuardianChestResponse = OperationBase.Deserialize<RefreshGuardianChestResponse>(str);
			if (refreshGuardianChestResponse != null)
			{
				guardianChestTable = refreshGuardianChestResponse.guardianChestTable;
			}
		}
	}
}
