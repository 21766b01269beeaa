/*
 * Carries the guilds matched by a GetGuildByTypeRequest as guild containers, plus one guild member
 * entity and a result code. The list and the member both start as fresh empty objects, so an
 * instance rebuilt by CreateInstanceFromString has non-null values even when Deserialize finds
 * nothing to copy.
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
	public class GetGuildByTypeResponse : ResponseBase
	{

		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildByTypeOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;
	
		[ProtoMember(20)]
		public List<Game.Entity.GuildContainer> guildList = new List<Game.Entity.GuildContainer>();

		/// <summary>
		/// Sent next to the list under tag 30; the public constructor overwrites this initializer
		/// with whatever is passed, null included.
		/// </summary>
		[ProtoMember(30)]
		public Game.Entity.GuildMemberDBEntity guildMember = new Game.Entity.GuildMemberDBEntity();
		private GetGuildByTypeResponse (){}

		public GetGuildByTypeResponse (Game.Utilities.GameOPResultCode resultCode, List<Game.Entity.GuildContainer> guildList,
			Game.Entity.GuildMemberDBEntity guildMember)
		{
			this.resultCode = resultCode;
			this.guildList = guildList;
			this.guildMember = guildMember;
		}
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildByTypeResponse instance = new GetGuildByTypeResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildByTypeResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildByTypeResponse responseData = OperationBase.Deserialize <GetGuildByTypeResponse> (str);
			// All three fields are replaced from the decoded object, and only when it is non-null.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.guildList = responseData.guildList;
				this.guildMember = responseData.guildMember;
			}
		}
	}
}
