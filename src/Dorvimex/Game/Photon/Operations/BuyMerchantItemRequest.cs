/*
 * Sends a merchant id and a list of item positions to buy in one call, under the merchant page's
 * level constraint; the reply reports each position's outcome.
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
	/// Buys the items at the given positions of one merchant.
	/// </summary>
	[ProtoContract]
	public class BuyMerchantItemRequest : RequestBase
	{
		[ProtoMember(10)]
		public string merchantId;

		/// <summary>
		/// Empty by default; the public constructor replaces it with the caller's list rather than
		/// copying its items, so later changes to that list show here.
		/// </summary>
		[ProtoMember(20)]
		public List<int> itemPositions = new List<int>();

		private BuyMerchantItemRequest()
		{
		}

		public BuyMerchantItemRequest(string merchantId, List<int> itemPositions)
		{
			this.merchantId = merchantId;
			this.itemPositions = itemPositions;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.BuyMerchantItemOperation; }
		}

		public override string levelConstraintName
		{
			get { return SubSystemType.MerchantPage.ToString(); }
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			BuyMerchantItemRequest instance = new BuyMerchantItemRequest();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		/// <summary>
		/// Takes the id and the whole position list from the parsed copy; a null parse leaves both
		/// as they were.
		/// </summary>
		public override void Deserialize(string str)
		{
			BuyMerchantItemRequest value = OperationBase.Deserialize<BuyMerchantItemRequest>(str);
			if (value != null)
			{
				this.merchantId = value.merchantId;
				this.itemPositions = value.itemPositions;
			}
		}
	}
}
