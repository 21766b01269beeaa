/*
 * Carries the server's outcome of a finished arena fight back to the client. It shares its
 * operation code with ArenaFinishFightRequest, which is what pairs the two, and it round-trips
 * through OperationBase strings.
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
	/// Reply to ArenaFinishFightRequest: the player's entity after the fight and the fight's record.
	/// </summary>
	[ProtoContract]
	public class ArenaFinishFightResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		[ProtoMember(20)]
		public PlayerDBEntity yourNewData;

		[ProtoMember(30)]
		public ArenaRecordDBEntity record;

		/// <summary>
		/// Only CreateInstanceFromString uses this, so outside code must supply all three values
		/// through the public constructor.
		/// </summary>
		private ArenaFinishFightResponse()
		{
		}

		public ArenaFinishFightResponse(GameOPResultCode result, PlayerDBEntity yourNewData, ArenaRecordDBEntity record)
		{
			this.result = result;
			this.yourNewData = yourNewData;
			this.record = record;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaFinishFightOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ArenaFinishFightResponse instance = new ArenaFinishFightResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			// When the parse gives null, result, yourNewData and record keep their previous values
			// rather than being cleared.
			ArenaFinishFightResponse value = OperationBase.Deserialize<ArenaFinishFightResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.yourNewData = value.yourNewData;
				this.record = value.record;
			}
		}
	}
}
