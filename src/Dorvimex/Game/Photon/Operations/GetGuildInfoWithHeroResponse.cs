/*
 * Returns a result code and a dictionary mapping partial player data to a hero entity, one hero
 * per player key. Rebuilt instances start with an empty dictionary, and Deserialize replaces it
 * with the one decoded by OperationBase.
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
	public class GetGuildInfoWithHeroResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildInfoWithHeroOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// Keys are PlayerPartialData objects, so lookups use that type's Equals and GetHashCode,
		/// and each key maps to exactly one HeroDBEntity.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<Game.Entity.PlayerPartialData, Game.Entity.HeroDBEntity> playerWithHeroDic = new Dictionary<Game.Entity.PlayerPartialData, Game.Entity.HeroDBEntity>();

		private GetGuildInfoWithHeroResponse (){}

		public GetGuildInfoWithHeroResponse (Game.Utilities.GameOPResultCode resultCode, Dictionary<Game.Entity.PlayerPartialData, Game.Entity.HeroDBEntity> playerWithHeroDic)
		{
			this.resultCode = resultCode;
			this.playerWithHeroDic = playerWithHeroDic;
		}
		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildInfoWithHeroResponse instance = new GetGuildInfoWithHeroResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildInfoWithHeroResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoWithHeroResponse responseData = OperationBase.Deserialize <GetGuildInfoWithHeroResponse> (str);
			if (responseData != null) {
				// Both fields are replaced only for a non-null decode; otherwise the empty
				// dictionary remains.
				this.resultCode = responseData.resultCode;
				this.playerWithHeroDic = responseData.playerWithHeroDic;
			}
		}
	}
}
