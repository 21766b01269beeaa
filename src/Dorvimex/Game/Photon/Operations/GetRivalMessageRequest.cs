/*
 * Requests rival messages with an empty body, identified only by its operation code and the
 * GuildPage constraint name. Serialize and Deserialize still pass through OperationBase.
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
	public class GetRivalMessageRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetRivalMessageOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		private GetRivalMessageRequest (){}

		/// <summary>
		/// The parameter is unused; with the parameterless constructor private, this is the public
		/// way to create a request.
		/// </summary>
		public GetRivalMessageRequest (int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetRivalMessageRequest instance = new GetRivalMessageRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetRivalMessageRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetRivalMessageRequest requestData = OperationBase.Deserialize <GetRivalMessageRequest> (str);
			// Nothing is copied; the decoded object is only null-checked.
			if (requestData != null) {
			}
		}
	}
}
