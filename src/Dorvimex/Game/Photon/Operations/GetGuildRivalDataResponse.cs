/*
 * Returns rival season data as a sorted dictionary from an int to RivalSingleRoundData, with a
 * result code. Rebuilt instances start with an empty sorted dictionary that Deserialize replaces
 * with the decoded one.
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
	public class GetGuildRivalDataResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetGuildRivalDataOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// SortedDictionary keeps keys in ascending order: entries added with keys 3, 1, 2
		/// enumerate as 1, 2, 3.
		/// </summary>
		[ProtoMember(20)]
		public SortedDictionary<int, RivalSingleRoundData> seasonData = new SortedDictionary<int, RivalSingleRoundData>();

		private GetGuildRivalDataResponse (){}

		public GetGuildRivalDataResponse (Game.Utilities.GameOPResultCode resultCode, SortedDictionary<int, RivalSingleRoundData> seasonData)
		{
			this.resultCode = resultCode;
			this.seasonData = seasonData;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetGuildRivalDataResponse instance = new GetGuildRivalDataResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetGuildRivalDataResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetGuildRivalDataResponse responseData = OperationBase.Deserialize <GetGuildRivalDataResponse> (str);
			// Both fields are replaced only when the decode is non-null.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.seasonData = responseData.seasonData;
			}
		}
	}
}
