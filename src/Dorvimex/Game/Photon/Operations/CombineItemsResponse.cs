/*
 * Reports the outcome of an item combine as one result code, under the CombineItemOperation code,
 * and round-trips as a string through OperationBase.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// Reply to CombineItemsRequest.
	/// </summary>
	[ProtoContract]
	public class CombineItemsResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Parameterless so CreateInstanceFromString can build an empty instance before filling it
		/// from a string; kept private so other code must supply a result.
		/// </summary>
		private CombineItemsResponse()
		{
		}

		public CombineItemsResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.CombineItemOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			CombineItemsResponse instance = new CombineItemsResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			CombineItemsResponse value = OperationBase.Deserialize<CombineItemsResponse>(str);
			// When decoding yields null, result stays at the enum's zero member.
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
