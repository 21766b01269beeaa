/*
 * Returns rival messages as a list with a result code, under the same operation code as
 * GetRivalMessageRequest. The list starts empty, the public constructor stores the caller's list
 * as given, and Deserialize swaps in the list decoded by OperationBase.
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
	public class GetRivalMessageResponse : ResponseBase
	{
		public override byte Code
		{ 
			get { return (byte)PhotonOperationCode.GetRivalMessageOperation;	}
		}

		[ProtoMember(10)]
		public Game.Utilities.GameOPResultCode resultCode;

		/// <summary>
		/// Written as a repeated field under tag 20, so list order carries over to the decoded
		/// list.
		/// </summary>
		[ProtoMember(20)]
		public List<Game.Entity.RivalMessage> messageDataList = new List<Game.Entity.RivalMessage>();

		private GetRivalMessageResponse (){}

		public GetRivalMessageResponse (Game.Utilities.GameOPResultCode resultCode, List<Game.Entity.RivalMessage> messageDataList)
		{
			this.resultCode = resultCode;
			this.messageDataList = messageDataList;
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			GetRivalMessageResponse instance = new GetRivalMessageResponse ();
			instance.Deserialize (str);
			return instance;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize<GetRivalMessageResponse>(this);
		}

		public override void Deserialize (string str)
		{
			GetRivalMessageResponse responseData = OperationBase.Deserialize <GetRivalMessageResponse> (str);
			// A null decode leaves the empty list from the initializer in place.
			if (responseData != null) {
				this.resultCode = responseData.resultCode;
				this.messageDataList = responseData.messageDataList;
			}
		}
	}
}
