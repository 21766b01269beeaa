/*
 * Returns the guild's buildings as a list of building entities with a result code, under the same
 * operation code as GetGuildBuildingRequest. An instance built from a string starts from the
 * private constructor, so its list begins empty, and Deserialize then swaps in the list read
 * through OperationBase.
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
	public class GetGuildBuildingResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildBuildingOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// The initializer gives an empty list rather than null until a constructor or Deserialize
		/// replaces it; the public constructor stores the caller's list as given, null included.
		/// </summary>
		[ProtoMember(20)]
		public List<Game.Entity.GuildBuildingDBEntity> guildBuildingList = new List<Game.Entity.GuildBuildingDBEntity>();

		private GetGuildBuildingResponse (){}

		public GetGuildBuildingResponse (Game.Utilities.GameOPResultCode resultCode, List<Game.Entity.GuildBuildingDBEntity> guildBuildingList)
		{
			this.resultCode = resultCode;
			this.guildBuildingList = guildBuildingList;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildBuildingResponse instance = new GetGuildBuildingResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildBuildingResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildBuildingResponse responseData = OperationBase.Deserialize <GetGuildBuildingResponse> (str);
			// The decoded list is taken over as one reference, not copied item by item.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.guildBuildingList = responseData.guildBuildingList;
			}
		}
	}
}
