// Dorvimex.Game.Photon.Operations.StartingArenaRequest
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Runtime.CompilerServices;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Request type with no serialized fields under code 35, the code StartingArenaResponse also
	/// returns.
	/// </summary>
	[ProtoContract]
	public class StartingArenaRequest : RequestBase
	{
		public override byte Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 35;
			}
		}

		public override string levelConstraintName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// "ArenaPage", shared with GetArenaOpponentRequest.
				return SubSystemType.ArenaPage.ToString();
			}
		}

		private StartingArenaRequest()
		{
		}

		/// <summary>
		/// The argument is ignored; the object matches one from the private constructor.
		/// </summary>
		public StartingArenaRequest(int dummy)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override RequestBase CreateInstanceFromString(string str)
		{
			// The returned object is the same whether or not str deserializes, because there are
			// no fields.
			StartingArenaRequest startingArenaRequest = new StartingArenaRequest();
			startingArenaRequest.Deserialize(str);
			return startingArenaRequest;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Deserialize(string str)
		{
			// The deserialized object is tested for null and then dropped.
			StartingArenaRequest startingArenaRequest = OperationBase.Deserialize<StartingArenaRequest>(str);
			if (startingArenaRequest != null)
			{
			}
		}
	}
}
