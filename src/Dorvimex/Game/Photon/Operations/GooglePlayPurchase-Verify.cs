/*
 * Defines the messages for checking a Google Play purchase: the request carries the purchase data
 * string, and the response carries a result code plus an order ID. Both classes return the same
 * operation code, so they are matched as one operation. Each class is rebuilt from a string by
 * CreateInstanceFromString, which builds an empty instance and lets Deserialize copy the parsed
 * fields onto it. When OperationBase.Deserialize returns null, the fields keep their defaults.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class GooglePlayPurchaseVerifyRequest : RequestBase
	{
		#region Variables
		[ProtoMember(10)]
		public string PurchaseData;
		private GooglePlayPurchaseVerifyRequest()
		{
		}
		public GooglePlayPurchaseVerifyRequest(string purchaseData)
		{
			this.PurchaseData = purchaseData;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.GooglePlayPurchaseVerifyOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new GooglePlayPurchaseVerifyRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// Parses into a separate object and copies fields across, because Deserialize fills
			// this existing instance instead of returning a new one.
			GooglePlayPurchaseVerifyRequest value = OperationBase.Deserialize<GooglePlayPurchaseVerifyRequest>(str);
			if (value != null)
			{
				this.PurchaseData = value.PurchaseData;
			}
		}
	}

	[ProtoContract]
	public class GooglePlayPurchaseVerifyResponse : ResponseBase
	{
		#region Variables
		/// <summary>
		/// Result and OrderID use tags 10 and 20, and on the wire these numbers identify them, not
		/// the field names.
		/// </summary>
		[ProtoMember(10)]
		public GooglePlayPurchaseVerifyResultCode Result;
		[ProtoMember(20)]
		public string OrderID;
		private GooglePlayPurchaseVerifyResponse()
		{
		}
		public GooglePlayPurchaseVerifyResponse(GooglePlayPurchaseVerifyResultCode result, string orderID)
		{
			this.Result = result;
			this.OrderID = orderID;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.GooglePlayPurchaseVerifyOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new GooglePlayPurchaseVerifyResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			GooglePlayPurchaseVerifyResponse value = OperationBase.Deserialize<GooglePlayPurchaseVerifyResponse>(str);
			if (value != null)
			{
				this.Result = value.Result;
				this.OrderID = value.OrderID;
			}
		}
	}
}
