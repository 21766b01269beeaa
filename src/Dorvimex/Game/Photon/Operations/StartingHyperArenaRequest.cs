// Dorvimex.Game.Photon.Operations.StartingHyperArenaRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with no serialized fields under code 104, the code StartingHyperArenaResponse
	/// also returns.
	/// </summary>
	[ProtoContract]
	public class StartingHyperArenaRequest : RequestBase
	{
		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 104;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// "HyperArena", the same name the other hyper arena requests use for the level
				// check.
				return SubSystemType.HyperArena.ToString();
			}
		}

		private StartingHyperArenaRequest()
		{
		}

		/// <summary>
		/// The parameter is never read or stored.
		/// </summary>
		public StartingHyperArenaRequest(int dummy)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// Without fields to fill, the result does not depend on whether str deserializes.
			StartingHyperArenaRequest startingHyperArenaRequest = new StartingHyperArenaRequest();
			startingHyperArenaRequest.Deserialize(str);
			return startingHyperArenaRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// Only a null test remains, since there is nothing to copy.
			StartingHyperArenaRequest startingHyperArenaRequest = OperationBase.Deserialize<StartingHyperArenaRequest>(str);
			if (startingHyperArenaRequest != null)
			{
			}
		}
	}
}
