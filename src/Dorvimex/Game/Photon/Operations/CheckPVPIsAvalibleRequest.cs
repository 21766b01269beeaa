/*
 * Asks the server whether the arena can be used right now, with the arena page's level constraint
 * and a body of one int.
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
	/// Asks whether the arena is open now. The int only gives the public constructor a signature; it is not read.
	/// </summary>
	[ProtoContract]
	public class CheckPVPIsAvalibleRequest : RequestBase
	{
		[ProtoMember(10)]
		public int dummy;

		private CheckPVPIsAvalibleRequest()
		{
		}

		public CheckPVPIsAvalibleRequest(int dummy)
		{
			this.dummy = dummy;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.CheckPVPIsAvalibleOperation; }
		}

		/// <summary>
		/// Same constraint name as the other arena requests, "ArenaPage".
		/// </summary>
		public override string levelConstraintName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		/// <summary>
		/// Makes an empty request through the private constructor, then copies the parsed int into
		/// it when parsing succeeds.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str)
		{
			CheckPVPIsAvalibleRequest instance = new CheckPVPIsAvalibleRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			CheckPVPIsAvalibleRequest value = OperationBase.Deserialize<CheckPVPIsAvalibleRequest>(str);
			if (value != null)
			{
				this.dummy = value.dummy;
			}
		}
	}
}
