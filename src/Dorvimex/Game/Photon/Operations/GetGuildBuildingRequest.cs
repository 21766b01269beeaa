/*
 * Requests the guild buildings with a body that has no data fields, only the operation code and
 * the GuildPage level-constraint name shared by the guild requests here. It still round-trips
 * through OperationBase like the others.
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
	public class GetGuildBuildingRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildBuildingOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		private GetGuildBuildingRequest (){}

		/// <summary>
		/// The int is ignored; with the parameterless constructor private, this is the public way
		/// to create a request.
		/// </summary>
		public GetGuildBuildingRequest (int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildBuildingRequest instance = new GetGuildBuildingRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildBuildingRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildBuildingRequest requestData = OperationBase.Deserialize <GetGuildBuildingRequest> (str);
			// With no fields to copy, the decoded object is only null-checked and then dropped.
			if (requestData != null) {
			}
		}
	}
}
