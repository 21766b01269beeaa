/*
 * Returns two lists for the guild dungeon operation, dungeon entities and per-person dungeon
 * entities, along with a result code. Both lists start empty through field initializers. The
 * public constructor replaces them with the caller's lists, and Deserialize replaces them again
 * with the lists decoded by OperationBase. Nothing here links an entry in one list to an entry in
 * the other.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetGuildDungeonResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildDungeonOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		[ProtoMember(20)]
		public List<Game.Entity.GuildDungeonDBEntity> guildDungeonList = new List<Game.Entity.GuildDungeonDBEntity>();

		/// <summary>
		/// Tags 20 and 30 are separate repeated fields, so the two lists are read independently and
		/// can differ in length.
		/// </summary>
		[ProtoMember(30)]
		public List<Game.Entity.GuildDungeonPersonDBEntity> guildDungeonPersonList = new List<Game.Entity.GuildDungeonPersonDBEntity>();

		private GetGuildDungeonResponse (){}

		public GetGuildDungeonResponse (Game.Utilities.GameOPResultCode resultCode, List<Game.Entity.GuildDungeonDBEntity> guildDungeonList, 
			List<Game.Entity.GuildDungeonPersonDBEntity> guildDungeonPersonList)
		{
			this.resultCode = resultCode;
			this.guildDungeonList = guildDungeonList;
			this.guildDungeonPersonList = guildDungeonPersonList;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildDungeonResponse instance = new GetGuildDungeonResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildDungeonResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildDungeonResponse responseData = OperationBase.Deserialize <GetGuildDungeonResponse> (str);
			// On a null decode both lists stay as they were, which is empty for an instance built
			// by CreateInstanceFromString.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.guildDungeonList = responseData.guildDungeonList;
				this.guildDungeonPersonList = responseData.guildDungeonPersonList;
			}
		}
	}
}
