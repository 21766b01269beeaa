/*
 * Requests guild dungeon data with an empty body: only the operation code and the GuildPage
 * constraint name set it apart. Serialize and Deserialize still go through OperationBase so it
 * keeps the shared request shape.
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
	public class GetGuildDungeonRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildDungeonOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		private GetGuildDungeonRequest (){}

		/// <summary>
		/// The parameter is unused; with the parameterless constructor private, this is the public
		/// way to create a request.
		/// </summary>
		public GetGuildDungeonRequest (int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildDungeonRequest instance = new GetGuildDungeonRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildDungeonRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildDungeonRequest requestData = OperationBase.Deserialize <GetGuildDungeonRequest> (str);
			// Nothing is copied; the decoded object is only null-checked.
			if (requestData != null) {
			}
		}
	}
}
