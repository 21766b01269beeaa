/*
 * Returns only a result code for the cooldown release, under the same operation code as the
 * request so that the two match up.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Reply to ArenaRelaseCooldownRequest.
	/// </summary>
	[ProtoContract]
	public class ArenaRelaseCooldownResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private ArenaRelaseCooldownResponse()
		{
		}

		public ArenaRelaseCooldownResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaRelaseCooldownOperation; }
		}

		/// <summary>
		/// Creates an empty response whose result holds the default value of GameOPResultCode until
		/// Deserialize runs, then parses the string into it.
		/// </summary>
		public override ResponseBase CreateInstanceFromString(string str)
		{
			ArenaRelaseCooldownResponse instance = new ArenaRelaseCooldownResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// A null parse leaves result as it was.
		/// </summary>
		public override void Deserialize(string str)
		{
			ArenaRelaseCooldownResponse value = OperationBase.Deserialize<ArenaRelaseCooldownResponse>(str);
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
