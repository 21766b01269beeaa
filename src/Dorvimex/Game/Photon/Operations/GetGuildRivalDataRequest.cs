/*
 * Requests guild rival data with no data fields, carrying only the operation code and the
 * GuildPage constraint name. It round-trips through OperationBase like the other requests.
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
	public class GetGuildRivalDataRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildRivalDataOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		private GetGuildRivalDataRequest (){}

		/// <summary>
		/// The int is ignored; with the parameterless constructor private, this is the public way
		/// to create a request.
		/// </summary>
		public GetGuildRivalDataRequest (int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildRivalDataRequest instance = new GetGuildRivalDataRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildRivalDataRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildRivalDataRequest requestData = OperationBase.Deserialize <GetGuildRivalDataRequest> (str);
			// Nothing is copied; the decoded object is only null-checked.
			if (requestData != null) {
			}
		}
	}
}
