// Dorvimex.Game.Photon.Operations.GetHyperArenaOpponentRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with no serialized fields, told apart only by code 105, the same code that
	/// GetHyperArenaOpponentResponse returns.
	/// </summary>
	[ProtoContract]
	public class GetHyperArenaOpponentRequest : RequestBase
	{
		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 105;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// "HyperArena" is also returned by HyperArenaStartFightRequest,
				// HyperArenaFinishFightRequest and StartingHyperArenaRequest.
				return SubSystemType.HyperArena.ToString();
			}
		}

		private GetHyperArenaOpponentRequest()
		{
		}

		/// <summary>
		/// The argument is ignored; the result equals an object from the private constructor.
		/// </summary>
		public GetHyperArenaOpponentRequest(int dummy)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// With no fields to fill, the returned object is the same whether or not str
			// deserializes.
			GetHyperArenaOpponentRequest getHyperArenaOpponentRequest = new GetHyperArenaOpponentRequest();
			getHyperArenaOpponentRequest.Deserialize(str);
			return getHyperArenaOpponentRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// The deserialized object is only tested for null and then discarded, because there is
			// nothing to copy.
			GetHyperArenaOpponentRequest getHyperArenaOpponentRequest = OperationBase.Deserialize<GetHyperArenaOpponentRequest>(str);
			if (getHyperArenaOpponentRequest != null)
			{
			}
		}
	}
}
