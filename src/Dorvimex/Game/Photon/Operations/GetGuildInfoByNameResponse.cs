/*
 * Returns the guilds found for a name lookup as a dictionary from an int to a guild container,
 * with a result code. Because the result is a dictionary and not a single container, one response
 * can hold several guilds. Rebuilt instances start with an empty dictionary that Deserialize
 * replaces.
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
	public class GetGuildInfoByNameResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoByNameOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// Each int key appears once; protobuf-net writes a dictionary as repeated key and value
		/// pairs under tag 20.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<int, Game.Entity.GuildContainer> guildDataDic = new Dictionary<int, Dorvimex.Game.Entity.GuildContainer>();


		private GetGuildInfoByNameResponse (){}

		public GetGuildInfoByNameResponse (Game.Utilities.GameOPResultCode resultCode, Dictionary<int, Game.Entity.GuildContainer> guildDataDic)
		{
			this.resultCode = resultCode;
			this.guildDataDic = guildDataDic;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildInfoByNameResponse instance = new GetGuildInfoByNameResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoByNameResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByNameResponse responseData = OperationBase.Deserialize <GetGuildInfoByNameResponse> (str);
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				// The decoded dictionary replaces the initializer's empty one as a single
				// reference.
				this.guildDataDic = responseData.guildDataDic;
			}
		}
	}
}
