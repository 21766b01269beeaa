/*
 * Returns a result code and the defender's arena data for a fight being started, turned to and
 * from a string through OperationBase.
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
	/// Reply to ArenaStartFightRequest with the defender's arena data.
	/// </summary>
	[ProtoContract]
	public class ArenaStartFightResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Begins as an empty PlayerArenaData, so a response whose parse returns null still holds a
		/// non-null object here.
		/// </summary>
		[ProtoMember(20)]
		public PlayerArenaData enemyArenaData = new PlayerArenaData();

		private ArenaStartFightResponse()
		{
		}

		public ArenaStartFightResponse(GameOPResultCode result, PlayerArenaData enemyArenaData)
		{
			this.result = result;
			this.enemyArenaData = enemyArenaData;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaStartFightOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			ArenaStartFightResponse instance = new ArenaStartFightResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// A non-null parse overwrites the default object with whatever the parsed instance holds,
		/// together with the result code.
		/// </summary>
		public override void Deserialize(string str)
		{
			ArenaStartFightResponse value = OperationBase.Deserialize<ArenaStartFightResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.enemyArenaData = value.enemyArenaData;
			}
		}
	}
}
