/*
 * Returns an overall result code and a map of result codes per position for a merchant purchase,
 * sharing the operation code of BuyMerchantItemRequest.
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
	/// Reply to BuyMerchantItemRequest: the result of each position bought.
	/// </summary>
	[ProtoContract]
	public class BuyMerchantItemResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Each key is one item position from the request and each value that position's code; the
		/// overall outcome sits separately in result.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<int, GameOPResultCode> detailResult = new Dictionary<int, GameOPResultCode>();

		private BuyMerchantItemResponse()
		{
		}

		public BuyMerchantItemResponse(GameOPResultCode result, Dictionary<int, GameOPResultCode> detailResult)
		{
			this.result = result;
			this.detailResult = detailResult;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.BuyMerchantItemOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			BuyMerchantItemResponse instance = new BuyMerchantItemResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Replaces the whole map with the parsed one instead of merging entries into the current
		/// one.
		/// </summary>
		public override void Deserialize(string str)
		{
			BuyMerchantItemResponse value = OperationBase.Deserialize<BuyMerchantItemResponse>(str);
			if (value != null)
			{
				this.result = value.result;
				this.detailResult = value.detailResult;
			}
		}
	}
}
