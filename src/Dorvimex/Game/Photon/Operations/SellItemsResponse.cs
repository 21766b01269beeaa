/*
 * Carries the server's result code for a sell order under the same SellItemsOperation code as the
 * request, which is how the client knows to rebuild the answer as this type.
 * CreateInstanceFromString makes an empty instance, and Deserialize copies the result from the
 * decoded text.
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
	/// Reply to SellItemsRequest.
	/// </summary>
	[ProtoContract]
	public class SellItemsResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private SellItemsResponse()
		{
		}

		public SellItemsResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.SellItemsOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			SellItemsResponse instance = new SellItemsResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			SellItemsResponse value = OperationBase.Deserialize<SellItemsResponse>(str);
			// If decoding yields null, result keeps its value, which is the enum default for an
			// instance made by the private constructor.
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
