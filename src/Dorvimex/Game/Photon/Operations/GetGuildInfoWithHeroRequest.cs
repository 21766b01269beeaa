/*
 * Asks, by guild key, for the data that GetGuildInfoWithHeroResponse returns as player-to-hero
 * pairs. The key goes under protobuf tag 10, and Deserialize copies it from the object
 * OperationBase decodes.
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
	public class GetGuildInfoWithHeroRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoWithHeroOperation;	}
		}
		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}


		private GetGuildInfoWithHeroRequest (){}

		public GetGuildInfoWithHeroRequest (int guildKey)
		{
			this.guildKey = guildKey;
		}

		/// <summary>
		/// Declared after the constructors; a field's place in the class has no effect on the wire,
		/// only its tag number does.
		/// </summary>
		[ProtoMember(10)]
		public int guildKey;

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildInfoWithHeroRequest instance = new GetGuildInfoWithHeroRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoWithHeroRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoWithHeroRequest requestData = OperationBase.Deserialize <GetGuildInfoWithHeroRequest> (str);
			if (requestData != null) {
				// On a null decode a freshly built instance keeps guildKey at 0.
				this.guildKey = requestData.guildKey;
			}
		}
	}
}
