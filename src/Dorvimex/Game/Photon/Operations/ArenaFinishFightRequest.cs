/*
 * Wraps an ArenaFightData in a request under the arena finish operation code, and turns it to and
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
	/// Sends the finished arena fight's details.
	/// </summary>
	[ProtoContract]
	public class ArenaFinishFightRequest : RequestBase
	{
		/// <summary>
		/// Starts as an empty ArenaFightData, so a request built by the private constructor already
		/// holds a fight object before Deserialize runs.
		/// </summary>
		[ProtoMember(30)]
		public ArenaFightData detailFightData = new ArenaFightData();

		private ArenaFinishFightRequest()
		{
		}

		public ArenaFinishFightRequest(ArenaFightData detailFightData)
		{
			this.detailFightData = detailFightData;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.ArenaFinishFightOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		/// <summary>
		/// Builds an empty instance with the private constructor and fills it from the string; if
		/// parsing yields null, the fight data stays the fresh empty one.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str)
		{
			ArenaFinishFightRequest instance = new ArenaFinishFightRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			ArenaFinishFightRequest value = OperationBase.Deserialize<ArenaFinishFightRequest>(str);
			if (value != null)
			{
				this.detailFightData = value.detailFightData;
			}
		}
	}
}
