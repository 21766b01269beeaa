// Dorvimex.Game.Photon.Operations.GetArenaOpponentRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with no serialized fields, so only its Code and constraint name tell it apart
	/// from other requests. GetArenaOpponentResponse returns the same code, 36.
	/// </summary>
	[ProtoContract]
	public class GetArenaOpponentRequest : RequestBase
	{
		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 36;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// "ArenaPage" is also what StartingArenaRequest returns, so both requests fall
				// under the same level check name.
				return SubSystemType.ArenaPage.ToString();
			}
		}

		private GetArenaOpponentRequest()
		{
		}

		/// <summary>
		/// The argument is never stored or read; the object built is the same as one from the
		/// private constructor.
		/// </summary>
		public GetArenaOpponentRequest(int dummy)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// Since there are no fields, the returned object looks the same whether or not str
			// deserializes.
			GetArenaOpponentRequest getArenaOpponentRequest = new GetArenaOpponentRequest();
			getArenaOpponentRequest.Deserialize(str);
			return getArenaOpponentRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// With nothing to copy, the deserialized object is only tested for null and then
			// dropped.
			GetArenaOpponentRequest getArenaOpponentRequest = OperationBase.Deserialize<GetArenaOpponentRequest>(str);
			if (getArenaOpponentRequest != null)
			{
			}
		}
	}
}
