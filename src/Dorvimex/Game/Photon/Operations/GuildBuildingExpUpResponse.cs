/*
 * Answers GuildBuildingExpUpRequest with a result code and the guild container.
 * CreateInstanceFromString starts from the private constructor and fills the fields through
 * Deserialize, which reads via OperationBase.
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
	public class GuildBuildingExpUpResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GuildBuildingExpUpOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// No initializer, so guildContainer stays null until a constructor or Deserialize sets it.
		/// </summary>
		[ProtoMember(20)]
		public Game.Entity.GuildContainer guildContainer;

		private GuildBuildingExpUpResponse (){}

		public GuildBuildingExpUpResponse (Game.Utilities.GameOPResultCode resultCode,
			Game.Entity.GuildContainer guildContainer)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
		}


		public override ResponseBase CreateInstanceFromString(string str)
		{
			GuildBuildingExpUpResponse instance = new GuildBuildingExpUpResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GuildBuildingExpUpResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GuildBuildingExpUpResponse responseData = OperationBase.Deserialize <GuildBuildingExpUpResponse> (str);
			// Both fields are replaced only when the decode is non-null; otherwise resultCode
			// keeps its enum default and guildContainer stays null.
			if (responseData != null) 
			{
				this.resultCode = responseData.resultCode;
				this.guildContainer = responseData.guildContainer;
			}
		}
	}
}
