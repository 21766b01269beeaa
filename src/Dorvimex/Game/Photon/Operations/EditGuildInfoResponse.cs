/*
 * Holds the outcome of the edit-guild operation: a result code and the guild record, under the
 * same operation code as EditGuildInfoRequest. CreateInstanceFromString builds an empty instance
 * through the private constructor and fills it with Deserialize, which reads through
 * OperationBase.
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
	public class EditGuildInfoResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.EditGuildInfoOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// Unlike the request's field, this one has no initializer, so it stays null if Deserialize
		/// gets no result.
		/// </summary>
		[ProtoMember(20)]
		public Game.Entity.GuildDBEntity guildData;

		private EditGuildInfoResponse (){}

		public EditGuildInfoResponse (Game.Utilities.GameOPResultCode resultCode, Game.Entity.GuildDBEntity guildData)
		{
			this.resultCode = resultCode;
			this.guildData = guildData;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			EditGuildInfoResponse instance = new EditGuildInfoResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<EditGuildInfoResponse>(this);
		}

		public override void Deserialize (string str)
		{
			EditGuildInfoResponse responseData = OperationBase.Deserialize <EditGuildInfoResponse> (str);
			// Both fields are replaced together; on a null decode resultCode keeps its enum
			// default and guildData stays null.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.guildData = responseData.guildData;
			}
		}
	}
}
