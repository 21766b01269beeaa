/*
 * Asks for one guild's information by its integer key, sent under protobuf tag 10.
 * CreateInstanceFromString builds an empty instance, and Deserialize copies the key from the
 * object OperationBase decodes.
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
	public class GetGuildInfoByIdRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoByIdOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}

		/// <summary>
		/// An int defaults to 0, so a decode that returns null leaves a freshly built instance with
		/// guildKey 0.
		/// </summary>
		[ProtoMember(10)]
		public int guildKey;


		private GetGuildInfoByIdRequest (){}

		public GetGuildInfoByIdRequest (int guildKey)
		{
			this.guildKey = guildKey;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildInfoByIdRequest instance = new GetGuildInfoByIdRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoByIdRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByIdRequest requestData = OperationBase.Deserialize <GetGuildInfoByIdRequest> (str);
			if (requestData != null) {
				this.guildKey = requestData.guildKey;
			}
		}
	}
}
