/*
 * Defines the request/response pair for the token operation. Both classes report the same
 * PhotonOperationCode value as Code, which is what pairs them, and each one passes through
 * OperationBase's string serializer. A receiver rebuilds a message by calling
 * CreateInstanceFromString, which makes an empty instance through the private constructor and then
 * fills it with Deserialize. The request has no serialized members, and the response carries only
 * Token.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace  Dorvimex.Game.Photon.Operations {

	[ProtoContract]
	public class GooglePlayPurchaseGetTokenRequest : RequestBase
	{
		#region Variables
		private GooglePlayPurchaseGetTokenRequest()
		{
		}
		public GooglePlayPurchaseGetTokenRequest(int redundantInt)
		{
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.GooglePlayPurchaseGetTokenOperation; }
		}

		public override string levelConstraintName
        {
            get { return Utilities.SubSystemType.NoConstraint.ToString(); }
        }
		#endregion

		public override RequestBase CreateInstanceFromString(string str)
		{
			var instance = new GooglePlayPurchaseGetTokenRequest();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			// The request has no fields, so a successful parse leaves nothing to copy onto this
			// instance.
			GooglePlayPurchaseGetTokenRequest value = OperationBase.Deserialize<GooglePlayPurchaseGetTokenRequest>(str);
			if (value != null)
			{
			}
		}
	}

	[ProtoContract]
	public class GooglePlayPurchaseGetTokenResponse : ResponseBase
	{
		#region Variables
		/// <summary>
		/// Tag 10 is the field's identity on the wire for protobuf-net, and renumbering it stops
		/// older serialized data from filling Token.
		/// </summary>
		[ProtoMember(10)]
		public string Token;
		private GooglePlayPurchaseGetTokenResponse()
		{
		}
		public GooglePlayPurchaseGetTokenResponse(string token)
		{
			this.Token = token;
		}
		public override byte Code
		{
			get { return (byte)PhotonOperationCode.GooglePlayPurchaseGetTokenOperation; }
		}
		#endregion

		public override ResponseBase CreateInstanceFromString(string str)
		{
			var instance = new GooglePlayPurchaseGetTokenResponse();
			instance.Deserialize(str);
			return instance;
		}
		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}
		public override void Deserialize(string str)
		{
			GooglePlayPurchaseGetTokenResponse value = OperationBase.Deserialize<GooglePlayPurchaseGetTokenResponse>(str);
			if (value != null)
			{
				this.Token = value.Token;
			}
		}
	}
}
