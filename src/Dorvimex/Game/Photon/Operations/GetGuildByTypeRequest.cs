/*
 * Asks for guilds filtered by a set of join types, capped by a maximum guild level and a result
 * count. The three values travel under protobuf tags 10, 20 and 30, and Deserialize copies all
 * three from the object OperationBase decodes.
 */
using System.Collections.Generic;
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
	public class GetGuildByTypeRequest : RequestBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildByTypeOperation;	}
		}

		public override string levelConstraintName
		{
			get { return Game.Utilities.SubSystemType.GuildPage.ToString();	}
		}


		/// <summary>
		/// A HashSet holds each join type at most once, so adding the same type twice still sends
		/// one entry.
		/// </summary>
		[ProtoMember(10)]
		public HashSet<Utilities.GuildJoinType> guildTypeList = new HashSet<Utilities.GuildJoinType>();

		[ProtoMember(20)]
		public int limit;

		[ProtoMember(30)]
		public int maximumLevel;

		private GetGuildByTypeRequest (){}

		/// <summary>
		/// Defaults follow parameter order, maximumLevel before limit: new
		/// GetGuildByTypeRequest(types) gives 100 and 10, and new GetGuildByTypeRequest(types, 50)
		/// gives maximumLevel 50 and limit 10.
		/// </summary>
		public GetGuildByTypeRequest (HashSet<Utilities.GuildJoinType> guildTypeList, int maximumLevel = 100, int limit = 10)
		{
			this.guildTypeList = guildTypeList;
			this.limit = limit;
			this.maximumLevel = maximumLevel;
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			GetGuildByTypeRequest instance = new GetGuildByTypeRequest ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildByTypeRequest>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildByTypeRequest requestData = OperationBase.Deserialize <GetGuildByTypeRequest> (str);
			// On a null decode the private constructor's state remains: an empty set and 0 for
			// both limit and maximumLevel, not the 100 and 10 that only the public constructor
			// applies.
			if (requestData != null) {
				this.guildTypeList = requestData.guildTypeList;
				this.limit = requestData.limit;
				this.maximumLevel = requestData.maximumLevel;
			}
		}

	}
}
