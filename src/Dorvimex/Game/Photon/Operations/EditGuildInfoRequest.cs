/*
 * Carries one guild record as a protobuf message for the edit-guild operation. The public
 * constructor builds a request to send. CreateInstanceFromString instead starts from the private
 * constructor and fills the instance with Deserialize, and both directions go through
 * OperationBase.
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
	public class EditGuildInfoRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.EditGuildInfoOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		/// <summary>
		/// Tag 10 is this field's protobuf field number; renumbering it stops strings written with
		/// the old number from filling the field.
		/// </summary>
		[ProtoMember(10)]
		public Game.Entity.GuildDBEntity guildData = new Game.Entity.GuildDBEntity ();

		private EditGuildInfoRequest (){}

		public EditGuildInfoRequest (Game.Entity.GuildDBEntity guildData)
		{
			this.guildData = guildData;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			EditGuildInfoRequest instance = new EditGuildInfoRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<EditGuildInfoRequest>(this);
		}

		public override void Deserialize (string str)
		{
			EditGuildInfoRequest requestData = OperationBase.Deserialize <EditGuildInfoRequest> (str);
			// A null decode leaves guildData untouched, so an instance from
			// CreateInstanceFromString keeps the empty entity from the field initializer.
			if (requestData != null) {
				this.guildData = requestData.guildData;
			}
		}
	}
}
