/*
 * Returns a guild container and a dictionary of guild merchant entities keyed by string, with a
 * result code. Deserialize copies the three fields in a different order than they are declared,
 * which makes no difference since each is a plain assignment.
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
	public class GetGuildMemebersResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildMemebersOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;
		/// <summary>
		/// No initializer, so guildContainer is null until a constructor or Deserialize sets it.
		/// </summary>
		[ProtoMember(20)]
		public Game.Entity.GuildContainer guildContainer;
		/// <summary>
		/// A Dictionary keyed by string, not a List: each key holds one merchant entity, and
		/// lookups go by key rather than index.
		/// </summary>
		[ProtoMember(30)]
		public Dictionary<string, Game.Entity.GuildMerchantDBEntity> guildMerchantList = new Dictionary<string, Game.Entity.GuildMerchantDBEntity>();

		private GetGuildMemebersResponse (){}

		public GetGuildMemebersResponse (Game.Utilities.GameOPResultCode resultCode, Game.Entity.GuildContainer guildContainer, Dictionary<string, Game.Entity.GuildMerchantDBEntity> guildMerchantList)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
			this.guildMerchantList = guildMerchantList;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildMemebersResponse instance = new GetGuildMemebersResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildMemebersResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildMemebersResponse responseData = OperationBase.Deserialize <GetGuildMemebersResponse> (str);
			// All three fields change only for a non-null decode; otherwise guildContainer stays
			// null and the dictionary empty.
			if (responseData != null) {
				this.guildContainer = responseData.guildContainer;
				this.resultCode = responseData.resultCode;
				this.guildMerchantList = responseData.guildMerchantList;
			}
		}
	}
}
