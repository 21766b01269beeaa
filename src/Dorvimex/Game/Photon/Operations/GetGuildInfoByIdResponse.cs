/*
 * Answers GetGuildInfoByIdRequest with a result code, the guild key and the guild container. The
 * key is sent back under its own tag, so a reader has it from the response itself. Rebuilding
 * follows the same private-constructor-then-Deserialize path as the request.
 */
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
	public class GetGuildInfoByIdResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoByIdOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		[ProtoMember(20)]
		public int guildKey;

		/// <summary>
		/// No initializer, so guildData is null until a constructor or Deserialize sets it, and a
		/// null argument stays null.
		/// </summary>
		[ProtoMember(30)]
		public Game.Entity.GuildContainer guildData;

		private GetGuildInfoByIdResponse (){}

		public GetGuildInfoByIdResponse (Game.Utilities.GameOPResultCode resultCode, int guildKey, Game.Entity.GuildContainer guildData)
		{
			this.resultCode = resultCode;
			this.guildKey = guildKey;
			this.guildData = guildData;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildInfoByIdResponse instance = new GetGuildInfoByIdResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoByIdResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByIdResponse responseData = OperationBase.Deserialize <GetGuildInfoByIdResponse> (str);
			// resultCode, guildKey and guildData are replaced together, or none is when the decode
			// is null.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.guildKey = responseData.guildKey;
				this.guildData = responseData.guildData;
			}
		}
	}
}
