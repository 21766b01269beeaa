/*
 * Carries the server's result code for TranformAllExceedSoulGemOperation, the same code the
 * matching request uses, so the client can rebuild the answer as this type. Only the result field
 * travels, and CreateInstanceFromString and Deserialize go through OperationBase like the other
 * responses.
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
	/// Reply to TranformAllExceedSoulGemRequest.
	/// </summary>
	[ProtoContract]
	public class TranformAllExceedSoulGemResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		private TranformAllExceedSoulGemResponse()
		{
		}

		public TranformAllExceedSoulGemResponse(GameOPResultCode result)
		{
			this.result = result;
		}

		public override byte Code
		{
			get { return (byte)PhotonOperationCode.TranformAllExceedSoulGemOperation; }
		}

		public override ResponseBase CreateInstanceFromString(string str)
		{
			TranformAllExceedSoulGemResponse instance = new TranformAllExceedSoulGemResponse();
			instance.Deserialize(str);
			return instance;
		}

		public override string Serialize()
		{
			return OperationBase.Serialize(this);
		}

		public override void Deserialize(string str)
		{
			TranformAllExceedSoulGemResponse value = OperationBase.Deserialize<TranformAllExceedSoulGemResponse>(str);
			// On a null decode the current result is kept.
			if (value != null)
			{
				this.result = value.result;
			}
		}
	}
}
