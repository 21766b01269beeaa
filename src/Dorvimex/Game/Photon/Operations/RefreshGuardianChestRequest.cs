// Dorvimex.Game.Photon.Operations.RefreshGuardianChestRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with no serialized fields under code 125, which RefreshGuardianChestResponse
	/// also returns.
	/// </summary>
	[ProtoContract]
	public class RefreshGuardianChestRequest : RequestBase
	{
		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 125;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Returns "GuardianChest", the same name AquireGuardianChestRequest uses, although
				// that request has a different code, 126.
				return SubSystemType.GuardianChest.ToString();
			}
		}

		private RefreshGuardianChestRequest()
		{
		}

		/// <summary>
		/// The argument is neither stored nor read.
		/// </summary>
		public RefreshGuardianChestRequest(int dummy)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// With no fields to fill, the result looks the same whether or not str deserializes.
			RefreshGuardianChestRequest refreshGuardianChestRequest = new RefreshGuardianChestRequest();
			refreshGuardianChestRequest.Deserialize(str);
			return refreshGuardianChestRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Only a null test follows, because there is nothing to copy.
			RefreshGuardianChestRequest refreshGuardianChestRequest = OperationBase.Deserialize<RefreshGuardianChestRequest>(str);
			if (refreshGuardianChestRequest != null)
			{
			}
		}
	}
}
