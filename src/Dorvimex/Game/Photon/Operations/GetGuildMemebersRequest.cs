/*
 * Asks for a guild's members by an optional guild key, sent under protobuf tag 10. It is built,
 * serialized and rebuilt through OperationBase like the other guild requests.
 */
using System.Security.Cryptography;
using ExitGames.Client.Photon;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetGuildMemebersRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildMemebersOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		/// <summary>
		/// Nullable, so a request can carry no key at all; protobuf-net writes nothing for a null
		/// int?, and it reads back as null.
		/// </summary>
		[ProtoMember(10)]
		public int? guildKey;



		private GetGuildMemebersRequest (){}

		public GetGuildMemebersRequest (int? guildKey)
		{
			this.guildKey = guildKey;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildMemebersRequest instance = new GetGuildMemebersRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildMemebersRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildMemebersRequest requestData = OperationBase.Deserialize <GetGuildMemebersRequest> (str);
			if (requestData != null) {
				// On a null decode a freshly built instance keeps guildKey as null.
				this.guildKey = requestData.guildKey;
			}
		}
	}
}
