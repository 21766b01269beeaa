// Dorvimex.Game.Photon.Operations.AquireGuardianChestRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with two integer fields: groupId under protobuf tag 10 and subId under tag 20.
	/// It is written and read through the shared OperationBase helpers, and its level check uses
	/// the GuardianChest subsystem name.
	/// </summary>
	[ProtoContract]
	public class AquireGuardianChestRequest : RequestBase
	{
		/// <summary>
		/// The tag number, not the field name, identifies the value on the wire, so changing 10
		/// stops data written under the old tag from landing in groupId.
		/// </summary>
		[ProtoMember(10)]
		public int groupId;

		[ProtoMember(20)]
		public int subId;

		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 126;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Enum ToString yields the member name "GuardianChest", so renaming that
				// SubSystemType member changes this string.
				return SubSystemType.GuardianChest.ToString();
			}
		}

		/// <summary>
		/// Kept private; CreateInstanceFromString builds an empty object with it and then fills it
		/// from a string.
		/// </summary>
		private AquireGuardianChestRequest()
		{
		}

		public AquireGuardianChestRequest(int groupId, int subId)
		{
			this.groupId = groupId;
			this.subId = subId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// If OperationBase.Deserialize returns null, the object returned here keeps groupId 0
			// and subId 0.
			AquireGuardianChestRequest aquireGuardianChestRequest = new AquireGuardianChestRequest();
			aquireGuardianChestRequest.Deserialize(str);
			return aquireGuardianChestRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Reads into a temporary object and copies each field over this one; on a null result
			// the current values stay as they were.
			AquireGuardianChestRequest aquireGuardianChestRequest = OperationBase.Deserialize<AquireGuardianChestRequest>(str);
			if (aquireGuardianChestRequest != null)
			{
				groupId = aquireGuardianChestRequest.groupId;
				subId = aquireGuardianChestRequest.subId;
			}
		}
	}
}
