/*
 * Defines the messages for verifying an iOS purchase receipt: the request sends the receipt
 * string, and the response returns a result code and a product ID. Request and response share
 * IosPurchaseVerifyOperation as Code. levelConstraintName reports NoConstraint as the enum
 * member's name, not its number. Incoming strings go through CreateInstanceFromString, which pairs
 * the private parameterless constructor with Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
	[ProtoContract]
	public class IosPurchaseVerifyRequest : RequestBase
	{
		#region Variables
		/// <summary>
		/// The receipt is carried as one string at tag 10 and is copied back as it is on
		/// deserialization.
		/// </summary>
		[ProtoMember(10)]
		public string Receipt;
		private IosPurchaseVerifyRequest()
		{
		}
		public IosPurchaseVerifyRequest(string receipt)
		{
			this.Receipt = receipt;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.IosPurchaseVerifyOperation; }
		}
		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new IosPurchaseVerifyRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			IosPurchaseVerifyRequest value = OperationBase.Deserialize<IosPurchaseVerifyRequest>(str);
			if (value != null)
			{
				this.Receipt = value.Receipt;
			}
		}
	}

	[ProtoContract]
	public class IosPurchaseVerifyResponse : ResponseBase
	{
		#region Variables
		[ProtoMember(10)]
		public IosPurchaseVerifyResultCode Result;
		[ProtoMember(20)]
		public string ProductID;
		/// <summary>
		/// The private parameterless constructor exists so CreateInstanceFromString can make an
		/// empty instance before filling it.
		/// </summary>
		private IosPurchaseVerifyResponse()
		{
		}
		public IosPurchaseVerifyResponse(IosPurchaseVerifyResultCode result, string productID)
		{
			this.Result = result;
			this.ProductID = productID;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.IosPurchaseVerifyOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new IosPurchaseVerifyResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// If parsing yields null, Result keeps its default enum value and ProductID stays
			// null.
			IosPurchaseVerifyResponse value = OperationBase.Deserialize<IosPurchaseVerifyResponse>(str);
			if (value != null)
			{
				this.Result = value.Result;
				this.ProductID = value.ProductID;
			}
		}
	}
}
