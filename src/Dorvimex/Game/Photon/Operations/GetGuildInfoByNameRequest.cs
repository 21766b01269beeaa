/*
 * Asks for guild information by a name string sent under protobuf tag 10. It follows the same
 * build, serialize and rebuild path through OperationBase as the other requests and reports the
 * GuildPage constraint name.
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
	public class GetGuildInfoByNameRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoByNameOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		/// <summary>
		/// Starts as an empty string rather than null, so an instance rebuilt without data still
		/// has a non-null name; the public constructor can still store null.
		/// </summary>
		[ProtoMember(10)]
		public string guildName = string.Empty;



		private GetGuildInfoByNameRequest (){}

		public GetGuildInfoByNameRequest (string guildName)
		{
			this.guildName = guildName;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildInfoByNameRequest instance = new GetGuildInfoByNameRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoByNameRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByNameRequest requestData = OperationBase.Deserialize <GetGuildInfoByNameRequest> (str);
			if (requestData != null) {
				// The decoded name replaces the current one only when the decode is non-null.
				this.guildName = requestData.guildName;
			}
		}
	}
}
